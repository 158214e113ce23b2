using System.Windows.Controls;

namespace Etype_MainSurface
{
    /// <summary>
    /// A row of sixteen bus pan displays (Display_Box_1 to Display_Box_16).
    /// </summary>
    public partial class BusPanBar : UserControl
    {
        public BusPanBar()
        {
            InitializeComponent();
        }
    }
}
