/*
 * Holds one AES port button's state for binding: its port number, whether it shows a clock source
 * or a sample rate, and the current value of each, from which it derives label text and colour.
 * Setting either value raises change notices for that value, MyText and MyColour, so the bound
 * text and colour refresh together.
 */
using SharedUserControls;
using System.Windows.Media;

namespace Etype_CentreSurface
{
    public class MyAESButtons: ViewModelBase
    {
        private Aes3ConfigDataModel.AESClockSource _ClockSource;
        private Aes3ConfigDataModel.AESSampleRate _SampleRate;

        /// <summary>
        /// Looked up by the enum's underlying integer value; e.g. a value of 1 selects "48 kHz" and
        /// SlateBlue, so the enum order must line up with these three-entry arrays.
        /// </summary>
        private readonly string[] _SampleRateStrings = { "44.1 kHz", "48 kHz", "96 kHz" };
        private readonly Color[] _SampleRateColours = { Colors.SkyBlue, Colors.SlateBlue, Colors.RoyalBlue };
        private readonly string[] _ClockSourceStrings = { "internal", "input port", "external" };
        private readonly Color[] _ClockSourceColours = { Colors.Violet, Colors.Purple, Colors.BlueViolet };

        public int PortNo { get; set; }

        public enum ButtonType
        {
            CLOCK_SOURCE,
            SAMPLE_RATE
        }

        public ButtonType MyType { get; set; }
        
        public Aes3ConfigDataModel.AESClockSource ClockSource
        {
            get { return _ClockSource; }
            set
            {
                _ClockSource = value;
                OnPropertyChanged("ClockSource");
                OnPropertyChanged("MyText");
                OnPropertyChanged("MyColour");
            }

        }

        public Aes3ConfigDataModel.AESSampleRate SampleRate
        {
            get { return _SampleRate; }
            set
            {
                _SampleRate = value;
                OnPropertyChanged("SampleRate");
                OnPropertyChanged("MyText");
                OnPropertyChanged("MyColour");
            }

        }


        /// <summary>
        /// MyType picks which value is shown; the sample-rate text puts a line break after the port
        /// number, e.g. "AES Port 2\n 96 kHz" for a rate whose underlying value is 2.
        /// </summary>
        public string MyText
        {
            get
            {
                if (MyType == ButtonType.SAMPLE_RATE)
                {
                    return string.Format("AES Port {0}\n {1}",PortNo, _SampleRateStrings[(int)_SampleRate]);
                }
                else
                {
                    return string.Format("AES Port {0} {1}",PortNo,  _ClockSourceStrings[(int)_ClockSource]);
                        
                }
            }
        }


        private bool _isEnabled;
        public bool isEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("isEnabled");
            }
        }

        /// <summary>
        /// A new brush is built on every read, using the same index rule as MyText.
        /// </summary>
        public Brush MyColour
        {

            get
            {
                if (MyType == ButtonType.SAMPLE_RATE)
                {
                    return new SolidColorBrush(_SampleRateColours[(int)_SampleRate]);
                }
                else
                {
                    return new SolidColorBrush(_ClockSourceColours[(int)_ClockSource]);

                }
            }
        }

    }
}
