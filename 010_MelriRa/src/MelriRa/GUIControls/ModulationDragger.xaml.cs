using System.Windows.Controls;

namespace MelriRa.GUIControls
{
    public partial class ModulationDragger : UserControl
    {
        /// <summary>
        /// The modulation bar is defined entirely in XAML.
        /// </summary>
        public ModulationDragger()
        {
            this.InitializeComponent();
        }
    }
}
