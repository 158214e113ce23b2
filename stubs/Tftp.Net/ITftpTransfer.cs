// Stand-in for Tftp.Net.ITftpTransfer (Tftp.Net library): one file transfer, run in the
// background once started, reporting through its events.
using System.IO;

namespace Tftp.Net
{
    public delegate void TftpEventHandler(ITftpTransfer transfer);

    public delegate void TftpProgressHandler(ITftpTransfer transfer, TftpTransferProgress progress);

    public delegate void TftpErrorHandler(ITftpTransfer transfer, TftpTransferError error);

    public interface ITftpTransfer
    {
        /// <summary>Raised after each block that is sent or received.</summary>
        event TftpProgressHandler OnProgress;

        /// <summary>Raised once the whole file has been sent or received.</summary>
        event TftpEventHandler OnFinished;

        /// <summary>Raised when the server reports an error, or the server stops answering.</summary>
        event TftpErrorHandler OnError;

        /// <summary>How many times a packet is sent again when no answer comes.</summary>
        int RetryCount { get; set; }

        /// <summary>Starts the transfer: a download writes into the stream, an upload reads from it.</summary>
        void Start(Stream data);

        /// <summary>Stops the transfer and tells the server why. No event is raised afterwards.</summary>
        void Cancel(TftpTransferError reason);
    }
}
