// Stand-in for the geometry helpers of the Blend SDK (Microsoft.Expression.Drawing.Core): builds
// the outlines that BlockArrow and LineArrow draw.
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Expression.Drawing.Core
{
    internal static class ArrowGeometry
    {
        /// <summary>
        /// A block arrow pointing right in the unit square: its head takes the right half, its body
        /// half the height. Mirrored when it points left.
        /// </summary>
        public static Geometry BlockArrow(bool pointsLeft)
        {
            Point[] points =
            {
                new Point(0, 0.25), new Point(0.5, 0.25), new Point(0.5, 0), new Point(1, 0.5),
                new Point(0.5, 1), new Point(0.5, 0.75), new Point(0, 0.75)
            };
            if (pointsLeft)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X = 1 - points[i].X;
                }
            }
            PathFigure figure = new PathFigure(points[0], new PathSegment[] { new PolyLineSegment(points, true) }, true);
            PathGeometry geometry = new PathGeometry(new[] { figure });
            geometry.Freeze();
            return geometry;
        }

        /// <summary>
        /// An open arrowhead of the given size with its tip at <paramref name="tip"/>, pointing away
        /// from <paramref name="from"/>.
        /// </summary>
        public static PathFigure ArrowHead(Point tip, Point from, double size)
        {
            Vector back = from - tip;
            if (back.Length == 0)
            {
                back = new Vector(-1, 0);
            }
            back.Normalize();
            back *= size;
            Matrix turn = Matrix.Identity;
            turn.Rotate(30);
            Point wing1 = tip + turn.Transform(back);
            turn.Rotate(-60);
            Point wing2 = tip + turn.Transform(back);
            return new PathFigure(wing1, new PathSegment[] { new PolyLineSegment(new[] { tip, wing2 }, true) }, false)
            {
                IsFilled = false
            };
        }
    }
}
