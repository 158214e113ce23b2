// Stand-in for Tftp.Net.TftpTransferError and Tftp.Net.TftpErrorPacket (Tftp.Net library): why a
// transfer failed. A TftpErrorPacket is a TFTP ERROR packet, from the server or sent to it.
namespace Tftp.Net
{
    public abstract class TftpTransferError
    {
    }

    public class TftpErrorPacket : TftpTransferError
    {
        public TftpErrorPacket(ushort errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public ushort ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        public override string ToString()
        {
            return string.Format("TFTP error {0}: {1}", ErrorCode, ErrorMessage);
        }
    }

    /// <summary>A failure on this side: no answer in time, or a network or stream fault.</summary>
    internal class TftpLocalError : TftpTransferError
    {
        private readonly string message;

        public TftpLocalError(string message)
        {
            this.message = message;
        }

        public override string ToString()
        {
            return message;
        }
    }
}
