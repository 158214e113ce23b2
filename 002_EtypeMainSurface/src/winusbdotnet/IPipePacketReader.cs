/*
 * Contract for taking queued packets one at a time and copying each into a caller's buffer at an
 * offset.
 */
namespace winusbdotnet
{
    public interface IPipePacketReader
    {
        int QueuedPackets { get; }
        int NextPacketLength { get; }
        int ReadPacket(byte[] target, int offset);
    }
}
