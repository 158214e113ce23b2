/*
 * Code-behind for a user control whose content comes from its XAML, loaded by InitializeComponent
 * in the constructor.
 */
namespace MelriRa
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MonoPanUserControl.xaml
    /// </summary>
    public partial class MonoPanUserControl : UserControl
    {
        public MonoPanUserControl()
        {
            InitializeComponent();
        }
    }
}
