using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace ConsoleLauncher.Tests
{
    /// <summary>
    /// The server select window's console details: CDC_Config.xml fetched by TFTP from a server
    /// on this machine's loopback (TFTP port 69, as the client uses no other), then read.
    /// </summary>
    public class ConsoleTftpClientTests
    {
        /// <summary>
        /// The 700-character comment alone is longer than a 512-byte block. So the file needs a
        /// second DATA block and is put back together from both.
        /// </summary>
        private static readonly string ConsoleConfig =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<ConsoleInfo><Data>" +
            "<ConsoleName>ecomixer-7</ConsoleName>" +
            "<ConsoleNickname>Stage Left</ConsoleNickname>" +
            "<TypeLong>CDC seven-s</TypeLong>" +
            "<TypeShort>CDC7s</TypeShort>" +
            "<Channels>128</Channels>" +
            "<Buses>56</Buses>" +
            "<LCR>yes</LCR>" +
            "<Comment>" + new string('x', 700) + "</Comment>" +
            "</Data></ConsoleInfo>";

        /// <summary>
        /// Serves one read request (RFC 1350): the file in 512-byte DATA blocks, each sent once
        /// its predecessor is acknowledged. Records the requested file name.
        /// </summary>
        private static Thread ServeOnce(UdpClient server, byte[] file, Action<string> requested)
        {
            Thread thread = new Thread(() =>
            {
                // Placeholder; Receive replaces it with the client's address and port.
                IPEndPoint client = new IPEndPoint(IPAddress.Any, 0);
                byte[] request = server.Receive(ref client);
                // The name runs from after the two-byte opcode up to its zero byte.
                int nameEnd = Array.IndexOf(request, (byte)0, 2);
                requested(Encoding.ASCII.GetString(request, 2, nameEnd - 2));

                // The transfer runs from a port of its own, as a TFTP server's does.
                using (UdpClient transfer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    transfer.Client.ReceiveTimeout = 5000;
                    ushort block = 1;
                    int offset = 0;
                    while (true)
                    {
                        // When the file length is a multiple of 512, the last pass sends an empty
                        // block, which ends the file.
                        int length = Math.Min(512, file.Length - offset);
                        byte[] data = new byte[4 + length];
                        // Opcode 3 (DATA), big-endian; byte 0 stays zero.
                        data[1] = 3;
                        data[2] = (byte)(block >> 8);
                        data[3] = (byte)block;
                        Array.Copy(file, offset, data, 4, length);
                        transfer.Send(data, data.Length, client);
                        // Waits for the ACK but does not check it: any datagram from the client
                        // moves on to the next block.
                        transfer.Receive(ref client);
                        offset += length;
                        if (length < 512)
                        {
                            break;
                        }
                        block++;
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        [Fact]
        public void DownloadConfigInfo_fetches_CDC_Config_and_the_console_details_are_read_from_it()
        {
            string requested = null;
            // The bind fails, and the test with it, if port 69 on the loopback is already taken.
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 69)))
            {
                Thread serving = ServeOnce(server, Encoding.UTF8.GetBytes(ConsoleConfig), name => requested = name);

                XDocument doc;
                bool received = ConsoleTftpClient.DownloadConfigInfo("127.0.0.1", out doc, 10000);
                serving.Join(5000);

                Assert.True(received);
                Assert.Equal("CDC_Config.xml", requested);

                NetworkDevice device = NetworkDevice.ParseXmlDoc(doc);
                Assert.Equal("CDC seven", device.DeviceDefinition.TypeName);
                // The keys are display names, not element names: Buses is read back under Busses,
                // and ConsoleNickname under User Definable Name.
                Assert.Equal("ecomixer-7", device.NetworkDeviceInfo["Console Name"]);
                Assert.Equal("Stage Left", device.NetworkDeviceInfo["User Definable Name"]);
                Assert.Equal("CDC7s", device.NetworkDeviceInfo["Type Short"]);
                Assert.Equal("56", device.NetworkDeviceInfo["Busses"]);
                Assert.Equal("128", device.NetworkDeviceInfo["Channels"]);
                // The comment comes through whole although it spans the block boundary.
                Assert.Equal(700, device.NetworkDeviceInfo["Comment"].Length);
            }
        }

        [Fact]
        public void DownloadConfigInfo_gives_false_and_no_document_when_the_console_does_not_answer()
        {
            // The port is held but nothing is answered, so the client's wait runs out.
            using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 69)))
            {
                XDocument doc;
                bool received = ConsoleTftpClient.DownloadConfigInfo("127.0.0.1", out doc, 1000);

                Assert.False(received);
                Assert.Null(doc);
            }
        }

        [Fact]
        public void ParseXmlDoc_gives_no_device_for_a_console_type_it_does_not_know()
        {
            XDocument doc = XDocument.Parse("<ConsoleInfo><Data><TypeShort>CDC9</TypeShort></Data></ConsoleInfo>");

            Assert.Null(NetworkDevice.ParseXmlDoc(doc));
        }
    }
}
