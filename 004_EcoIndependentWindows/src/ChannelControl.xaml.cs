namespace EcoIndependentWindows
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// One input channel strip button of the setup windows, the channel counterpart of BusControl.
	/// The windows colour AssignButtonLeft, gradientStopLeft and the link bars themselves; ModeLeft
	/// only records the mode they drew (0 mono, 1 link, 2 stereo, 4 talkback).
	/// </summary>
	public partial class ChannelControl : UserControl
	{
		private bool isSelected = false;
		private bool isOFF = false;
		private byte channelNumber = 0;
		private byte soloSafeSelect = 0;

		public ChannelControl()
		{
			this.InitializeComponent();
		}

		#region Properties

		public string TitletextLeft
		{
			get { return this.TitleLeft.Text; }
			set { this.TitleLeft.Text = value; }
		}

		public string ChannelNameTxt
		{
			get { return this.TitleLeft.Text; }
		}

		public int ModeLeft { get; set; }

		/// <summary>
		/// Width of the button: 100 for one strip, 220 for the left strip of a stereo pair, whose
		/// right strip is collapsed.
		/// </summary>
		public double WidthVal
		{
			get { return ChannelButtonLeft.Width; }
			set { ChannelButtonLeft.Width = value; }
		}

		public virtual bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				brdr.BorderBrush = (isSelected || soloSafeSelect == 1) ? Brushes.White : Brushes.Transparent;
			}
		}

		/// <summary>
		/// A strip switched off in the custom layer is dimmed. Its slot in the layer block holds
		/// 0xff, so while it is off ChannelNumber reads 0xff.
		/// </summary>
		public bool IsOFF
		{
			get { return isOFF; }
			set
			{
				isOFF = value;
				stackPanelLeft.Opacity = isOFF ? 0.3 : 1;
			}
		}

		/// <summary>
		/// 0-based console channel of the strip, or 0xff while the strip is off.
		/// </summary>
		public byte ChannelNumber
		{
			get { return isOFF ? (byte)0xff : channelNumber; }
			set { channelNumber = value; }
		}

		/// <summary>
		/// 1 marks the channel solo safe, which the border shows. Other values show as not safe.
		/// </summary>
		public byte SoloSafeSelect
		{
			get { return soloSafeSelect; }
			set
			{
				soloSafeSelect = value;
				brdr.BorderBrush = (isSelected || soloSafeSelect == 1) ? Brushes.White : Brushes.Transparent;
			}
		}

		public static readonly DependencyProperty ModeforLayerProperty = DependencyProperty.Register("ModeforLayers", typeof(int), typeof(ChannelControl));

		public int ModeforLayers
		{
			get { return (int)GetValue(ModeforLayerProperty); }
			set { SetValue(ModeforLayerProperty, value); }
		}
		#endregion
	}
}
