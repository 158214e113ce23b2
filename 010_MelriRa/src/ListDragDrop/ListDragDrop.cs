/*
 * Lets SurfaceListBox controls reorder and exchange items by drag and drop, switched on per list
 * through the IsDragSource and IsDropTarget attached properties. Their change callbacks subscribe
 * preview mouse and drag events to one lazily created shared instance, so every list shares its
 * drag state fields. A press records the pressed item or the selected items as a List<object>. A
 * large enough move hands that list to DragDrop.DoDragDrop while window-level handlers draw a
 * dragged adorner. Target handlers compute an insertion index and an insertion mark; the drop
 * removes the items from the source, inserts them or raises CustomInsertEvent, then renumbers the
 * target items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Surface.Presentation.Controls;

using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;



namespace ListDragDrop
{
    public class ListDragDrop
    {
        /// <summary>
        /// Format key for e.Data.GetData; it matches the List&lt;object&gt; that the move handler
        /// passes to DoDragDrop, so data in any other format reads as null and is ignored by the
        /// adorner and drop code.
        /// </summary>
        private Type listType = typeof(List<Object>);
        /// <summary>
        /// Created on first read of Instance; every handler attached by the property callbacks is
        /// bound to it, so the fields below hold the state of the current drag across all lists.
        /// </summary>
        private static ListDragDrop instance;
        /// <summary>
        /// Pointer position at the press, in topWindow coordinates; the start point for the
        /// movement threshold and for placing the dragged adorner.
        /// </summary>
        private Point initialMousePosition;
        /// <summary>
        /// Press point minus the pressed container's top-left corner in window coordinates, set
        /// when the drag starts.
        /// </summary>
        private Vector initialMouseOffset;
        /// <summary>
        /// List&lt;object&gt; of the pressed or selected items; it is set together with
        /// sourceItemContainer and cleared on release, on a press outside any item and when the
        /// drag ends.
        /// </summary>
        private object draggedData;
        private DraggedAdorner draggedAdorner;
        private InsertionAdorner insertionAdorner;
        /// <summary>
        /// Window holding the source list; all positions used by the dragged adorner are measured
        /// against it.
        /// </summary>
        private Window topWindow;
        private SurfaceListBox sourceSurfaceListBox;
        private FrameworkElement sourceItemContainer;
        /// <summary>
        /// Set on each drag enter over a target list and used by DecideDropTarget, the adorners and
        /// the drop.
        /// </summary>
        private SurfaceListBox targetSurfaceListBox;
        /// <summary>
        /// Item container under the pointer, or the last container when hovering past the end, or
        /// null for an empty or rejecting list.
        /// </summary>
        private FrameworkElement targetItemContainer;
        private bool hasVerticalOrientation;
        /// <summary>
        /// Index at which dropped items go: 0 for an empty list, Count when past the end, -1 when
        /// the data type is rejected.
        /// </summary>
        private int insertionIndex;
        private bool isInFirstHalf;
        /// <summary>
        /// Time of the last processed drop, read by the 200 ms gate in DropTarget_PreviewDrop.
        /// </summary>
        private DateTime timeLastDrop = DateTime.Now;
        public event EventHandler<ActiveDropContainerEventArgs> ActiveDropContainer; // Raised when a target listbox becomes active or inactive as a drop container
        public event EventHandler<CustomInsertEventArgs> CustomInsertEvent; // If we have a custom viewmodel which sth should get inserted in another custom viewmodel like we want to insert a video to display in a picture, this event will be called instead of a normal insert. That is true for every unmatch we can catch here.
        /// <summary>
        /// Attached property whose change callback hooks or unhooks the press, move and release
        /// handlers; it has effect only on a SurfaceListBox.
        /// </summary>
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(ListDragDrop), new UIPropertyMetadata(false, IsDragSourceChanged));
        /// <summary>
        /// Attached property whose change callback sets AllowDrop and hooks or unhooks the four
        /// preview drag handlers on a SurfaceListBox.
        /// </summary>
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(ListDragDrop), new UIPropertyMetadata(false, IsDropTargetChanged));
        /// <summary>
        /// Template read from the source list to render the dragged adorner; defaults to null.
        /// </summary>
        public static readonly DependencyProperty DragDropTemplateProperty = DependencyProperty.RegisterAttached("DragDropTemplate", typeof(DataTemplate), typeof(ListDragDrop), new UIPropertyMetadata(null));

        public static ListDragDrop Instance
        { 
            get
            {
                if (instance == null)
                    instance = new ListDragDrop();

                return instance;
            }
        }

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool)obj.GetValue(ListDragDrop.IsDragSourceProperty);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(ListDragDrop.IsDragSourceProperty, value);
        }

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool)obj.GetValue(ListDragDrop.IsDropTargetProperty);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(ListDragDrop.IsDropTargetProperty, value);
        }

        public static DataTemplate GetDragDropTemplate(DependencyObject obj)
        {
            return (DataTemplate)obj.GetValue(ListDragDrop.DragDropTemplateProperty);
        }

        public static void SetDragDropTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(ListDragDrop.DragDropTemplateProperty, value);
        }

        private static void IsDragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SurfaceListBox dragSource = obj as SurfaceListBox;
            if (dragSource != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    dragSource.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(Instance.DragSource_PreviewMouseLeftButtonDown);
                    dragSource.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(Instance.DragSource_PreviewMouseLeftButtonUp);
                    dragSource.PreviewMouseMove += new MouseEventHandler(Instance.DragSource_PreviewMouseMove);
                }
                else
                {
                    // These removals work because the handlers belong to the same shared Instance,
                    // and delegates compare equal when target and method match.
                    dragSource.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(Instance.DragSource_PreviewMouseLeftButtonDown);
                    dragSource.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(Instance.DragSource_PreviewMouseLeftButtonUp);
                    dragSource.PreviewMouseMove -= new MouseEventHandler(Instance.DragSource_PreviewMouseMove);

                }
            }
        }

        private static void IsDropTargetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            SurfaceListBox dropTarget = obj as SurfaceListBox;
            if (dropTarget != null)
            {
                if (Object.Equals(e.NewValue, true))
                {
                    // Without AllowDrop set to true WPF raises no drag events on the list.
                    dropTarget.AllowDrop = true;
                    dropTarget.PreviewDrop += new DragEventHandler(Instance.DropTarget_PreviewDrop);
                    dropTarget.PreviewDragEnter += new DragEventHandler(Instance.DropTarget_PreviewDragEnter);
                    dropTarget.PreviewDragOver += new DragEventHandler(Instance.DropTarget_PreviewDragOver);
                    dropTarget.PreviewDragLeave += new DragEventHandler(Instance.DropTarget_PreviewDragLeave);
                }
                else
                {
                    dropTarget.AllowDrop = false;
                    dropTarget.PreviewDrop -= new DragEventHandler(Instance.DropTarget_PreviewDrop);
                    dropTarget.PreviewDragEnter -= new DragEventHandler(Instance.DropTarget_PreviewDragEnter);
                    dropTarget.PreviewDragOver -= new DragEventHandler(Instance.DropTarget_PreviewDragOver);
                    dropTarget.PreviewDragLeave -= new DragEventHandler(Instance.DropTarget_PreviewDragLeave);
                }   
            }
        }

        #region Handling of drag sources (SurfaceItems in SurfaceView(or ElementCollection))

        /// <summary>
        /// Only records a possible drag start; the move handler decides whether a drag really
        /// begins.
        /// </summary>
        private void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Remember the current point and drag offset
            sourceSurfaceListBox = (SurfaceListBox)sender;
            Visual originalSource = e.OriginalSource as Visual;
            topWindow = Window.GetWindow(sourceSurfaceListBox);
            initialMousePosition = e.GetPosition(topWindow);
            // Null when the press is not inside an item container. In that case draggedData is
            // cleared.
            sourceItemContainer = sourceSurfaceListBox.ContainerFromElement((DependencyObject)originalSource) as FrameworkElement;
            draggedData = null;
            
            if (sourceItemContainer != null)
            {
                List<object> draggedObjects = new List<object>();
                // With more than one selected item the whole selection is dragged, even if the
                // pressed item is not part of it; otherwise just the pressed item's DataContext.
                if (sourceSurfaceListBox.SelectedItems.Count > 1)
                { 
                    foreach (object item in sourceSurfaceListBox.SelectedItems)
                        draggedObjects.Add(item);
                }
                else
                    draggedObjects.Add(sourceItemContainer.DataContext);

                draggedData = draggedObjects;
            }
        }

        /// <summary>
        /// Starts the real drag only while the button is still down and the pointer has moved far
        /// enough from the press point.
        /// </summary>
        private void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (draggedData != null && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Utilities.IsMovementBigEnough(initialMousePosition, e.GetPosition(topWindow)))
                {
                    // E.g. a press at (120,80) with the container's top-left at (100,60) gives an
                    // offset of (20,20).
                    initialMouseOffset = initialMousePosition - sourceItemContainer.TranslatePoint(new Point(), topWindow);
                    
                    object data = draggedData; // need a local copy of this, since draggdata gets reset after drag ende
                    
                    // Set things up so the user can't mess anything up while dragging
                    bool originalAllowDrop = topWindow.AllowDrop;
                    // For the length of the drag the window itself accepts drag events, so the
                    // dragged adorner follows the pointer everywhere and shows no-drop outside the
                    // target lists.
                    topWindow.AllowDrop = true;
                    topWindow.DragEnter += new DragEventHandler(TopWindow_DragEnter);
                    topWindow.DragOver += new DragEventHandler(TopWindow_DragOver);
                    topWindow.DragLeave += new DragEventHandler(TopWindow_DragLeave);

                    // Do the drag/drop operation
                    DragDropEffects allowedEffects = DragDropEffects.Move;
                    // DoDragDrop blocks in a modal loop until drop or cancel, and the target's
                    // drop handler runs inside it, so the cleanup below happens only after the
                    // whole operation.
                    DragDropEffects finalEffect = DragDrop.DoDragDrop(sender as DependencyObject, data, allowedEffects);

                    // Clean up
                    RemoveDraggedAdorner();
                    topWindow.AllowDrop = originalAllowDrop;
                    topWindow.DragEnter -= new DragEventHandler(TopWindow_DragEnter);
                    topWindow.DragOver -= new DragEventHandler(TopWindow_DragOver);
                    topWindow.DragLeave -= new DragEventHandler(TopWindow_DragLeave);
                    draggedData = null;
                }
            }
        }

        /// <summary>
        /// A release before the movement threshold clears the pending data, so a plain click never
        /// starts a drag.
        /// </summary>
        private void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            draggedData = null;
        }

        #endregion

        #region Handling of drop targets (create insertionAdorners, determine insertionIndization,
        //  calling methods for removing and adding (draggedObjects))
        private void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // The target list is stored here and reused by DecideDropTarget and the drop handler;
            // entering another list replaces it.
            targetSurfaceListBox = (SurfaceListBox)sender;
            IList test = targetSurfaceListBox.SelectedItems;
            object data = e.Data.GetData(listType);
            // DecideDropTarget must run first because CreateInsertionAdorner reads
            // targetItemContainer, hasVerticalOrientation and isInFirstHalf.
            DecideDropTarget(e);
            if (data != null)
                CreateInsertionAdorner();

            // Raised on every enter, even when the data is in another format.
            RaiseActiActiveDropContainerEvent(targetSurfaceListBox, true);
            e.Handled = true;
        }

        private void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            object data = e.Data.GetData(listType);
            DecideDropTarget(e);

            if (data != null)
            {
                // Over a target list the window's DragOver does not run, so the dragged adorner is
                // moved here instead.
                ShowDraggedAdorner(e.GetPosition(topWindow));
                // Only the half flag changes; the insertion mark stays attached to the container
                // it was created for on enter.
                UpdateInsertionAdornerPosition();
            }

            // Handling the preview event also marks the bubbling DragOver as handled, so the
            // window handler does not force the no-drop effect while over a target list.
            e.Handled = true;
        }

        private void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            object data = e.Data.GetData(listType);
            if (data != null)
            {
                RemoveInsertionAdorner();
            }

            // Outside the list the window's DragOver keeps moving the dragged adorner, so only the
            // insertion mark is removed here.
            RaiseActiActiveDropContainerEvent(targetSurfaceListBox, false);
            e.Handled = true;
        }

        private void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            // Any exception in the steps below is logged rather than thrown, and the finally block
            // resets the active state and both adorners whatever happened.
            try
            {
            // Get the dragDrop object List<DnDProperty>
                object data = e.Data.GetData(listType);
                int sourceIndex = -1;
                int draggedObjecsCount = 0;

                // A drop is only processed if at least 200 ms have passed since the last processed drop.
                if (data != null)
                {
                    // A drop arriving within 200 ms of the previous one is skipped entirely,
                    // though the finally block still cleans up.
                    if ((DateTime.Now - timeLastDrop).TotalMilliseconds > 200)
                    {
                        timeLastDrop = DateTime.Now; // refresh the timelapse for next call
                        draggedObjecsCount = ((List<object>)data).Count;
                        // Recomputed so insertionIndex reflects the drop point; if the type check
                        // fails it clears e.Effects, which makes the Move test below skip the
                        // removal.
                        DecideDropTarget(e);

                        if ((e.Effects & DragDropEffects.Move) != 0)
                        {
                            // The returned value is used as the source index; a negative value
                            // skips the same-list correction below.
                            sourceIndex = Utilities.RemoveItemsFromSurfaceListBox(sourceSurfaceListBox, data);
                        }
                        
                        //if obejct comes from the same sourd
                        if (sourceIndex >= 0 && sourceSurfaceListBox == targetSurfaceListBox && sourceIndex < insertionIndex)
                        {
                            // Removing items that sat before the insertion point shifts it left by
                            // their count. E.g. with A,B,C,D, dropping A on the second half of C
                            // gives insertionIndex 3; with source index 0 and one dragged item it
                            // becomes 2, so A lands between C and D in B,C,D.
                            insertionIndex -= draggedObjecsCount;
                        }

                        // Distinguish between the custom insert and the normal one
                        if (((List<object>)data)[0] is ICustomInsert)
                            RaiseCustomInsertEvent(targetSurfaceListBox, insertionIndex, ((List<object>)data)[0].GetType(), ((List<object>)data));
                        else
                            Utilities.InsertItemsInSurfaceListBox(targetSurfaceListBox, data, insertionIndex);
                  
                        // when data gets added it needs to assigned a new sequence number
                        if (((targetSurfaceListBox.Items.Count) > 1) && (targetSurfaceListBox.Items[0] is IDragDropListItem))
                        {
                            // E.g. after a drop that leaves three items, they get OriginalSeqNum
                            // 0, 1 and 2 in their new order.
                            for (int i = 0; i < targetSurfaceListBox.Items.Count; i++)
                                ((IDragDropListItem)targetSurfaceListBox.Items[i]).OriginalSeqNum = i;
                        }
                    } // timelapse checkup
                } // data != null
            }
            catch(Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
            finally 
            {
                // Runs on every drop, including skipped or failed ones, so subscribers always see
                // the target become inactive.
                RaiseActiActiveDropContainerEvent(targetSurfaceListBox, false);
                RemoveDraggedAdorner();
                RemoveInsertionAdorner();
                e.Handled = true;
            }
        }
        #endregion

        private void DecideDropTarget(DragEventArgs e) // Targetlist determining insertion index,position and orientation of dragged item relative to target item (half)
        {
            // Reads the pointer from the event, so it is called on enter, over and drop to keep
            // the index current; the fields it sets feed the adorner methods and the drop handler.
            int count = targetSurfaceListBox.Items.Count;
            object data = e.Data.GetData(listType);

            if (IsDropDataTypeAllowed(data))
            {
                if (count > 0)
                {
                    hasVerticalOrientation = Utilities.HasVerticalOrientation(targetSurfaceListBox.ItemContainerGenerator.ContainerFromIndex(0) as FrameworkElement); // setting the orientation with the itemcontainerGenerator

                    // e.OriginalSource is the element under the pointer; ContainerFromElement
                    // returns the item container that holds it.
                    targetItemContainer = targetSurfaceListBox.ContainerFromElement((DependencyObject)e.OriginalSource) as FrameworkElement;
                    
                    if (targetItemContainer != null) // container could not be found e.g. we're hovering below the last item
                    {
                        Point pos = e.GetPosition(targetItemContainer);
                        isInFirstHalf = Utilities.IsInFirstHalf(targetItemContainer, pos, hasVerticalOrientation); // get surface item we're hovering above, find out half

                        insertionIndex = targetSurfaceListBox.ItemContainerGenerator.IndexFromContainer(targetItemContainer); // observable list index of container we're "above"

                        // E.g. the pointer in the second half of the item at index 2 gives
                        // insertionIndex 3, so the drop goes after it.
                        if (!isInFirstHalf)
                        {
                            insertionIndex++; // if we're in second half we need to increment the insertion index by one
                        }
                    }
                    else
                    {
                        targetItemContainer = targetSurfaceListBox.ItemContainerGenerator.ContainerFromIndex(count - 1) as FrameworkElement; // hovering after the last item: insert at the end
                        isInFirstHalf = false;
                        insertionIndex = count;
                    }
                }
                else
                {
                    // An empty list has no container to mark, so no insertion adorner is created
                    // and items go to index 0.
                    targetItemContainer = null;
                    insertionIndex = 0;
                }
            }
            else
            {
                // A rejected type shows the no-drop effect and leaves no insertion mark.
                targetItemContainer = null;
                insertionIndex = -1;
                e.Effects = DragDropEffects.None;
            }
        }

        // Type check to see if item can be dragged into listBox
        private bool IsDropDataTypeAllowed(object draggedItems)
        {
            // Only the first dragged item's type is checked; a payload that is not a non-empty
            // List<object> is rejected.
            List<object> itemList = draggedItems as List<object>;
            if (itemList == null || itemList.Count == 0)
                return false;

            object item = itemList[0];
            bool itemDataTypeIsValid = true;
            IEnumerable targetItemSource = targetSurfaceListBox.ItemsSource;

            if (item != null)
            {
                
                if (targetItemSource != null)
                {
                    Type draggedType = item.GetType();
                    Type targetType = targetItemSource.GetType();
                    // Finds the closed IList<T> that the ItemsSource implements, e.g.
                    // IList<string> for an ObservableCollection<string>.
                    Type genListType = targetType.GetInterface("IList`1");
                    
                    // If the ItemsSource object has a generic argument, check if the type of the dragged item
                    // can be assigned to it. If not, the drop operation must be canceled.
                    if (genListType != null)
                    {
                        Type[] typeArgs = genListType.GetGenericArguments();  // <List>[0] object = type of list items
                        // An IList<object> source accepts anything, while an IList<string> source
                        // rejects a non-string item unless it implements ICustomInsert, leaving
                        // the conversion to the CustomInsertEvent subscriber.
                        itemDataTypeIsValid = typeArgs[0].IsAssignableFrom(draggedType);
                        if (!itemDataTypeIsValid)
                            if (item is ICustomInsert) itemDataTypeIsValid = true;
                    }
                    // If the underlying collection has no generic argument but its type implements the IList
                    // interface, the type can be any item including the type of the dragged item. 
                    else if (typeof(IList).IsAssignableFrom(targetType))
                    {
                        itemDataTypeIsValid = true;
                    }
                    // If none of the above conditions were matched, drag and drop is not supported.
                    else
                    {
                        itemDataTypeIsValid = false;
                    }
                }
                // If there is no underlying item collection, accept any item type.
                else
                {
                    itemDataTypeIsValid = true;
                }
            }
            else
            {
                itemDataTypeIsValid = false;
            }

            return itemDataTypeIsValid;
        }

        #region What is drawn under mouse when dragging item over entire window (draggedAdorner)

        private void TopWindow_DragEnter(object sender, DragEventArgs e)
        {
            ShowDraggedAdorner(e.GetPosition(topWindow));
            // Outside every target list the pointer shows the no-drop effect.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void TopWindow_DragOver(object sender, DragEventArgs e)
        {
            ShowDraggedAdorner(e.GetPosition(topWindow));
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private void TopWindow_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving the window removes the adorner; ShowDraggedAdorner recreates it when the
            // drag returns.
            RemoveDraggedAdorner();
            e.Handled = true;
        }

        private void ShowDraggedAdorner(Point currentPosition)
        {
            // Created on the first call after a removal, in the source list's adorner layer, and
            // only moved afterwards.
            if (draggedAdorner == null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(sourceSurfaceListBox);
                draggedAdorner = new DraggedAdorner(draggedData, GetDragDropTemplate(sourceSurfaceListBox), sourceItemContainer, adornerLayer);
            }

            // With offset (20,20) from a press at (120,80), a pointer at (300,200) gives
            // SetPosition(200,140), the current point minus the item's original top-left.
            draggedAdorner.SetPosition(currentPosition.X - initialMousePosition.X + initialMouseOffset.X, currentPosition.Y - initialMousePosition.Y + initialMouseOffset.Y);
        }

        private void RemoveDraggedAdorner()
        {
            if (this.draggedAdorner != null)
            {
                this.draggedAdorner.Detach();
                this.draggedAdorner = null;
            }
        }

        #endregion

        #region Event Raisers

        private void CreateInsertionAdorner()
        {
            // Does nothing for an empty or rejecting list, where DecideDropTarget leaves
            // targetItemContainer null.
            if (targetItemContainer != null)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(targetItemContainer);
                // Uses the orientation and half computed by DecideDropTarget, so it has to run
                // after that call.
                insertionAdorner = new InsertionAdorner(hasVerticalOrientation, isInFirstHalf, targetItemContainer, adornerLayer);
            }
        }

        private void UpdateInsertionAdornerPosition()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.IsInFirstHalf = isInFirstHalf;
                insertionAdorner.InvalidateVisual();
            }
        }

        private void RemoveInsertionAdorner()
        {
            if (insertionAdorner != null)
            {
                insertionAdorner.Detach();
                insertionAdorner = null;
            }
        }

        private void RaiseActiActiveDropContainerEvent(SurfaceListBox Target, bool IsActive)
        {
            ActiveDropContainerEventArgs e = new ActiveDropContainerEventArgs();
            e.ActiveBox = Target;
            e.IsActive = IsActive;

            // The handler is copied to a local before the null check, so a subscriber removed in
            // between cannot cause a call on null.
            EventHandler<ActiveDropContainerEventArgs> handler = ActiveDropContainer;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void RaiseCustomInsertEvent(SurfaceListBox TargetBox, int InsertionIndex, Type SourceType, List<object> ObjectsToInsert)
        {
            CustomInsertEventArgs e = new CustomInsertEventArgs();
            e.TargetBox = TargetBox;
            e.InsertIndex = InsertionIndex;
            e.SourceType = SourceType;
            e.ObjectsToInsert = ObjectsToInsert;

            EventHandler<CustomInsertEventArgs> handler = CustomInsertEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// Tells subscribers which list became active or inactive as a drop container.
    /// </summary>
    public class ActiveDropContainerEventArgs : EventArgs
    {
        public SurfaceListBox ActiveBox { get; set; }
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Setters are internal, so only this assembly fills these in; subscribers read the target
    /// list, the index, the first item's type and the full dragged list.
    /// </summary>
    public class CustomInsertEventArgs : EventArgs
    {
        public int InsertIndex { get; internal set; }
        public Type SourceType { get; internal set; }
        public List<object> ObjectsToInsert { get; internal set; }
        public SurfaceListBox TargetBox { get; internal set; }
    }
}
