using System.Windows;
using MelriRa;

namespace Etype_MainSurface
{
    /// <summary>
    /// A horizontal strip of sixteen on-screen colour OLEDs (the layer, master fader and user
    /// button displays). getDisplay hands out a display by reference, so ColourOled96_96Obj.Factory
    /// can bind its object to it.
    /// </summary>
    public partial class HozOledDisplay16 : Window
    {
        private readonly ColourOled_96_96[] Displays;

        public HozOledDisplay16()
        {
            InitializeComponent();
            Displays = new[] { Oled1, Oled2, Oled3, Oled4, Oled5, Oled6, Oled7, Oled8,
                               Oled9, Oled10, Oled11, Oled12, Oled13, Oled14, Oled15, Oled16 };
        }

        public ref ColourOled_96_96 getDisplay(int index)
        {
            return ref Displays[index];
        }
    }
}
