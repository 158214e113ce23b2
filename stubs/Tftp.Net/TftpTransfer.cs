// Stand-in for the transfer of the Tftp.Net library: the client side of RFC 1350 in octet mode.
// A read sends RRQ, then ACKs each DATA block; a write sends WRQ, then a DATA block after each
// ACK. Blocks hold 512 bytes; a shorter one ends the file. The server answers from a new port
// (its transfer ID), which is used from then on.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tftp.Net
{
    internal class TftpTransfer : ITftpTransfer
    {
        /// <summary>
        /// Fixed at 512 here, with no blksize option in the request; Tftp.Net's transfer has a
        /// settable BlockSize that it can negotiate with the server.
        /// </summary>
        private const int BlockSize = 512;
        /// <summary>
        /// Fixed here; Tftp.Net's transfer takes its wait from a settable RetryTimeout.
        /// </summary>
        private const int TimeoutMs = 5000;

        private const ushort OpRead = 1;
        private const ushort OpWrite = 2;
        private const ushort OpData = 3;
        private const ushort OpAck = 4;
        private const ushort OpError = 5;

        private const ushort ErrorUnknownTransferId = 5;

        private readonly IPEndPoint server;
        private readonly string filename;
        private readonly bool upload;
        private readonly object sync = new object();

        private IPEndPoint remote;
        private UdpClient udp;
        private volatile bool cancelled;

        public TftpTransfer(IPEndPoint server, string filename, bool upload)
        {
            this.server = server;
            this.filename = filename;
            this.upload = upload;
            remote = server;
            RetryCount = 5;
        }

        public event TftpProgressHandler OnProgress;

        public event TftpEventHandler OnFinished;

        public event TftpErrorHandler OnError;

        public int RetryCount { get; set; }

        public void Start(Stream data)
        {
            Thread worker = new Thread(() => Run(data)) { IsBackground = true, Name = "TFTP " + filename };
            worker.Start();
        }

        public void Cancel(TftpTransferError reason)
        {
            lock (sync)
            {
                cancelled = true;
                if (udp != null)
                {
                    if (remote != server)
                    {
                        TftpErrorPacket packet = reason as TftpErrorPacket;
                        try
                        {
                            Send(packet != null ? Error(packet.ErrorCode, packet.ErrorMessage) : Error(0, reason.ToString()), remote);
                        }
                        catch (SocketException)
                        {
                        }
                    }
                    udp.Close();
                }
            }
        }

        private void Run(Stream data)
        {
            TftpTransferError error = null;
            try
            {
                lock (sync)
                {
                    if (cancelled)
                    {
                        return;
                    }
                    udp = new UdpClient(server.AddressFamily);
                    udp.Client.ReceiveTimeout = TimeoutMs;
                }
                if (upload)
                {
                    Write(data);
                }
                else
                {
                    Read(data);
                }
            }
            catch (TftpErrorException e)
            {
                error = e.Packet;
            }
            catch (Exception e)
            {
                error = new TftpLocalError(e.Message);
            }
            finally
            {
                lock (sync)
                {
                    if (udp != null)
                    {
                        udp.Close();
                    }
                }
            }

            if (cancelled)
            {
                return;
            }
            if (error != null)
            {
                OnError?.Invoke(this, error);
            }
            else
            {
                OnFinished?.Invoke(this);
            }
        }

        private void Read(Stream data)
        {
            byte[] next = Request(OpRead);
            ushort block = 1;
            long received = 0;
            while (true)
            {
                byte[] packet = Exchange(next, OpData, block);
                int length = packet.Length - 4;
                data.Write(packet, 4, length);
                received += length;
                next = Ack(block);
                OnProgress?.Invoke(this, new TftpTransferProgress(received, 0));
                if (length < BlockSize)
                {
                    Send(next, remote);
                    return;
                }
                block++;
            }
        }

        private void Write(Stream data)
        {
            long total = data.CanSeek ? data.Length - data.Position : 0;
            Exchange(Request(OpWrite), OpAck, 0);
            ushort block = 0;
            long sent = 0;
            byte[] buffer = new byte[BlockSize];
            while (true)
            {
                int length = 0;
                int read;
                while (length < BlockSize && (read = data.Read(buffer, length, BlockSize - length)) > 0)
                {
                    length += read;
                }
                block++;
                Exchange(Data(block, buffer, length), OpAck, block);
                sent += length;
                OnProgress?.Invoke(this, new TftpTransferProgress(sent, total));
                if (length < BlockSize)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the packet and waits for the one expected (opcode and block number) from the
        /// server, sending it again on each timeout up to RetryCount times. Other packets are
        /// passed over; a packet from another port of the server is told it is unknown.
        /// </summary>
        private byte[] Exchange(byte[] packet, ushort opcode, ushort block)
        {
            int retries = 0;
            Send(packet, remote);
            while (true)
            {
                IPEndPoint from = null;
                byte[] answer;
                try
                {
                    answer = udp.Receive(ref from);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                {
                    if (retries++ >= RetryCount)
                    {
                        throw new TimeoutException(string.Format("No answer from the TFTP server {0}", server.Address));
                    }
                    Send(packet, remote);
                    continue;
                }

                if (!from.Address.Equals(server.Address) || answer.Length < 4)
                {
                    continue;
                }
                if (remote == server)
                {
                    remote = from;
                }
                else if (from.Port != remote.Port)
                {
                    Send(Error(ErrorUnknownTransferId, "Unknown transfer ID"), from);
                    continue;
                }

                ushort answerOpcode = Word(answer, 0);
                if (answerOpcode == OpError)
                {
                    string message = Encoding.ASCII.GetString(answer, 4, answer.Length - 4).TrimEnd('\0');
                    throw new TftpErrorException(new TftpErrorPacket(Word(answer, 2), message));
                }
                if (answerOpcode == opcode && Word(answer, 2) == block)
                {
                    return answer;
                }
            }
        }

        private void Send(byte[] packet, IPEndPoint to)
        {
            udp.Send(packet, packet.Length, to);
        }

        private byte[] Request(ushort opcode)
        {
            byte[] name = Encoding.ASCII.GetBytes(filename);
            // Always octet here; Tftp.Net's transfer has a settable TransferMode that also offers
            // netascii.
            byte[] mode = Encoding.ASCII.GetBytes("octet");
            byte[] packet = new byte[2 + name.Length + 1 + mode.Length + 1];
            PutWord(packet, 0, opcode);
            name.CopyTo(packet, 2);
            mode.CopyTo(packet, 2 + name.Length + 1);
            return packet;
        }

        private static byte[] Ack(ushort block)
        {
            byte[] packet = new byte[4];
            PutWord(packet, 0, OpAck);
            PutWord(packet, 2, block);
            return packet;
        }

        private static byte[] Data(ushort block, byte[] buffer, int length)
        {
            byte[] packet = new byte[4 + length];
            PutWord(packet, 0, OpData);
            PutWord(packet, 2, block);
            Array.Copy(buffer, 0, packet, 4, length);
            return packet;
        }

        private static byte[] Error(ushort code, string message)
        {
            byte[] text = Encoding.ASCII.GetBytes(message ?? string.Empty);
            byte[] packet = new byte[4 + text.Length + 1];
            PutWord(packet, 0, OpError);
            PutWord(packet, 2, code);
            text.CopyTo(packet, 4);
            return packet;
        }

        private static ushort Word(byte[] packet, int offset)
        {
            return (ushort)((packet[offset] << 8) | packet[offset + 1]);
        }

        private static void PutWord(byte[] packet, int offset, ushort value)
        {
            packet[offset] = (byte)(value >> 8);
            packet[offset + 1] = (byte)value;
        }

        private class TftpErrorException : Exception
        {
            public TftpErrorException(TftpErrorPacket packet)
                : base(packet.ToString())
            {
                Packet = packet;
            }

            public TftpErrorPacket Packet { get; private set; }
        }
    }
}
