using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// The info bar above the layer faders (VCA or bus): one box per fader, DisplayArray[0] to
    /// DisplayArray[15].
    /// </summary>
    public partial class InformationBar : Window
    {
        public InformBoxDisplay_Control[] DisplayArray = new InformBoxDisplay_Control[16];

        public InformationBar()
        {
            InitializeComponent();
            DisplayArray[0] = InfoRow.Display_Box_1;
            DisplayArray[1] = InfoRow.Display_Box_2;
            DisplayArray[2] = InfoRow.Display_Box_3;
            DisplayArray[3] = InfoRow.Display_Box_4;
            DisplayArray[4] = InfoRow.Display_Box_5;
            DisplayArray[5] = InfoRow.Display_Box_6;
            DisplayArray[6] = InfoRow.Display_Box_7;
            DisplayArray[7] = InfoRow.Display_Box_8;
            DisplayArray[8] = InfoRow.Display_Box_9;
            DisplayArray[9] = InfoRow.Display_Box_10;
            DisplayArray[10] = InfoRow.Display_Box_11;
            DisplayArray[11] = InfoRow.Display_Box_12;
            DisplayArray[12] = InfoRow.Display_Box_13;
            DisplayArray[13] = InfoRow.Display_Box_14;
            DisplayArray[14] = InfoRow.Display_Box_15;
            DisplayArray[15] = InfoRow.Display_Box_16;
        }

        /// <summary>
        /// As MultiBusInfoBar.UpDateBusOpacity: with no box selected (Selected_Value 0xFF) all
        /// boxes are at full opacity, otherwise the unselected ones drop to 0.5.
        /// </summary>
        public void UpDateOpacity()
        {
            bool setFull = true;
            for (int i = 0; i < DisplayArray.Length; i++)
            {
                if (DisplayArray[i].Selected_Value != 0xFF)
                {
                    setFull = false;
                    break;
                }
            }
            for (int i = 0; i < DisplayArray.Length; i++)
            {
                DisplayArray[i].Opacity = (setFull || DisplayArray[i].Selected_Value != 0xFF) ? 1.0 : 0.5;
            }
        }
    }
}
