using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Surface.Presentation.Controls;

namespace ListDragDrop
{
    /// <summary>
    /// The list and geometry work behind ListDragDrop: when a press becomes a drag, how the target
    /// list is laid out, which half of an item the finger is over, and moving the dragged items
    /// out of the source list and into the target list.
    /// </summary>
    public static class Utilities
    {
        public static bool IsMovementBigEnough(Point initialMousePosition, Point currentPosition)
        {
            return (Math.Abs(currentPosition.X - initialMousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                 Math.Abs(currentPosition.Y - initialMousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }

        /// <summary>
        /// True when the items stand one below the other, which is also taken when the panel
        /// holding the container can't be found.
        /// </summary>
        public static bool HasVerticalOrientation(FrameworkElement itemContainer)
        {
            if (itemContainer == null)
                return true;

            StackPanel stackPanel = VisualTreeHelper.GetParent(itemContainer) as StackPanel;
            if (stackPanel != null)
                return stackPanel.Orientation == Orientation.Vertical;

            WrapPanel wrapPanel = VisualTreeHelper.GetParent(itemContainer) as WrapPanel;
            if (wrapPanel != null)
                return wrapPanel.Orientation == Orientation.Vertical;

            return true;
        }

        public static bool IsInFirstHalf(FrameworkElement container, Point clickedPoint, bool hasVerticalOrientation)
        {
            if (hasVerticalOrientation)
                return clickedPoint.Y < container.ActualHeight / 2;

            return clickedPoint.X < container.ActualWidth / 2;
        }

        /// <summary>
        /// Removes the dragged items (a List&lt;object&gt;) from the list box's ItemsSource, or from
        /// its Items when it has none. Returns the index the first of them had, or -1 when none of
        /// them was in the list.
        /// </summary>
        public static int RemoveItemsFromSurfaceListBox(SurfaceListBox itemsControl, object itemsToRemove)
        {
            int firstIndex = -1;
            IList list = (itemsControl.ItemsSource as IList) ?? itemsControl.Items;

            foreach (object item in (IEnumerable<object>)itemsToRemove)
            {
                int index = list.IndexOf(item);
                if (index >= 0)
                {
                    if (firstIndex < 0 || index < firstIndex)
                        firstIndex = index;
                    list.RemoveAt(index);
                }
            }

            return firstIndex;
        }

        /// <summary>
        /// Inserts the dragged items (a List&lt;object&gt;), in their order, at insertionIndex of the
        /// list box's ItemsSource, or of its Items when it has none. A negative index (a refused drop)
        /// inserts nothing; an index past the end appends. Each inserted IDragDropListItem is marked
        /// changed, so the list it moved in is sent again.
        /// </summary>
        public static void InsertItemsInSurfaceListBox(SurfaceListBox itemsControl, object itemsToInsert, int insertionIndex)
        {
            IList list = (itemsControl.ItemsSource as IList) ?? itemsControl.Items;

            if (insertionIndex < 0)
                return;
            if (insertionIndex > list.Count)
                insertionIndex = list.Count;

            foreach (object item in (IEnumerable<object>)itemsToInsert)
            {
                list.Insert(insertionIndex++, item);
                if (item is IDragDropListItem)
                    ((IDragDropListItem)item).IsChanged = true;
            }
        }
    }
}
