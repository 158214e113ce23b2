/*
 * Code-behind for a compact bus control that only loads its XAML-defined layout and has no
 * behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for BusControlSmallCompact.xaml
    /// </summary>
    public partial class BusControlSmallCompact : UserControl
    {
        public BusControlSmallCompact()
        {
            InitializeComponent();
        }
    }
}
