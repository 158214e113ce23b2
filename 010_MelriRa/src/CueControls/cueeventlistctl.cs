using System.Windows;
using System.Windows.Controls;


namespace CueControls
{
    /// <summary>
    /// Interaction logic for CueEventListCtl.xaml
    /// </summary>
    public partial class CueEventListCtl : UserControl
    {
        ///
        ///   CueEventListCtl Constructor
        ///
        public CueEventListCtl()
        {
            // Only loads the XAML. No toggle or selection handling is wired here.
            InitializeComponent();
        }
    }
}
