/*
 * Window with no behaviour beyond loading its XAML-defined layout.
 */
using LorroFen;
using System.Windows;

namespace ConsoleLauncher
{
    public partial class BlankSide : Window
    {
        public BlankSide()
        {
            InitializeComponent();
        }
    }
}
