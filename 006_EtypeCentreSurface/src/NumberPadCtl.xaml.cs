/*
 * Code-behind for a number pad user control that only loads its XAML.
 */
using System.Windows.Controls;

namespace Etype_CentreSurface
{
    public partial class NumberPadCtl : UserControl
    {
        public NumberPadCtl()
        {
            InitializeComponent();
        }
    }
}
