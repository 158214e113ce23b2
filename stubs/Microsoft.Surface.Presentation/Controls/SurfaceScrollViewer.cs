// Stand-in for Microsoft.Surface.Presentation.Controls.SurfaceScrollViewer (Surface SDK): a WPF ScrollViewer.
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceScrollViewer : ScrollViewer
    {
    }
}
