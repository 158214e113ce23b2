using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Etype_MainSurface
{
    /// <summary>
    /// The pan display of one bus in the multi-bus info bar: the pan pointer (LeftRightValue,
    /// -90 left to +90 right), the bus send level (Fader_Value in dB, -90 to +10) and whether the
    /// send is on (BusOn_Value 1). BlankingBox covers a bus that has no pan, MeterBlank covers the
    /// level when meters are off.
    /// </summary>
    public partial class BusPanControl : UserControl
    {
        private const float MinDb = -90f;
        private const float MaxDb = 10f;

        private float leftRight;
        private float fader = MinDb;
        private byte busOn;

        public BusPanControl()
        {
            InitializeComponent();
            SizeChanged += (s, e) => UpdateDisplay();
        }

        public float LeftRightValue
        {
            get { return leftRight; }
            set { leftRight = value; UpdateDisplay(); }
        }

        public float Fader_Value
        {
            get { return fader; }
            set { fader = value; UpdateDisplay(); }
        }

        public byte BusOn_Value
        {
            get { return busOn; }
            set { busOn = value; UpdateDisplay(); }
        }

        private void UpdateDisplay()
        {
            double width = ActualWidth > 0 ? ActualWidth : Width;
            double pan = (leftRight + 90.0) / 180.0;
            if (pan < 0) pan = 0;
            if (pan > 1) pan = 1;
            Canvas.SetLeft(PanPointer, pan * (width - PanPointer.Width));

            double level = (fader - MinDb) / (MaxDb - MinDb);
            if (level < 0) level = 0;
            if (level > 1) level = 1;
            FaderBar.Width = level * width;
            FaderBar.Fill = busOn == 1 ? Brushes.DodgerBlue : Brushes.DimGray;
        }
    }
}
