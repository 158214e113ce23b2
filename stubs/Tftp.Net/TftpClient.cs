// Stand-in for Tftp.Net.TftpClient (Tftp.Net library): starts reads and writes of files on a
// TFTP server (RFC 1350) on the standard port 69.
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Tftp.Net
{
    public class TftpClient
    {
        private const int DefaultServerPort = 69;

        private readonly IPEndPoint server;

        /// <summary>Resolves the server's name; a name that does not resolve throws a SocketException.</summary>
        public TftpClient(string host)
        {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address))
            {
                IPAddress[] addresses = Dns.GetHostAddresses(host);
                address = addresses.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses.First();
            }
            server = new IPEndPoint(address, DefaultServerPort);
        }

        /// <summary>A read request for the file; Start(stream) receives it into the stream.</summary>
        public ITftpTransfer Download(string filename)
        {
            return new TftpTransfer(server, filename, false);
        }

        /// <summary>A write request for the file; Start(stream) sends the stream's contents.</summary>
        public ITftpTransfer Upload(string filename)
        {
            return new TftpTransfer(server, filename, true);
        }
    }
}
