/*
 * Code-behind for a WPF user control whose constructor loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Etype_MainSurface
{
    public partial class DisplayTextControl : UserControl
    {
        public DisplayTextControl()
        {
            InitializeComponent();
        }
    }
}
