using Galritra.Objects;

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MelriRa.GUIControls
{
	/// <summary>
	/// Interaction logic for InputGainControlLarge.xaml
	/// </summary>
	public partial class InputGainControlLarge : System.Windows.Controls.UserControl, IComponentConnector
	{
		private enum MixerSourceSelect : Int16
		{
			PreFader = 256,
			PostFader = 768,
			PreEQ = 512,
			Send = 0
		}

		private const string STR_PreFaderSend = "PreFader\n   Send";
		private const string STR_PostFaderSend = "PostFader\n    Send";
		private const string STR_PreEQSend = "PreEQ\n Send";
		private const string STR_InsertSend = " Insert\n Send";
		private const string STR_Invalid = "Invalid";
		public static readonly DependencyProperty ChannelName_Property = DependencyProperty.Register("ChannelName_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelaySV_Property = DependencyProperty.Register("DelaySV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayRightSV_Property = DependencyProperty.Register("DelayRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupNumberLeft_Property = DependencyProperty.Register("DelayGroupNumberLeft_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupNumberRight_Property = DependencyProperty.Register("DelayGroupNumberRight_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupNameLeft_Property = DependencyProperty.Register("DelayGroupNameLeft_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupNameRight_Property = DependencyProperty.Register("DelayGroupNameRight_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupTimeValueLeft_Property = DependencyProperty.Register("DelayGroupTimeValueLeft_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayGroupTimeValueRight_Property = DependencyProperty.Register("DelayGroupTimeValueRight_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayTimeRight_Property = DependencyProperty.Register("DelayTimeRight_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayValueConvertedRight_Property = DependencyProperty.Register("DelayValueConvertedRight_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayValueConverted_Property = DependencyProperty.Register("DelayValueConverted_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayTimeLeft_Property = DependencyProperty.Register("DelayTimeLeft_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutBarPosition_Property = DependencyProperty.Register("DirectOutBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutRightBarPosition_Property = DependencyProperty.Register("DirectOutRightBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutRightSV_Property = DependencyProperty.Register("DirectOutRightSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutSV_Property = DependencyProperty.Register("DirectOutSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty FilterFrequency_Property = DependencyProperty.Register("FilterFrequency_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty FilterSV_Property = DependencyProperty.Register("FilterSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InputGain_SurfaceObj_Property = DependencyProperty.Register("InputGain_SurfaceObjectSV_Value", typeof(SurfaceObject), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertEnableRightSV_Property = DependencyProperty.Register("InsertEnableRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertEnableSV_Property = DependencyProperty.Register("InsertEnableSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertRightSV_Property = DependencyProperty.Register("InsertRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertSV_Property = DependencyProperty.Register("InsertSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty LeftAB_Property = DependencyProperty.Register("LeftAB_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty MicGainBarPosition_Property = DependencyProperty.Register("MicGainBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty MicGainRight_D_BarPosition_Property = DependencyProperty.Register("MicGainRight_D_BarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty MicGainRight_D_SV_Property = DependencyProperty.Register("MicGainRight_D_SV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty MicGainSV_Property = DependencyProperty.Register("MicGainSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty PhantomRightSV_Property = DependencyProperty.Register("PhantomRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty PhantomSV_Property = DependencyProperty.Register("PhantomSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty PadSV_Property = DependencyProperty.Register("PadSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty PadRightSV_Property = DependencyProperty.Register("PadRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InputTypeL_Property = DependencyProperty.Register("InputTypeL_Value", typeof(BaseObject.RackInputSocketTypes), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertSendL_Property = DependencyProperty.Register("InsertSendL_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutLeftName_Property = DependencyProperty.Register("DirectOutLeftName_Value", typeof(string), typeof(InputGainControlLarge), new PropertyMetadata(BaseObject.UnAssignedSystemSocketName));
		public static readonly DependencyProperty InsertReturnNameL_Property = DependencyProperty.Register("InsertReturnNameL_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty MainInputSocketNameL_Property = DependencyProperty.Register("MainInputSocketNameL_Value", typeof(string), typeof(InputGainControlLarge), new PropertyMetadata(BaseObject.UnAssignedSystemSocketName));
		public static readonly DependencyProperty PhaseRightSV_Property = DependencyProperty.Register("PhaseRightSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty PhaseSV_Property = DependencyProperty.Register("PhaseSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty ReturnTrimBarPosition_Property = DependencyProperty.Register("ReturnTrimBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty ReturnTrimRightBarPosition_Property = DependencyProperty.Register("ReturnTrimRightBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty ReturnTrimRightSV_Property = DependencyProperty.Register("ReturnTrimRightSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty ReturnTrimSV_Property = DependencyProperty.Register("ReturnTrimSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty RightAB_Property = DependencyProperty.Register("RightAB_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty StereoChannelModeValue_Property = DependencyProperty.Register("StereoChannelModeValue", typeof(bool), typeof(InputGainControlLarge));
		public static readonly DependencyProperty TrimBarPosition_Property = DependencyProperty.Register("TrimBarPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty TrimBarRightPosition_Property = DependencyProperty.Register("TrimBarRightPosition_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty TrimRightSV_Property = DependencyProperty.Register("TrimRightSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty TrimSV_Property = DependencyProperty.Register("TrimSV_Value", typeof(float), typeof(InputGainControlLarge));
		public static readonly DependencyProperty FxPatchedL_Property = DependencyProperty.Register("FxPatchedL_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty FxPatchedR_Property = DependencyProperty.Register("FxPatchedR_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty WavesPatchedL_Property = DependencyProperty.Register("WavesPatchedL_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty WavesPatchedR_Property = DependencyProperty.Register("WavesPatchedR_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DuganNameL_Property = DependencyProperty.Register("DuganNameL_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DuganNameR_Property = DependencyProperty.Register("DuganNameR_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InputTypeR_Property = DependencyProperty.Register("InputTypeR_Value", typeof(BaseObject.RackInputSocketTypes), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertSendNameR_Property = DependencyProperty.Register("InsertSendNameR_Value", typeof(string), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutRightName_Property = DependencyProperty.Register("DirectOutRightName_Value", typeof(string), typeof(InputGainControlLarge), new PropertyMetadata(BaseObject.UnAssignedSystemSocketName));
		public static readonly DependencyProperty InsertReturnNameR_Property = DependencyProperty.Register("InsertReturnNameR_Value", typeof(string), typeof(InputGainControlLarge), new PropertyMetadata(BaseObject.UnAssignedSystemSocketName));
		public static readonly DependencyProperty MainInputSocketNameR_Property = DependencyProperty.Register("MainInputSocketNameR_Value", typeof(string), typeof(InputGainControlLarge), new PropertyMetadata(BaseObject.UnAssignedSystemSocketName));
		public static readonly DependencyProperty ChannelIdentSV_Property = DependencyProperty.Register("ChannelIdentSV_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty ChannelIdentSVRight_Property = DependencyProperty.Register("ChannelIdentSVRight_Value", typeof(int), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DelayUnits_Property = DependencyProperty.Register("DelayUnits", typeof(ushort), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutLeft_Property = DependencyProperty.Register("DirectOutLeft_Value", typeof(Visibility), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutRight_Property = DependencyProperty.Register("DirectOutRight_Value", typeof(Visibility), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertReturnTypeLeft_Property = DependencyProperty.Register("InsertReturnTypeLeft_Value", typeof(byte), typeof(InputGainControlLarge));
		public static readonly DependencyProperty InsertReturnTypeRight_Property = DependencyProperty.Register("InsertReturnTypeRight_Value", typeof(byte), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutSrcLeft_Property = DependencyProperty.Register("DirectOutSrcLeft_Value", typeof(ushort), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutSrcRight_Property = DependencyProperty.Register("DirectOutSrcRight_Value", typeof(ushort), typeof(InputGainControlLarge));
		public static readonly DependencyProperty SendSrcLeft_Property = DependencyProperty.Register("SendSrcLeft_Value", typeof(ushort), typeof(InputGainControlLarge));
		public static readonly DependencyProperty SendSrcRight_Property = DependencyProperty.Register("SendSrcRight_Value", typeof(ushort), typeof(InputGainControlLarge));
		public static readonly DependencyProperty DirectOutSrcLeftStatus_Property = DependencyProperty.Register("DirectOutSrcLeftStatus_Value", typeof(Visibility), typeof(InputGainControlLarge), new PropertyMetadata(Visibility.Collapsed));
		public static readonly DependencyProperty DirectOutSrcRightStatus_Property = DependencyProperty.Register("DirectOutSrcRightStatus_Value", typeof(Visibility), typeof(InputGainControlLarge), new PropertyMetadata(Visibility.Collapsed));
		public static readonly DependencyProperty SendSrcLeftStatus_Property = DependencyProperty.Register("SendSrcLeftStatus_Value", typeof(Visibility), typeof(InputGainControlLarge), new PropertyMetadata(Visibility.Collapsed));
		public static readonly DependencyProperty SendSrcRightStatus_Property = DependencyProperty.Register("SendSrcRightStatus_Value", typeof(Visibility), typeof(InputGainControlLarge), new PropertyMetadata(Visibility.Collapsed));
		private SurfaceObject m_SurfaceObj;
		private LinearGradientBrush InputGainRectBrush;
		private float delayRightValue_Value = 0f;
		private int delaySV_Value = 0;
		private float delayValue_Value = 0f;
		private float micGainBarPosition_Value = 0f;
		private float micGainRight_D_BarPosition_Value = 0f;
		private float micgainRight_D_SV_value = 0f;
		private float micgainSV_value = 0f;
		private int ModeVal = 0;
		private bool stereoChannelModeValue = false;
		private bool tlabelvisible = false;
		private float trimbarposition = 0f;
		private float trimbarrightposition = 0f;
		private float trimRightSV_value = 0f;
		private float trimSV_value = 0f;
		private string convertedstringculture;

		public InputGainControlLarge()
		{
			InitializeComponent();

			InputGainRectBrush = (LinearGradientBrush)FindResource("InputGainColor");

			DelayGroupNumber_Left.Visibility = Visibility.Hidden;
			DelayGroupNumber_Right.Visibility = Visibility.Hidden;
		}

		public int FxPatchedL_Value
		{
			get => (int)GetValue(FxPatchedL_Property);
			set
			{
				SetValue(FxPatchedL_Property, value);
				if (value == 1)
				{
					FxViewButtonL.Opacity = 1.0;
					WavesViewButtonL.Visibility = Visibility.Collapsed;
				}
				else
				{
					FxViewButtonL.Opacity = 0.0;
				}
			}
		}

		public int FxPatchedR_Value
		{
			get => (int)GetValue(FxPatchedR_Property);
			set
			{
				SetValue(FxPatchedR_Property, value);
				if (value == 1)
				{
					FxViewButtonR.Opacity = 1.0;
					WavesViewButtonR.Visibility = Visibility.Collapsed;
				}
				else
				{
					FxViewButtonR.Opacity = 0.0;
				}
			}
		}

		public int WavesPatchedL_Value
		{
			get => (int)GetValue(WavesPatchedL_Property);
			set
			{
				SetValue(WavesPatchedL_Property, value);
				if (value == 1)
				{
					WavesViewButtonL.Opacity = 1.0;
					WavesViewButtonL.Visibility = Visibility.Visible;
				}
				else
				{
					WavesViewButtonL.Opacity = 0.0;
					WavesViewButtonL.Visibility = Visibility.Collapsed;
				}
			}
		}

		public int WavesPatchedR_Value
		{
			get => (int)GetValue(WavesPatchedR_Property);
			set
			{
				SetValue(WavesPatchedR_Property, value);
				if (value == 1)
				{
					WavesViewButtonR.Opacity = 1.0;
					WavesViewButtonR.Visibility = Visibility.Visible;
				}
				else
				{
					WavesViewButtonR.Opacity = 0.0;
					WavesViewButtonR.Visibility = Visibility.Collapsed;
				}
			}
		}
		public string DuganNameL_Value
		{
			get => (string)GetValue(DuganNameL_Property);
			set => SetValue(DuganNameL_Property, value);
		}

		public string DuganNameR_Value
		{
			get => (string)GetValue(DuganNameR_Property);
			set => SetValue(DuganNameR_Property, value);
		}

		public BaseObject.RackInputSocketTypes InputTypeL_Value
		{
			get => (BaseObject.RackInputSocketTypes)GetValue(InputTypeL_Property);
			set
			{
				SetValue(InputTypeL_Property, value);
				TestInputInputTypeL();
				Console.WriteLine("InputTypeL_Value {0}", value);
			}
		}

		public BaseObject.RackInputSocketTypes InputTypeR_Value
		{
			get => (BaseObject.RackInputSocketTypes)GetValue(InputTypeR_Property);
			set
			{
				SetValue(InputTypeR_Property, value);
				TestInputInputTypeR();
				Console.WriteLine("InputTypeR_Value {0}", value);
			}
		}

		public int ChannelIdentSV_Value
		{
			get => (int)GetValue(ChannelIdentSV_Property);
			set => SetValue(ChannelIdentSV_Property, value);
		}

		public int ChannelIdentSVRight_Value
		{
			get => (int)GetValue(ChannelIdentSVRight_Property);
			set => SetValue(ChannelIdentSVRight_Property, value);
		}

		public byte InsertReturnTypeLeft_Value
		{
			get => (byte)GetValue(InsertReturnTypeLeft_Property);
			set => SetValue(InsertReturnTypeLeft_Property, value);
		}

		public byte InsertReturnTypeRight_Value
		{
			get => (byte)GetValue(InsertReturnTypeRight_Property);
			set => SetValue(InsertReturnTypeRight_Property, value);
		}
		public string InsertSendL_Value
		{
			get => (string)GetValue(InsertSendL_Property);
			set
			{
				SetValue(InsertSendL_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					InsertSendNameL.Visibility = Visibility.Hidden;
				}
				else
				{
					InsertSendNameL.Visibility = Visibility.Visible;
				}
				TestLeftDirectOut();
			}
		}

		public Visibility DirectOutLeft_Value
		{
			get => (Visibility)GetValue(DirectOutLeft_Property);
			set => SetValue(DirectOutLeft_Property, value);
		}
		public Visibility DirectOutRight_Value
		{
			get => (Visibility)GetValue(DirectOutRight_Property);
			set => SetValue(DirectOutRight_Property, value);
		}

		public string DirectOutLeftName_Value
		{
			get => (string)GetValue(DirectOutLeftName_Property);
			set
			{
				SetValue(DirectOutLeftName_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					DirectOutLeft_Value = Visibility.Hidden;
					DirectOutLabelL.Visibility = Visibility.Hidden;
				}
				else
				{
					DirectOutLeft_Value = Visibility.Visible;
					DirectOutLabelL.Visibility = Visibility.Visible;
				}
				TestLeftDirectOut();
			}
		}

		public string InsertReturnNameL_Value
		{
			get => (string)GetValue(InsertReturnNameL_Property);
			set
			{
				SetValue(InsertReturnNameL_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					InsertReturnNameL.Visibility = Visibility.Hidden;
					InsertLeftButton.Visibility = Visibility.Hidden;
					CanvasReturnTrimL.Opacity = 0.2;
				}
				else
				{
					InsertReturnNameL.Visibility = Visibility.Visible;
					InsertLeftButton.Visibility = Visibility.Visible;
					if (InsertSV_Value == 1)
					{
						InsertLeftButton.Opacity = 1.0;
					}
					else
					{
						InsertLeftButton.Opacity = 0.4;
					}

					CanvasReturnTrimL.Opacity = 1.0;
				}
			}
		}

		public string MainInputSocketNameL_Value
		{
			get => (string)GetValue(MainInputSocketNameL_Property);
			set
			{
				SetValue(MainInputSocketNameL_Property, value);
				TestInputInputTypeL();
				TestInputLTrimBox();
			}
		}

		public string InsertSendNameR_Value
		{
			get => (string)GetValue(InsertSendNameR_Property);
			set
			{
				SetValue(InsertSendNameR_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					InsertSendNameR.Visibility = Visibility.Hidden;
				}
				else
				{
					InsertSendNameR.Visibility = Visibility.Visible;
				}
				TestRightDirectOut();
			}
		}

		public string DirectOutRightName_Value
		{
			get => (string)GetValue(DirectOutRightName_Property);
			set
			{
				SetValue(DirectOutRightName_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					DirectOutRight_Value = Visibility.Hidden;
					DirectOutLabelR.Visibility = Visibility.Hidden;
				}
				else
				{
					DirectOutRight_Value = Visibility.Visible;
					DirectOutLabelR.Visibility = Visibility.Visible;
				}
				TestRightDirectOut();
			}
		}

		void TestLeftDirectOut()
		{
			if ((DirectOutLeftName_Value == BaseObject.UnAssignedSystemSocketName || DirectOutLeftName_Value == "") &&
				(InsertSendL_Value == BaseObject.UnAssignedSystemSocketName || InsertSendL_Value == ""))
			{
				CanvasDirectOutL.Opacity = 0.2;
			}
			else
			{
				CanvasDirectOutL.Opacity = 1.0;
			}
		}

		void TestRightDirectOut()
		{
			if ((DirectOutRightName_Value == BaseObject.UnAssignedSystemSocketName || DirectOutRightName_Value == "") &&
				(InsertSendNameR_Value == BaseObject.UnAssignedSystemSocketName || InsertSendNameR_Value == ""))
			{
				CanvasDirectOutR.Opacity = 0.2;
			}
			else
			{
				CanvasDirectOutR.Opacity = 1.0;
			}
		}

		void TestInputInputTypeL()
		{
			if (MainInputSocketNameL.Text == BaseObject.UnAssignedSystemSocketName || MainInputSocketNameL.Text == "")
			{
				MainInputPanelL.Opacity = 0.2;
				PhantomPowerLeft.Visibility = Visibility.Hidden;
				LineButtonLeft.Visibility = Visibility.Hidden;
				PhaseButtonLeft.Visibility = Visibility.Hidden;
			}
			else
			{
				switch (InputTypeL_Value)
				{
					case BaseObject.RackInputSocketTypes.Mic_p5dbs:
						MainInputPanelL.Opacity = 1.0;
						PhantomPowerLeft.Visibility = Visibility.Visible;
						LineButtonLeft.Visibility = Visibility.Visible;
						PhaseButtonLeft.Visibility = Visibility.Visible;
						break;
					case BaseObject.RackInputSocketTypes.MicLine_Combi:
						MainInputPanelL.Opacity = 1.0;
						PhantomPowerLeft.Visibility = Visibility.Visible;
						LineButtonLeft.Visibility = Visibility.Hidden;
						PhaseButtonLeft.Visibility = Visibility.Visible;
						break;
					default:
						MainInputPanelL.Opacity = 0.2;
						PhantomPowerLeft.Visibility = Visibility.Hidden;
						LineButtonLeft.Visibility = Visibility.Hidden;
						PhaseButtonLeft.Visibility = Visibility.Visible;
						break;
				}
			}
		}

		void TestInputInputTypeR()
		{
			if (MainInputSocketNameR.Text == BaseObject.UnAssignedSystemSocketName || MainInputSocketNameR.Text == "")
			{
				MainInputPanelR.Opacity = 0.2;
				PhantomPowerRight.Visibility = Visibility.Hidden;
				LineButtonRight.Visibility = Visibility.Hidden;
				PhaseButtonRight.Visibility = Visibility.Hidden;
			}
			else
			{
				switch (InputTypeR_Value)
				{
					case BaseObject.RackInputSocketTypes.Mic_p5dbs:
						MainInputPanelR.Opacity = 1.0;
						PhantomPowerRight.Visibility = Visibility.Visible;
						LineButtonRight.Visibility = Visibility.Visible;
						PhaseButtonRight.Visibility = Visibility.Visible;
						break;
					case BaseObject.RackInputSocketTypes.MicLine_Combi:
						MainInputPanelR.Opacity = 1.0;
						PhantomPowerRight.Visibility = Visibility.Visible;
						LineButtonRight.Visibility = Visibility.Hidden;
						PhaseButtonRight.Visibility = Visibility.Visible;
						break;
					default:
						MainInputPanelR.Opacity = 0.2;
						PhantomPowerRight.Visibility = Visibility.Hidden;
						LineButtonRight.Visibility = Visibility.Hidden;
						PhaseButtonRight.Visibility = Visibility.Visible;
						break;
				}
			}
		}

		void TestInputLTrimBox()
		{
			if (MainInputSocketNameL.Text == BaseObject.UnAssignedSystemSocketName || MainInputSocketNameL.Text == "")
			{
				InputTrimBoxL.Opacity = 0.2;
				MainInputSocketNameL.Visibility = Visibility.Hidden;
			}
			else
			{
				InputTrimBoxL.Opacity = 1.0;
				MainInputSocketNameL.Visibility = Visibility.Visible;
			}
		}

		void TestInputRTrimBox()
		{
			if (MainInputSocketNameR.Text == BaseObject.UnAssignedSystemSocketName || MainInputSocketNameR.Text == "")
			{
				InputTrimBoxR.Opacity = 0.2;
				MainInputSocketNameR.Visibility = Visibility.Hidden;
			}
			else
			{
				InputTrimBoxR.Opacity = 1.0;
				MainInputSocketNameR.Visibility = Visibility.Visible;
			}
		}
		public string InsertReturnNameR_Value
		{
			get => (string)GetValue(InsertReturnNameR_Property);
			set
			{
				SetValue(InsertReturnNameR_Property, value);
				if (value == BaseObject.UnAssignedSystemSocketName || value == "")
				{
					InsertReturnNameR.Visibility = Visibility.Hidden;
					InsertRightButton.Visibility = Visibility.Hidden;
					CanvasReturnTrimR.Opacity = 0.2;
				}
				else
				{
					InsertReturnNameR.Visibility = Visibility.Visible;
					InsertRightButton.Visibility = Visibility.Visible;
					if (InsertRightSV_Value == 1)
					{
						InsertRightButton.Opacity = 1.0;
					}
					else
					{
						InsertRightButton.Opacity = 0.4;
					}

					CanvasReturnTrimR.Opacity = 1.0;
				}
			}
		}

		public string MainInputSocketNameR_Value
		{
			get => (string)GetValue(MainInputSocketNameR_Property);
			set
			{
				SetValue(MainInputSocketNameR_Property, value);
				TestInputInputTypeR();
				TestInputRTrimBox();
			}
		}

		public string ChannelName_Value
		{
			get => (string)GetValue(ChannelName_Property);
			set => SetValue(ChannelName_Property, value);
		}

		public int DelayRightSV_Value
		{
			get => (int)GetValue(DelayRightSV_Property);
			set
			{
				SetValue(DelayRightSV_Property, value);
				delaySV_Value = value;
			}
		}

		public int DelayGroupNumberRight_Value
		{
			get => (int)GetValue(DelayGroupNumberRight_Property);
			set
			{
				SetValue(DelayGroupNumberRight_Property, value);
				if (value != 255)
				{
					ML_0438.Visibility = Visibility.Hidden;
					DelayGroupNumber_Right.Visibility = Visibility.Visible;
					DelayGroupNumber_Right.Content = DelayGroupNameRight_Value;
				}
				else
				{
					ML_0438.Visibility = Visibility.Visible;
					DelayGroupNumber_Right.Visibility = Visibility.Hidden;
				}
				ConvertDelayValueBasedOnModeRight(getDelayGroupTimeRight());
			}
		}

		public float DelayTimeRight_Value
		{
			get => (float)GetValue(DelayTimeRight_Property);
			set
			{
				SetValue(DelayTimeRight_Property, value);
				delayRightValue_Value = value;
				if (!tlabelvisible)
				{
					tlabelvisible = true;
				}
				ConvertDelayValueBasedOnModeRight(getDelayGroupTimeRight());
			}
		}
		public int DelaySV_Value
		{
			get => (int)GetValue(DelaySV_Property);
			set => SetValue(DelaySV_Property, value);
		}

		public int DelayGroupTimeValueLeft_Value
		{
			get => (int)GetValue(DelayGroupTimeValueLeft_Property);
			set
			{
				SetValue(DelayGroupTimeValueLeft_Property, value);
				if (DelayGroupNumberLeft_Value != 255)
				{
					ConvertDelayValueBasedOnMode(value);
				}
			}
		}

		private int getDelayGroupTimeLeft()
		{
			if (DelayGroupNumberLeft_Value != 255)
			{
				return (int)GetValue(DelayGroupTimeValueLeft_Property);
			}
			else
			{
				return (int)this.DelayTimeLeft_Value;
			}
		}

		private int getDelayGroupTimeRight()
		{
			if (DelayGroupNumberRight_Value != 255)
			{
				return (int)GetValue(DelayGroupTimeValueRight_Property);
			}
			else
			{
				return (int)this.DelayTimeRight_Value;
			}
		}

		public int DelayGroupTimeValueRight_Value
		{
			get => (int)GetValue(DelayGroupTimeValueRight_Property);
			set
			{
				SetValue(DelayGroupTimeValueRight_Property, value);
				if (DelayGroupNumberRight_Value != 255)
				{
					ConvertDelayValueBasedOnModeRight(value);
				}
			}
		}

		public string DelayGroupNameLeft_Value
		{
			get => (string)GetValue(DelayGroupNameLeft_Property);
			set => SetValue(DelayGroupNameLeft_Property, value);
		}

		public string DelayGroupNameRight_Value
		{
			get => (string)GetValue(DelayGroupNameRight_Property);
			set => SetValue(DelayGroupNameRight_Property, value);
		}

		public int DelayGroupNumberLeft_Value
		{
			get => (int)GetValue(DelayGroupNumberLeft_Property);
			set
			{
				SetValue(DelayGroupNumberLeft_Property, value);
				if (value != 255)
				{
					ML_0342.Visibility = Visibility.Hidden;
					DelayGroupNumber_Left.Visibility = Visibility.Visible;
					DelayGroupNumber_Left.Content = DelayGroupNameLeft_Value;
				}
				else
				{
					ML_0342.Visibility = Visibility.Visible;
					DelayGroupNumber_Left.Visibility = Visibility.Hidden;
				}
				ConvertDelayValueBasedOnMode(getDelayGroupTimeLeft());
			}
		}

		public string DelayValueConvertedRight_Value
		{
			get => (string)GetValue(DelayValueConvertedRight_Property);
			set => SetValue(DelayValueConvertedRight_Property, value);
		}

		public string DelayValueConverted_Value
		{
			get => (string)GetValue(DelayValueConverted_Property);
			set => SetValue(DelayValueConverted_Property, value);
		}

		public ushort DelayUnits
		{
			get => (ushort)GetValue(DelayUnits_Property);
			set
			{
				SetValue(DelayUnits_Property, value);
				ModeVal = value;
				if (!tlabelvisible)
				{
					tlabelvisible = true;
				}

				string convstring = "";
				string convertedstring = BaseObject.ConvertDelayValueBasedOnMode(getDelayGroupTimeLeft(), (ushort)(ModeVal), ref convstring);
				btnModeTimeDelay.Content = convstring;
				btnModeTimeDelayRight.Content = convstring;
				convlabel.Content = convstring;
				convlabel2.Content = convstring;
				ConvertDelayValueBasedOnMode(getDelayGroupTimeLeft());
				ConvertDelayValueBasedOnModeRight(getDelayGroupTimeRight());
			}
		}

		public float DelayTimeLeft_Value
		{
			get => (float)GetValue(DelayTimeLeft_Property);
			set
			{
				SetValue(DelayTimeLeft_Property, value);
				delayValue_Value = value;
				if (!tlabelvisible)
				{
					tlabelvisible = true;
				}

				string convstring = "";
				string convertedstring = BaseObject.ConvertDelayValueBasedOnMode(getDelayGroupTimeLeft(), (ushort)(ModeVal), ref convstring);
				btnModeTimeDelay.Content = convstring;
				btnModeTimeDelayRight.Content = convstring;
				ConvertDelayValueBasedOnMode(getDelayGroupTimeLeft());
			}
		}

		public float DirectOutBarPosition_Value
		{
			get => (float)GetValue(DirectOutBarPosition_Property);
			set => SetValue(DirectOutBarPosition_Property, value);
		}

		public float DirectOutRightBarPosition_Value
		{
			get => (float)GetValue(DirectOutRightBarPosition_Property);
			set => SetValue(DirectOutRightBarPosition_Property, value);
		}

		public float DirectOutRightSV_Value
		{
			get => (float)GetValue(DirectOutRightSV_Property);
			set
			{
				SetValue(DirectOutRightSV_Property, value);
				lblSendTrimRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (value >= 0f)
					DirectOutRightBarPosition_Value = 100f + value * 5f;
				if (value < 0f)
					DirectOutRightBarPosition_Value = 100f - Math.Abs(value) * 100f / 20f;
			}
		}

		public float DirectOutSV_Value
		{
			get => (float)GetValue(DirectOutSV_Property);
			set
			{
				SetValue(DirectOutSV_Property, value);
				lblSendTrimLeft.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (value >= 0f)
					DirectOutBarPosition_Value = 100f + value * 5f;
				if (value < 0f)
					DirectOutBarPosition_Value = 100f - Math.Abs(value) * 100f / 20f;
			}
		}

		public SurfaceObject InputGain_SurfaceObjectSV_Value
		{
			get => (SurfaceObject)GetValue(InputGain_SurfaceObj_Property);
			set
			{
				SetValue(InputGain_SurfaceObj_Property, value);
				m_SurfaceObj = value;
			}
		}

		public int InsertEnableRightSV_Value
		{
			get => (int)GetValue(InsertEnableRightSV_Property);
			set
			{
				SetValue(InsertEnableRightSV_Property, value);
				if (value > 0)
				{
					InsertRightButton.IsEnabled = true;
				}
				else
				{
					InsertRightButton.IsEnabled = false;
				}
			}
		}

		public int InsertEnableSV_Value
		{
			get => (int)GetValue(InsertEnableSV_Property);
			set
			{
				SetValue(InsertEnableSV_Property, value);
				if (value > 0)
				{
					InsertLeftButton.IsEnabled = true;
				}
				else
				{
					InsertLeftButton.IsEnabled = false;
				}
			}
		}

		public int InsertRightSV_Value
		{
			get => (int)GetValue(InsertRightSV_Property);
			set
			{
				SetValue(InsertRightSV_Property, value);
				if (value == 1)
				{
					InsertRightButton.Opacity = 1.0;
				}
				else
				{
					InsertRightButton.Opacity = 0.4;
				}
			}
		}
		public int InsertSV_Value
		{
			get => (int)GetValue(InsertSV_Property);
			set
			{
				SetValue(InsertSV_Property, value);
				if (value == 1)
				{
					InsertLeftButton.Opacity = 1.0;
				}
				else
				{
					InsertLeftButton.Opacity = 0.4;
				}
			}
		}

		public int LeftAB_Value
		{
			get => (int)GetValue(LeftAB_Property);
			set
			{
				SetValue(LeftAB_Property, value);
				if (value > 0)
				{
					LeftABbutton.Style = (Style)FindResource("ButtonB");
				}
				else
				{
					LeftABbutton.Style = (Style)FindResource("ButtonA");
				}
			}
		}

		public float MicGainBarPosition_Value
		{
			get => (float)GetValue(MicGainBarPosition_Property);
			set
			{
				SetValue(MicGainBarPosition_Property, value);
				micGainBarPosition_Value = value;
			}
		}
		public float MicGainRight_D_BarPosition_Value
		{
			get => (float)GetValue(MicGainRight_D_BarPosition_Property);
			set
			{
				SetValue(MicGainRight_D_BarPosition_Property, value);
				micGainRight_D_BarPosition_Value = value;
			}
		}

		public float MicGainRight_D_SV_Value
		{
			get => (float)GetValue(MicGainRight_D_SV_Property);
			set
			{
				SetValue(MicGainRight_D_SV_Property, value);
				micgainRight_D_SV_value = value;

				lblGainRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", micgainRight_D_SV_value);

				if (micgainRight_D_SV_value <= 0f)
				{
					MicGainRight_D_BarPosition_Value = 1.6f;
					rect2.Fill = System.Windows.Media.Brushes.Yellow;
				}
				else
				{
					if (micgainRight_D_SV_value > 0f)
					{
						if (micgainRight_D_SV_value == 0.5)
						{
							MicGainRight_D_BarPosition_Value = 2f;
						}
						else
						{
							MicGainRight_D_BarPosition_Value = (float)((double)micgainRight_D_SV_value * 3.24);
						}
						rect2.Fill = InputGainRectBrush;
					}
				}
			}
		}

		public float MicGainSV_Value
		{
			get => (float)GetValue(MicGainSV_Property);
			set
			{
				SetValue(MicGainSV_Property, value);
				micgainSV_value = value;

				lblLeftGain.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);

				if (micgainSV_value <= 0f)
				{
					MicGainBarPosition_Value = 1.6f;
					rect1.Fill = System.Windows.Media.Brushes.Yellow;
				}
				else
				{
					if (micgainSV_value > 0f)
					{
						if (micgainSV_value == 0.5)
						{
							MicGainBarPosition_Value = 2f;
						}
						else
						{
							MicGainBarPosition_Value = (float)((double)micgainSV_value * 3.24);
						}

						rect1.Fill = InputGainRectBrush;
					}
				}
			}
		}

		public int PhantomRightSV_Value
		{
			get => (int)GetValue(PhantomRightSV_Property);
			set => SetValue(PhantomRightSV_Property, value);
		}
		public int PhantomSV_Value
		{
			get => (int)GetValue(PhantomSV_Property);
			set => SetValue(PhantomSV_Property, value);
		}

		public int PadSV_Value
		{
			get => (int)GetValue(PadSV_Property);
			set => SetValue(PadSV_Property, value);
		}

		public int PadRightSV_Value
		{
			get => (int)GetValue(PadRightSV_Property);
			set => SetValue(PadRightSV_Property, value);
		}

		public int PhaseRightSV_Value
		{
			get => (int)GetValue(PhaseRightSV_Property);
			set => SetValue(PhaseRightSV_Property, value);
		}

		public int PhaseSV_Value
		{
			get => (int)GetValue(PhaseSV_Property);
			set => SetValue(PhaseSV_Property, value);
		}

		public float ReturnTrimBarPosition_Value
		{
			get => (float)GetValue(ReturnTrimBarPosition_Property);
			set => SetValue(ReturnTrimBarPosition_Property, value);
		}

		public float ReturnTrimRightBarPosition_Value
		{
			get => (float)GetValue(ReturnTrimRightBarPosition_Property);
			set => SetValue(ReturnTrimRightBarPosition_Property, value);
		}

		public float ReturnTrimRightSV_Value
		{
			get => (float)GetValue(ReturnTrimRightSV_Property);
			set
			{
				SetValue(ReturnTrimRightSV_Property, value);
				lblReturnTrimRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (value >= 0f)
					ReturnTrimRightBarPosition_Value = 100f + value * 5f;
				if (value < 0f)
					ReturnTrimRightBarPosition_Value = 100f - Math.Abs(value) * 100f / 20f;
			}
		}

		public float ReturnTrimSV_Value
		{
			get => (float)GetValue(ReturnTrimSV_Property);
			set
			{
				SetValue(ReturnTrimSV_Property, value);
				lblReturnTrimLeft.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (value >= 0f)
					ReturnTrimBarPosition_Value = 100f + value * 5f;
				if (value < 0f)
					ReturnTrimBarPosition_Value = 100f - Math.Abs(value) * 100f / 20f;
			}
		}

		public int RightAB_Value
		{
			get => (int)GetValue(RightAB_Property);
			set
			{
				SetValue(RightAB_Property, value);
				if (value > 0)
				{
					RightABbutton.Style = (Style)FindResource("ButtonNoBorderB");
				}
				else
				{
					RightABbutton.Style = (Style)FindResource("ButtonNoBorderA");
				}
			}
		}
		public bool StereoChannelModeValue
		{
			get => (bool)GetValue(LeftRightControl.StereoChannelModeValue_Property);
			set
			{
				SetValue(LeftRightControl.StereoChannelModeValue_Property, value);
				stereoChannelModeValue = value;
				AdjustVisibility();
			}
		}

		public float TrimBarPosition_Value
		{
			get => (float)GetValue(TrimBarPosition_Property);
			set
			{
				SetValue(TrimBarPosition_Property, value);
				trimbarposition = value;
			}
		}

		public float TrimBarRightPosition_Value
		{
			get => (float)GetValue(TrimBarRightPosition_Property);
			set
			{
				SetValue(TrimBarRightPosition_Property, value);
				trimbarrightposition = value;
			}
		}
		public float TrimRightSV_Value
		{
			get => (float)GetValue(TrimRightSV_Property);
			set
			{
				SetValue(TrimRightSV_Property, value);
				trimRightSV_value = value;

				lblTrimRight.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (trimRightSV_value >= 0f)
					TrimBarRightPosition_Value = 100f + trimRightSV_value * 5f;
				if (trimRightSV_value < 0f)
					TrimBarRightPosition_Value = 100f - Math.Abs(value) * 100f / 20f;

				TrimBar2.Visibility = Visibility.Visible;
			}
		}

		public float TrimSV_Value
		{
			get => (float)GetValue(TrimSV_Property);
			set
			{
				SetValue(TrimSV_Property, value);
				trimSV_value = value;

				lblTrimLeft.Content = string.Format(BaseObject.CultureNumberFormat, "{0:#0.0 dB}", value);
				if (trimSV_value >= 0f)
					TrimBarPosition_Value = 100f + trimSV_value * 5f;
				if (trimSV_value < 0f)
					TrimBarPosition_Value = 100f - Math.Abs(value) * 100f / 20f;

				TrimBar.Visibility = Visibility.Visible;
			}
		}

		public void AdjustVisibility()
		{
			if (StereoChannelModeValue == false)
			{
				StackPanel2.Visibility = Visibility.Collapsed;
				grp1.Visibility = Visibility.Collapsed;
				grp2.Visibility = Visibility.Collapsed;
				view2.Visibility = Visibility.Collapsed;
				StackPanelGraphs.Margin = new System.Windows.Thickness(StackPanelGraphs.Margin.Left, 10, 0, 0);
			}
			else
			{
				StackPanel2.Visibility = Visibility.Visible;
				StackPanel1.Visibility = Visibility.Visible;
				grp1.Visibility = Visibility.Visible;
				grp2.Visibility = Visibility.Visible;
				view2.Visibility = Visibility.Visible;
				StackPanelGraphs.Margin = new System.Windows.Thickness(StackPanelGraphs.Margin.Left, 30, 0, 0);
			}
		}

		public void ArrangeButtonsToLeft()
		{
			int controlwidth = 240;

			StackPanel1.Margin = new System.Windows.Thickness(0, 0, 0, 0);

			StackPanelGraphs.Margin = new System.Windows.Thickness(controlwidth, 30, 0, 0);
			StackPanelGraphs2.Margin = new System.Windows.Thickness(controlwidth, 0, 0, 0);

			Canvas.SetTop(MainInputSocketNameL, -10);
			stckAllControlButtons.Margin = new System.Windows.Thickness(-455, 15, 0, 0);
			stckAllControlButtonsRight.Margin = new System.Windows.Thickness(-455, 15, 0, 0);
			StackPanelButtons.Margin = new System.Windows.Thickness(125, 10, 0, 0);
			StackPanelButtons2.Margin = new System.Windows.Thickness(125, 5, 0, 0);
			stckPhase2.Margin = new System.Windows.Thickness(-325, 0, 0, 0);

			TimeDelayPanelL.Margin = new System.Windows.Thickness(70, 0, 0, 0);
			btnModeTimeDelay.Margin = new System.Windows.Thickness(-70, 22, 0, 0);
			TimeDelayPanelR.Margin = new System.Windows.Thickness(70, 0, 0, 0);
			btnModeTimeDelayRight.Margin = new System.Windows.Thickness(-70, 22, 0, 0);
			stckHorizSmallButton.Margin = new System.Windows.Thickness(-135, 0, 0, 0);

			stckHorizSmallButtonRight.Margin = new System.Windows.Thickness(-135, 0, 0, 0);
		}

		public void ArrangeButtonsToRight()
		{
		}

		public void ConvertDelayValueBasedOnMode(float delayval)
		{
			double delay = delayval;
			string noofdigits;

			if (ModeVal == 0)
			{
				noofdigits = delay.ToString(BaseObject.CultureNumberFormat);
				this.DelayValueConverted_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				convlabel.Visibility = Visibility.Hidden;
			}
			else if (ModeVal == 1)
			{
				convlabel.Visibility = Visibility.Visible;
				delay = (delayval / 96000f);
				if (delay < 0.001)
				{
					delay = delay * 1000000;
					convlabel.Content = "µs";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConverted_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
				else if (delay >= 0.001)
				{
					delay = delay * 1000;
					convlabel.Content = "ms";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConverted_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
			}
			else if (ModeVal == 2)
			{
				convlabel.Visibility = Visibility.Visible;
				delay = 340 * delayval / 96000f;
				if (delay >= 1)
				{
					convlabel.Content = "m";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConverted_Value = String.Format("{0:0.##}", noofdigits);
				}
				else if (delay < 1)
				{
					delay = delay * 1000;
					convlabel.Content = "mm";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConverted_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
			}
			else if (ModeVal == 3)
			{
				convlabel.Visibility = Visibility.Visible;
				delay = 340 * delayval / 96000f;
				convlabel.Content = "ft";
				delay = (delay) * 3.2808;
				noofdigits = delay.ToString("N2", BaseObject.CultureNumberFormat);
				this.DelayValueConverted_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
			}
		}

		public void ConvertDelayValueBasedOnModeRight(float delayval)
		{
			double delay = 0;
			delay = delayval;
			string noofdigits;

			if (ModeVal == 0)
			{
				noofdigits = delay.ToString(BaseObject.CultureNumberFormat);
				this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				convlabel2.Visibility = Visibility.Hidden;
			}
			else if (ModeVal == 1)
			{
				convlabel2.Visibility = Visibility.Visible;
				delay = (delayval / 96000f);
				if (delay < 0.001)
				{
					delay = delay * 1000000;
					convlabel2.Content = "µs";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
				else if (delay >= 0.001)
				{
					delay = delay * 1000;
					convlabel2.Content = "ms";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
			}
			else if (ModeVal == 2)
			{
				convlabel2.Visibility = Visibility.Visible;
				delay = 340 * delayval / 96000f;
				if (delay >= 1)
				{
					convlabel2.Content = "m";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
				else if (delay < 1)
				{
					delay = delay * 1000;
					convlabel2.Content = "mm";
					noofdigits = delay.ToString("N1", BaseObject.CultureNumberFormat);
					this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
				}
			}
			else if (ModeVal == 3)
			{
				convlabel2.Visibility = Visibility.Visible;
				delay = 340 * delayval / 96000f;
				convlabel.Content = "ft";
				delay = (delay) * 3.2808;
				noofdigits = delay.ToString("N2", BaseObject.CultureNumberFormat);
				this.DelayValueConvertedRight_Value = String.Format(BaseObject.CultureNumberFormat, "{0:0.##}", noofdigits);
			}
		}

		private void OnClickWavesUnitLeft(object sender, System.Windows.RoutedEventArgs e)
		{
			Console.WriteLine("Launch Waves");
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Waves_Left);
		}

		private void OnClickWavesUnitRight(object sender, System.Windows.RoutedEventArgs e)
		{
			Console.WriteLine("Launch Waves");
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Waves_Right);
		}

		private void LeftABClick(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_ABLeft);
		}

		private void On48VClick(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Phantom);
		}

		private void OnClickInsert(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;

			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Insert);
		}

		private void OnClickInsertRight(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;

			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_InsertRight);
		}

		private void OnClickMode(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_TimeDelay);
		}

		private void OnClickModeRight(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGainRight_TimeDelay);
		}

		private void OnClickPhase(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Phase);
		}

		private void OnClickPhaseRight(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGainRight_Phase);
		}

		private void OnRight48VClick(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGainRight_Phantom);
		}

		private void OnClickTimeDelayMode(object sender, System.Windows.RoutedEventArgs e)
		{
			ModeVal++;
			if (ModeVal > 3)
				ModeVal = 0;

			byte[] data = new byte[2];
			data[0] = (byte)ModeVal;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGainLeft_TimeDelayUnits);
		}

		private void OnClickFxUnitLeft(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Fx_Left);
		}

		private void OnClickFxUnitRight(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Fx_Right);
		}

		private void OnPadClickRight(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGainRight_Pad);
		}

		private void OnPadClick(object sender, System.Windows.RoutedEventArgs e)
		{
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_Pad);
		}

		public ushort DirectOutSrcLeft_Value
		{
			get => (ushort)GetValue(DirectOutSrcLeft_Property);
			set
			{
				SetValue(DirectOutSrcLeft_Property, value);
				switch ((InputGainControlLarge.MixerSourceSelect)value)
				{
					case InputGainControlLarge.MixerSourceSelect.PreFader:
						DirectSrcButtonL.Content = STR_PreFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PostFader:
						DirectSrcButtonL.Content = STR_PostFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PreEQ:
						DirectSrcButtonL.Content = STR_PreEQSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.Send:
						DirectSrcButtonL.Content = STR_InsertSend;
						break;
					default:
						DirectSrcButtonL.Content = STR_Invalid;
						break;
				}
			}
		}

		public ushort DirectOutSrcRight_Value
		{
			get => (ushort)GetValue(DirectOutSrcRight_Property);
			set
			{
				SetValue(DirectOutSrcRight_Property, value);
				switch ((InputGainControlLarge.MixerSourceSelect)value)
				{
					case InputGainControlLarge.MixerSourceSelect.PreFader:
						DirectSrcButtonR.Content = STR_PreFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PostFader:
						DirectSrcButtonR.Content = STR_PostFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PreEQ:
						DirectSrcButtonR.Content = STR_PreEQSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.Send:
						DirectSrcButtonR.Content = STR_InsertSend;
						break;
					default:
						DirectSrcButtonR.Content = STR_Invalid;
						break;
				}
			}
		}
		public ushort SendSrcLeft_Value
		{
			get => (ushort)GetValue(SendSrcLeft_Property);
			set
			{
				SetValue(SendSrcLeft_Property, value);
				switch ((InputGainControlLarge.MixerSourceSelect)value)
				{
					case InputGainControlLarge.MixerSourceSelect.PreFader:
						SendSrcButtonL.Content = STR_PreFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PostFader:
						SendSrcButtonL.Content = STR_PostFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PreEQ:
						SendSrcButtonL.Content = STR_PreEQSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.Send:
						SendSrcButtonL.Content = STR_InsertSend;
						break;
					default:
						SendSrcButtonL.Content = STR_Invalid;
						break;
				}
			}
		}

		public Visibility DirectOutSrcLeftStatus_Value
		{
			get => (Visibility)GetValue(DirectOutSrcLeftStatus_Property);
			set => SetValue(DirectOutSrcLeftStatus_Property, value);
		}

		public Visibility DirectOutSrcRightStatus_Value
		{
			get => (Visibility)GetValue(DirectOutSrcRightStatus_Property);
			set => SetValue(DirectOutSrcRightStatus_Property, value);
		}

		public Visibility SendSrcLeftStatus_Value
		{
			get => (Visibility)GetValue(SendSrcLeftStatus_Property);
			set => SetValue(SendSrcLeftStatus_Property, value);
		}

		public Visibility SendSrcRightStatus_Value
		{
			get => (Visibility)GetValue(SendSrcRightStatus_Property);
			set => SetValue(SendSrcRightStatus_Property, value);
		}
		public ushort SendSrcRight_Value
		{
			get => (ushort)GetValue(SendSrcRight_Property);
			set
			{
				SetValue(SendSrcRight_Property, value);
				switch ((InputGainControlLarge.MixerSourceSelect)value)
				{
					case InputGainControlLarge.MixerSourceSelect.PreFader:
						SendSrcButtonR.Content = STR_PreFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PostFader:
						SendSrcButtonR.Content = STR_PostFaderSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.PreEQ:
						SendSrcButtonR.Content = STR_PreEQSend;
						break;
					case InputGainControlLarge.MixerSourceSelect.Send:
						SendSrcButtonR.Content = STR_InsertSend;
						break;
					default:
						SendSrcButtonR.Content = STR_Invalid;
						break;
				}
			}
		}

		private void OnClickSendSourceLeft(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_SendSrcSelect_Left);
		}

		private void OnClickSendSourceRight(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_SendSrcSelect_Right);
		}

		private void OnClickDirectSourceLeft(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_DirectSrcSelect_Left);
		}

		private void OnClickDirectSourceRight(object sender, System.Windows.RoutedEventArgs e)
		{
			e.Handled = true;
			byte[] data = new byte[2];
			data[0] = 1;
			m_SurfaceObj.HardwareEvent(data, BaseObject.HardwareEventIds.HardwareInputGain_DirectSrcSelect_Right);
		}

		private void LeftInputDelayPressed(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		private void RightInputDelayPressed(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}
	}
}
