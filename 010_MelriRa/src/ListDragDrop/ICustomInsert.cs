namespace ListDragDrop
{
    /// <summary>
    /// Marks a dragged item that is not inserted into the target list itself: dropping it raises
    /// ListDragDrop.CustomInsertEvent instead, and it is accepted by a target list of any item type.
    /// </summary>
    public interface ICustomInsert
    {
    }
}
