using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ListDragDrop
{
    /// <summary>
    /// The preview drawn under the finger while items are dragged: the dragged data shown through the
    /// source list's DragDropTemplate, placed at an offset from the adorned item container.
    /// </summary>
    public class DraggedAdorner : Adorner
    {
        private ContentPresenter contentPresenter;
        private AdornerLayer adornerLayer;
        private double left;
        private double top;

        public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            this.contentPresenter = new ContentPresenter();
            this.contentPresenter.Content = dragDropData;
            this.contentPresenter.ContentTemplate = dragDropTemplate;
            this.contentPresenter.Opacity = 0.7;
            // Hit testing is off so the preview never sits between the pointer and the element
            // underneath it, which must keep receiving the drag-over and drop events.
            this.IsHitTestVisible = false;
            AddVisualChild(this.contentPresenter);

            // The adorner adds itself to the layer here, so Detach must be called to take it off
            // screen.
            this.adornerLayer.Add(this);
        }

        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            // Update makes the layer ask GetDesiredTransform again; without it the preview stays
            // at its previous position.
            if (this.adornerLayer != null)
                this.adornerLayer.Update(this.AdornedElement);
        }

        public void Detach()
        {
            this.adornerLayer.Remove(this);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this.contentPresenter.Measure(constraint);
            return this.contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // There is exactly one child, so the index is not checked.
            return this.contentPresenter;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The offset is added after the adorned element's own transform, so left and top are
            // relative to that element: SetPosition(10, 20) draws the preview 10 right and 20 down
            // from its top-left corner.
            result.Children.Add(new TranslateTransform(this.left, this.top));
            return result;
        }
    }
}
