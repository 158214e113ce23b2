/*
 * Code-behind for a WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for ATest.xaml
    /// </summary>
    public partial class ATest : UserControl
    {
        public ATest()
        {
            InitializeComponent();
        }
    }
}
