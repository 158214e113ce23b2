/*
 * A WPF user control for one reverb effect. It holds the level bar, reverb time, preset number and
 * name as bindable dependency properties. RevSV_Value and RevTimeSV_Value turn a raw value into a
 * scaled bar position, and RevSV_Value also writes the dB label. These setters run only when code
 * assigns the CLR properties, not when a binding sets the value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MelriRa.GUIControls
{
    public partial class FxReverbControlLarge : UserControl
    {
		/// <summary>
		/// No metadata is given, so float and int values start at 0 and strings at null, and no
		/// change callbacks run.
		/// </summary>
		public static readonly DependencyProperty RevBarPosition_Property = DependencyProperty.Register("RevBarPosition_Value", typeof(float), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevSV_Property = DependencyProperty.Register("RevSV_Value", typeof(float), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevBarString_Property = DependencyProperty.Register("RevBarPosition_String", typeof(string), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevBarColour_Property = DependencyProperty.Register("RevBarPosition_Colour", typeof(Brush), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevTimeString_Property = DependencyProperty.Register("RevTime_String", typeof(string), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevTimeSV_Property = DependencyProperty.Register("RevTimeSV_Value", typeof(float), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevTimeBar_Property = DependencyProperty.Register("RevTimeBar_Value", typeof(float), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty RevPreset_Property = DependencyProperty.Register("RevPreset_Value", typeof(int), typeof(FxReverbControlLarge));
		public static readonly DependencyProperty ReverbName_Property = DependencyProperty.Register("ReverbName_String", typeof(string), typeof(FxReverbControlLarge));


		private float revBarPosition = 0.0f;
		private float revSV_value;
		private string revbarString = "0.0 dB";

		private string RevTimeString = "0 mS";

		private int presetnum = 0;
		private string NameString = "Reverb Name";

		public FxReverbControlLarge()
		{
			InitializeComponent();
		}

		public int RevPreset_Value
		{
			get { return (int)GetValue(RevPreset_Property); }
			set
			{
				// The preset number is only stored here; nothing in this class derives anything
				// from it.
				SetValue(RevPreset_Property, value);
				presetnum = value;
			}
		}

		public float RevBarPosition_Value
		{
			get { return (float)GetValue(RevBarPosition_Property); }
			set
			{
				SetValue(RevBarPosition_Property, value);
				revBarPosition = value;
			}
		}
		public string RevBarPosition_String
		{
			get { return (string)GetValue(RevBarString_Property); }
			set
			{
				SetValue(RevBarString_Property, value);
				revbarString = value;
			}
		}
		public float RevSV_Value
		{
			get { return (float)GetValue(RevSV_Property); }
			set
			{
				SetValue(RevSV_Property, value);
				revSV_value = value;
				// -12 becomes "-12.0 dB".
				RevBarPosition_String = string.Format("{0:#0.0 dB}", revSV_value);
				// The level bar is offset by 80: -80 gives 0 and 0 gives 184.
				RevBarPosition_Value = (float)((revSV_value + 80) * 2.3);
			}
		}

		public string RevTime_String
		{
			get { return (string)GetValue(RevTimeString_Property); }
			set
			{
				// The " S" suffix is part of the stored value, so "1.5" becomes "1.5 S" and the
				// getter returns "1.5 S".
				RevTimeString = string.Format("{0} S", value);
				SetValue(RevTimeString_Property, RevTimeString);
			}
		}

		public float RevTimeSV_Value
		{
			get { return (float)GetValue(RevTimeSV_Property); }
			set
			{
				SetValue(RevTimeSV_Property, value);
				// RevTimeSV_Value writes the same revSV_value field that RevSV_Value uses, so this
				// field holds whichever of the two was set last.
				revSV_value = value;
				
				// The time bar is offset by 40: 0 gives 40 and 5 gives 133.5. RevTime_String is
				// not updated here and has to be set separately.
				RevTimeBar_Value = (float)(revSV_value * 18.7) + 40;
			}
		}

		public float RevTimeBar_Value
		{
			get { return (float)GetValue(RevTimeBar_Property); }
			set
			{
				SetValue(RevTimeBar_Property, value);
			}
		}

		public string ReverbName_String
		{
			get { return (string)GetValue(ReverbName_Property); }
			set
			{
				SetValue(ReverbName_Property, value);
				NameString = value;
			}
		}

		
    }
}
