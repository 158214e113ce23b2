using System.Windows.Controls;

namespace MelriRa.GUIControls
{
    public partial class ReverbDragger : UserControl
    {
        /// <summary>
        /// The reverb bar is defined entirely in XAML.
        /// </summary>
        public ReverbDragger()
        {
            this.InitializeComponent();
        }
    }
}
