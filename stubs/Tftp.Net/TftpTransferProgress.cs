// Stand-in for Tftp.Net.TftpTransferProgress (Tftp.Net library): how far a transfer has got.
namespace Tftp.Net
{
    public class TftpTransferProgress
    {
        public TftpTransferProgress(long transferredBytes, long totalBytes)
        {
            TransferredBytes = transferredBytes;
            TotalBytes = totalBytes;
        }

        public long TransferredBytes { get; private set; }

        /// <summary>The size of the file, or 0 when it is not known (downloads).</summary>
        public long TotalBytes { get; private set; }

        public override string ToString()
        {
            return TotalBytes > 0
                ? string.Format("{0}/{1} bytes", TransferredBytes, TotalBytes)
                : string.Format("{0} bytes", TransferredBytes);
        }
    }
}
