using System.Windows;
using System.Windows.Controls;

namespace Etype_MainSurface {
    /// <summary>
    /// Interaction logic for DisplayTextControl.xaml
    /// </summary>
    public partial class DisplayTextControl : UserControl {
        public DisplayTextControl() {
            // Loads the XAML; until then, DisplayTextA and DisplayTextB are null.
            InitializeComponent();
        }
    }
}
