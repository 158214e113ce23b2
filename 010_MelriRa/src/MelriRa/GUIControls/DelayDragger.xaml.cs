/*
 * Code-behind for a user control that only loads its XAML-defined layout in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace MelriRa.GUIControls
{
    public partial class DelayDragger : UserControl
    {
        public DelayDragger()
        {
            this.InitializeComponent();
        }
    }
}
