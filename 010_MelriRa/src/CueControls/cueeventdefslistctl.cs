/*
 * Hosts a list panel whose preview mouse-down handler reuses CueEventDetailsCtl's parent-walking
 * helper, so pressing a toggle button also selects the Surface list box row that contains it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CueControls
{
    /// <summary>
    /// Interaction logic for cueeventdef panel
    /// </summary>
    public partial class CueEventDefsListCtl : UserControl
    {
        ///
        ///   CueEventDefsListCtl Constructor
        ///
        public CueEventDefsListCtl()
        {
            InitializeComponent();
        }

        void OnPreviewMouseDown(object sender, RoutedEventArgs args)
        {
            if (sender != null)
            {
                var me = CueEventDetailsCtl.GetParentSurfaceListBoxItem((System.Windows.Controls.Primitives.ToggleButton)sender);
                if (me != null)
                {
                    me.IsSelected = true;
                    // The event is left unhandled so the toggle button still receives the press.
                    args.Handled = false;
                }
            }
        }
    }
}
