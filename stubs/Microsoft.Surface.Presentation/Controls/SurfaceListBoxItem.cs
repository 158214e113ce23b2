// Stand-in for Microsoft.Surface.Presentation.Controls.SurfaceListBoxItem (Surface SDK): a WPF ListBoxItem.
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceListBoxItem : ListBoxItem
    {
    }
}
