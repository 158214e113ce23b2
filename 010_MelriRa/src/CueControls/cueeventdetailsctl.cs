/*
 * Selects the Surface list box row that contains a pressed toggle button: the preview mouse-down
 * handler walks up the visual tree through the shared static helper and marks the item it finds as
 * selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LorroFen;
using Microsoft.Surface.Presentation.Controls;



namespace CueControls
{
    /// <summary>
    /// Interaction logic for CueEventDetailsCtl.xaml
    /// </summary>
    public partial class CueEventDetailsCtl : UserControl
    {
        ///
        /// EventDetailsCtl Constructor
        ///
        public CueEventDetailsCtl()
        {
            InitializeComponent();
        }

        void OnPreviewMouseDown(object sender, RoutedEventArgs args)
        {
            if (sender != null)
            {
                var me = GetParentSurfaceListBoxItem((System.Windows.Controls.Primitives.ToggleButton)sender);
                if (me != null)
                {
                    me.IsSelected = true;
                    args.Handled = false;
                }
            }
        }

        /// <summary>
        /// Recurses one visual parent at a time and returns the nearest SurfaceListBoxItem
        /// ancestor, or null once the tree root is reached; the child passed in is never tested
        /// itself.
        /// </summary>
        public static SurfaceListBoxItem GetParentSurfaceListBoxItem(DependencyObject child)
        {
            var parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null) return null;

            var parent = parentObject as SurfaceListBoxItem;
            if (parent != null) return parent;

            return GetParentSurfaceListBoxItem(parentObject);
        }
    }
}
