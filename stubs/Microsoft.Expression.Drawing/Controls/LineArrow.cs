// Stand-in for Microsoft.Expression.Controls.LineArrow (Blend SDK): a line across its box, from
// StartCorner to the opposite corner, bent by BendAmount, with an arrowhead at either end.
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Expression.Drawing.Core;
using Microsoft.Expression.Media;

namespace Microsoft.Expression.Controls
{
    public class LineArrow : Shape
    {
        private const FrameworkPropertyMetadataOptions Redraw =
            FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender;

        public static readonly DependencyProperty StartCornerProperty = DependencyProperty.Register(
            "StartCorner", typeof(CornerType), typeof(LineArrow), new FrameworkPropertyMetadata(CornerType.TopLeft, Redraw));

        public static readonly DependencyProperty StartArrowProperty = DependencyProperty.Register(
            "StartArrow", typeof(ArrowType), typeof(LineArrow), new FrameworkPropertyMetadata(ArrowType.NoArrow, Redraw));

        public static readonly DependencyProperty EndArrowProperty = DependencyProperty.Register(
            "EndArrow", typeof(ArrowType), typeof(LineArrow), new FrameworkPropertyMetadata(ArrowType.Arrow, Redraw));

        public static readonly DependencyProperty ArrowSizeProperty = DependencyProperty.Register(
            "ArrowSize", typeof(double), typeof(LineArrow), new FrameworkPropertyMetadata(10.0, Redraw));

        public static readonly DependencyProperty BendAmountProperty = DependencyProperty.Register(
            "BendAmount", typeof(double), typeof(LineArrow), new FrameworkPropertyMetadata(0.0, Redraw));

        public CornerType StartCorner
        {
            get { return (CornerType)GetValue(StartCornerProperty); }
            set { SetValue(StartCornerProperty, value); }
        }

        public ArrowType StartArrow
        {
            get { return (ArrowType)GetValue(StartArrowProperty); }
            set { SetValue(StartArrowProperty, value); }
        }

        public ArrowType EndArrow
        {
            get { return (ArrowType)GetValue(EndArrowProperty); }
            set { SetValue(EndArrowProperty, value); }
        }

        public double ArrowSize
        {
            get { return (double)GetValue(ArrowSizeProperty); }
            set { SetValue(ArrowSizeProperty, value); }
        }

        /// <summary>How far the line bows out of straight, as a fraction of half its length.</summary>
        public double BendAmount
        {
            get { return (double)GetValue(BendAmountProperty); }
            set { SetValue(BendAmountProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double w = RenderSize.Width;
                double h = RenderSize.Height;
                Point start = StartCorner == CornerType.TopLeft ? new Point(0, 0) : new Point(0, h);
                Point end = StartCorner == CornerType.TopLeft ? new Point(w, h) : new Point(w, 0);
                Vector along = end - start;
                Point control = start + along / 2 + new Vector(along.Y, -along.X) / 2 * BendAmount;

                PathGeometry geometry = new PathGeometry();
                geometry.Figures.Add(new PathFigure(start, new PathSegment[] { new QuadraticBezierSegment(control, end, true) }, false)
                {
                    IsFilled = false
                });
                if (StartArrow == ArrowType.Arrow)
                {
                    geometry.Figures.Add(ArrowGeometry.ArrowHead(start, control, ArrowSize));
                }
                if (EndArrow == ArrowType.Arrow)
                {
                    geometry.Figures.Add(ArrowGeometry.ArrowHead(end, control, ArrowSize));
                }
                return geometry;
            }
        }

        /// <summary>
        /// The box is set by Width and Height; asking for no more keeps the arrowheads, which may
        /// reach past it, from being clipped.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(0, 0);
        }
    }
}
