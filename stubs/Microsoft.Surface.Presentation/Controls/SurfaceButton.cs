// Stand-in for Microsoft.Surface.Presentation.Controls.SurfaceButton (Surface SDK): a WPF Button.
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceButton : Button
    {
    }
}
