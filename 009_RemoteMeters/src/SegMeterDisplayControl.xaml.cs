using System.Windows.Controls;

namespace RemoteMeters
{
    /// <summary>
    /// One meter: a green to red bar under a black mask. The mask covers the part of the bar above
    /// the level, so level 0 shows nothing and 255 the whole bar.
    /// </summary>
    public partial class SegMeterDisplayControl : UserControl
    {
        private const double BarHeight = 120;
        private byte meterControlValue;

        public SegMeterDisplayControl()
        {
            InitializeComponent();
        }

        public byte MeterControlValue
        {
            get
            {
                return meterControlValue;
            }
            set
            {
                meterControlValue = value;
                maskrect.Height = BarHeight * (255 - value) / 255;
            }
        }

        public void DisplayOff()
        {
            MeterControlValue = 0;
        }
    }
}
