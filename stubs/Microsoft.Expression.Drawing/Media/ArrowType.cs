// Stand-in for Microsoft.Expression.Media.ArrowType (Blend SDK): the head drawn at an end of a LineArrow.
namespace Microsoft.Expression.Media
{
    public enum ArrowType
    {
        NoArrow,
        Arrow
    }
}
