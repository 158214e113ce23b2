// Stand-in for Microsoft.Expression.Media.ArrowOrientation (Blend SDK): the way a BlockArrow points.
namespace Microsoft.Expression.Media
{
    public enum ArrowOrientation
    {
        Left,
        Right
    }
}
