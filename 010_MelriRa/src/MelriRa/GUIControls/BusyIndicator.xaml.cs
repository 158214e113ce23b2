/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content; it adds no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using SharedResources;
using System.Windows.Threading;

namespace MelriRa.GUIControls
{
    public partial class BusyIndicator : UserControl
    {


        #region Constructor
        public BusyIndicator()
        {
            this.InitializeComponent();
        }
        #endregion
    }
}
