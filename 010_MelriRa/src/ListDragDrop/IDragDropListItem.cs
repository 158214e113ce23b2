/*
 * List items expose a settable original sequence number and changed flag.
 */
namespace ListDragDrop
{
    public interface IDragDropListItem
    {
        int OriginalSeqNum { get; set; }

        bool IsChanged { get; set; }
    }
}
