/*
 * A WPF user control for one modulation effect. It holds each display value (rate bar, intensity
 * bar, pan, output level and name) as a dependency property that the XAML can bind to. The
 * raw-value setters (ModSV_Value, IntensitySV_Value, ModulationPan_Value, ModOutSV_Value) also
 * write the label text and the scaled bar position for their group. WPF bindings and XAML set
 * dependency properties through SetValue directly, so these derived updates run only when code
 * assigns the CLR properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelriRa.GUIControls
{
    public partial class FxModulationControlLarge : UserControl
    {
		/// <summary>
		/// Each registered name matches its CLR wrapper so bindings resolve by name. No metadata is
		/// given, so each value starts at its type default (0 for float, null for string and Brush)
		/// and change callbacks never fire.
		/// </summary>
		public static readonly DependencyProperty ModBarPosition_Property = DependencyProperty.Register("ModBarPosition_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModSV_Property = DependencyProperty.Register("ModSV_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModBarString_Property = DependencyProperty.Register("ModBarPosition_String", typeof(string), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModBarColour_Property = DependencyProperty.Register("ModBarPosition_Colour", typeof(Brush), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty IntensityString_Property = DependencyProperty.Register("Intensity_String", typeof(string), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty IntensitySV_Property = DependencyProperty.Register("IntensitySV_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty IntensityBar_Property = DependencyProperty.Register("IntensityBar_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModulationPan_Property = DependencyProperty.Register("ModulationPan_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModulationPanString_Property = DependencyProperty.Register("ModulationPan_String", typeof(string), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModOutPosition_Property = DependencyProperty.Register("ModOutPosition_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModOutSV_Property = DependencyProperty.Register("ModOutSV_Value", typeof(float), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModOutString_Property = DependencyProperty.Register("ModOutPosition_String", typeof(string), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModOutColour_Property = DependencyProperty.Register("ModOutPosition_Colour", typeof(Brush), typeof(FxModulationControlLarge));
		public static readonly DependencyProperty ModName_Property = DependencyProperty.Register("ModName_String", typeof(string), typeof(FxModulationControlLarge));

		/// <summary>
		/// These fields keep a copy of the last value written through a wrapper, but every getter
		/// reads from GetValue instead.
		/// </summary>
		private float modBarPosition = 0.0f;
		private float modSV_value;
		private string modbarString = "Rate 0.0";
		private string IntString = "0.0";
		private float IntSV_value;
		private float modOutPosition = 0.0f;
		private float modOutSV_value;
		private string modOutString = "Rate 0.0";
		private float pan_value = 0.0f;
		private string NameString = "Mod Name";


		//bar graph Brushes
		private LinearGradientBrush ModulationRectBrush;
		private Brush ModColour, ModOutColour;


		public FxModulationControlLarge()
		{
			// InitializeComponent has to run first so the XAML resources are loaded. FindResource
			// throws if "ModulationColor" is missing, and the cast throws if that resource is not
			// a LinearGradientBrush.
			this.InitializeComponent();

			ModulationRectBrush = (LinearGradientBrush)this.FindResource("ModulationColor");
			// Both bars start with the same brush instance.
			ModColour = ModulationRectBrush;
			ModOutColour = ModulationRectBrush;
		}

		public string ModName_String
		{
			get { return (string)GetValue(ModName_Property); }
			set
			{
				SetValue(ModName_Property, value);
				NameString = value;
			}
		}
		public float ModBarPosition_Value
		{
			get { return (float)GetValue(ModBarPosition_Property); }
			set
			{
				SetValue(ModBarPosition_Property, value);
				modBarPosition = value;
			}
		}
		public string ModBarPosition_String
		{
			get { return (string)GetValue(ModBarString_Property); }
			set
			{
				SetValue(ModBarString_Property, value);
				modbarString = value;
			}
		}
		public Brush ModBarPosition_Colour
		{
			get { return (Brush)GetValue(ModBarColour_Property); }
			set
			{
				SetValue(ModBarColour_Property, value);
				ModColour = value;
			}
		}
		/// <summary>
		/// Setting the raw rate sends the label, the bar position and the colour through their own
		/// wrappers, so the backing fields stay in step.
		/// </summary>
		public float ModSV_Value
		{
			get { return (float)GetValue(ModSV_Property); }
			set
			{
				SetValue(ModSV_Property, value);
				modSV_value = value;
				// "#0" rounds to a whole number and keeps a trailing space, so 12.6 becomes "Rate
				// 13 ".
				ModBarPosition_String = string.Format("Rate {0:#0} ", modSV_value);
				// The bar is centred on 50: 50 gives 0, 100 gives 69 and 0 gives -69.
				ModBarPosition_Value = (float)((modSV_value - 50) * 1.38);
				// The rate colour is reset to the resource brush on every rate change, which
				// replaces any colour assigned through ModBarPosition_Colour.
				ModBarPosition_Colour = ModulationRectBrush;
			}
		}

		public string Intensity_String
		{
			get { return (string)GetValue(IntensityString_Property); }
			set
			{
				SetValue(IntensityString_Property, value);
				IntString = value;
			}
		}

		public float IntensitySV_Value
		{
			get { return (float)GetValue(IntensitySV_Property); }
			set
			{
				SetValue(IntensitySV_Property, value);
				IntSV_value = value;

				Intensity_String = string.Format("{0:#0}", IntSV_value);
				// This scale is offset by 40: 50 gives 40, 100 gives 133.5 and 0 gives -53.5.
				IntensityBar_Value = (float)((IntSV_value - 50) * 1.87) + 40;
			}
		}

		public float IntensityBar_Value
		{
			get { return (float)GetValue(IntensityBar_Property); }
			set
			{
				SetValue(IntensityBar_Property, value);
			}
		}

		public float ModulationPan_Value
		{
			get { return (float)GetValue(ModulationPan_Property); }
			set
			{
				pan_value = value;
				// The label comes from the unscaled pan, so -2.5 gives "-2.5 " with a trailing
				// space.
				ModulationPan_String = string.Format("{0:#0.0 }", pan_value);
				// Only the scaled value is stored, so the getter returns the scaled value and not
				// what was assigned. For example, 0 gives 99, -45 gives 0 and 45 gives 198.
				value = (value + 45) * 2.2f;
				SetValue(ModulationPan_Property, value);
			}
		}

		public string ModulationPan_String
		{
			get { return (string)GetValue(ModulationPanString_Property); }
			set
			{
				SetValue(ModulationPanString_Property, value);
				
			}
		}
		public float ModOutPosition_Value
		{
			get { return (float)GetValue(ModOutPosition_Property); }
			set
			{
				SetValue(ModOutPosition_Property, value);
				modOutPosition = value;
			}
		}
		public string ModOutPosition_String
		{
			get { return (string)GetValue(ModOutString_Property); }
			set
			{
				SetValue(ModOutString_Property, value);
				modOutString = value;
			}
		}
		public Brush ModOutPosition_Colour
		{
			get { return (Brush)GetValue(ModOutColour_Property); }
			set
			{
				SetValue(ModOutColour_Property, value);
				ModOutColour = value;
			}
		}
		public float ModOutSV_Value
		{
			get { return (float)GetValue(ModOutSV_Property); }
			set
			{
				SetValue(ModOutSV_Property, value);
				modOutSV_value = value;
				// With the dB suffix, -6 becomes "-6.0 dB".
				ModOutPosition_String = string.Format("{0:#0.0 dB}", modOutSV_value);
				// The output bar is offset by 80: -80 gives 0 and 0 gives 104.
				ModOutPosition_Value = (float)((modOutSV_value + 80) * 1.3);
				// As with the rate bar, every level change resets the output colour to the
				// resource brush.
				ModOutPosition_Colour = ModulationRectBrush;
			}
		}

    }
}
