using System.Windows.Controls;


namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for Busy
    /// </summary>
    public partial class Busy : UserControl
    {
        
        /// <summary>
        /// InitializeComponent builds the spinner from Busy.xaml, including the named transforms.
        /// </summary>
        public Busy()
        {
            this.InitializeComponent();
        }
    }
}
