using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RemoteMeters
{
    public static class ItemsControlExtensions
    {
        /// <summary>
        /// Scrolls the list so that item sits in the middle of the visible part. A list that
        /// scrolls by items (the ListBox default) is offset by item positions, else by pixels.
        /// </summary>
        public static void ScrollToCenterOfView(this ItemsControl itemsControl, object item)
        {
            ScrollViewer scrollViewer = FindScrollViewer(itemsControl);
            int index = itemsControl.Items.IndexOf(item);
            if ((scrollViewer == null) || (index < 0))
                return;

            if (scrollViewer.CanContentScroll)
            {
                scrollViewer.ScrollToVerticalOffset(index - (scrollViewer.ViewportHeight / 2) + 0.5);
                return;
            }

            FrameworkElement container = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (container == null)
                return;
            Point top = container.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + top.Y - ((scrollViewer.ViewportHeight - container.ActualHeight) / 2));
        }

        private static ScrollViewer FindScrollViewer(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                ScrollViewer found = (child as ScrollViewer) ?? FindScrollViewer(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
