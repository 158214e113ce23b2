// Stand-in for Microsoft.Surface.Presentation.Controls.SurfaceListBox (Surface SDK): a WPF ListBox
// whose item containers are SurfaceListBoxItems (the views look for that exact type).
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Surface.Presentation.Controls
{
    public class SurfaceListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new SurfaceListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is SurfaceListBoxItem;
        }
    }
}
