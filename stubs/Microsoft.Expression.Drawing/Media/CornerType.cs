// Stand-in for Microsoft.Expression.Media.CornerType (Blend SDK): the corner of its box that a
// LineArrow starts from; it ends at the opposite corner.
namespace Microsoft.Expression.Media
{
    public enum CornerType
    {
        TopLeft,
        BottomLeft
    }
}
