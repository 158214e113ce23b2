using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ListDragDrop
{
    /// <summary>
    /// The insertion marker on the target item container: a line along its top (left) edge when the
    /// drop goes before it, along its bottom (right) edge when it goes after it.
    /// </summary>
    public class InsertionAdorner : Adorner
    {
        private bool isSeparatorHorizontal;
        private AdornerLayer adornerLayer;
        private static readonly Pen pen = CreatePen();

        public bool IsInFirstHalf { get; set; }

        public InsertionAdorner(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.isSeparatorHorizontal = isSeparatorHorizontal;
            this.IsInFirstHalf = isInFirstHalf;
            this.adornerLayer = adornerLayer;
            this.IsHitTestVisible = false;

            this.adornerLayer.Add(this);
        }

        private static Pen CreatePen()
        {
            Pen newPen = new Pen(Brushes.Yellow, 3);
            newPen.Freeze();
            return newPen;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Size size = this.AdornedElement.RenderSize;
            Point startPoint;
            Point endPoint;

            // items stacked vertically are separated by a horizontal line, and the other way round
            if (this.isSeparatorHorizontal)
            {
                double y = this.IsInFirstHalf ? 0 : size.Height;
                startPoint = new Point(0, y);
                endPoint = new Point(size.Width, y);
            }
            else
            {
                double x = this.IsInFirstHalf ? 0 : size.Width;
                startPoint = new Point(x, 0);
                endPoint = new Point(x, size.Height);
            }

            drawingContext.DrawLine(pen, startPoint, endPoint);
        }

        public void Detach()
        {
            this.adornerLayer.Remove(this);
        }
    }
}
