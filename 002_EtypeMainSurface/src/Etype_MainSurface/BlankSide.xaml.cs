/*
 * Code-behind for a WPF window whose only work is loading its XAML layout when it is constructed.
 */
using System.Windows;

#pragma warning restore 1591

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BlankSide.xaml
    /// </summary>
#pragma warning disable 612, 618
    public partial class BlankSide : Window
    {
        public BlankSide()
        {
            InitializeComponent();
        }
    }
#pragma warning restore 612, 618
}
