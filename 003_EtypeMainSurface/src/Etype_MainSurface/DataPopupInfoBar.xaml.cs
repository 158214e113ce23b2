/*
 * Collects the sixteen display boxes from the XAML into one array so the popup bar can lower,
 * disable or enable them all with a single call.
 */
using System.Windows;
using System.Windows.Input;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for DataPopupInfoBar.xaml
    /// </summary>
    public partial class DataPopupInfoBar : Window
    {
        /// <summary>
        /// Slot i holds Display_Box_{i+1}. The slots are filled in the constructor, after
        /// InitializeComponent has created the controls.
        /// </summary>
        public PopupControl[] DisplayArray = new PopupControl[16];

        public DataPopupInfoBar()
        {
            InitializeComponent();

            DisplayArray[0] = Display_Box_1;
            DisplayArray[1] = Display_Box_2;
            DisplayArray[2] = Display_Box_3;
            DisplayArray[3] = Display_Box_4;
            DisplayArray[4] = Display_Box_5;
            DisplayArray[5] = Display_Box_6;
            DisplayArray[6] = Display_Box_7;
            DisplayArray[7] = Display_Box_8;
            DisplayArray[8] = Display_Box_9;
            DisplayArray[9] = Display_Box_10;
            DisplayArray[10] = Display_Box_11;
            DisplayArray[11] = Display_Box_12;
            DisplayArray[12] = Display_Box_13;
            DisplayArray[13] = Display_Box_14;
            DisplayArray[14] = Display_Box_15;
            DisplayArray[15] = Display_Box_16;

            // Each box starts lowered.
            for (ushort i = 0; i < DisplayArray.Length; i++) DisplayArray[i].DisplayDown();
        }

        /// <summary>
        /// Applies DisplayDownFast to all sixteen boxes in index order.
        /// </summary>
        public void displayDownFast()
        {
            for (ushort i = 0; i < DisplayArray.Length; i++) DisplayArray[i].DisplayDownFast();
        }

        public void Disable()
        {
            for (ushort i = 0; i < DisplayArray.Length; i++) DisplayArray[i].Disable();
        }

        public void Enable()
        {
            for (ushort i = 0; i < DisplayArray.Length; i++) DisplayArray[i].Enable();
        }

        // Pop up windows should never get keypresses.
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the key event handled stops it from being routed any further.
            e.Handled = true;
        }
    }
}
