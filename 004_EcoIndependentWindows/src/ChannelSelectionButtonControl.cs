/*
 * Channel button that signals selection only through opacity: setting IsSelected clears the brdr
 * border brush and dims an unselected button to 0.4.
 */
using System.Windows;
using System.Windows.Media;
namespace EcoIndependentWindows
{
    class ChannelSelectionButtonControl : ChannelControl
    {
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                brdr.BorderBrush = Brushes.Transparent;
                this.Opacity = base.IsSelected ? 1 : 0.4;
            }
        }
    }
}
