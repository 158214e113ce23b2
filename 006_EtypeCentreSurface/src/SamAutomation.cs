/*
 * Links an external automation surface over UDP to the input faders held by the CentreSurfaceDm.
 * The constructor builds two workers but starts only the receive thread. That thread opens the UDP
 * socket, hands it to the keep-alive worker through TXUdpClient, connects it, and only then starts
 * the keep-alive thread, so the keep-alive never sends before the socket exists. Incoming messages
 * are dispatched on their first byte. Fixed-block messages carry fader moves, which are mapped
 * through a calibrated fader table, pushed into the gain and switch state variables of the
 * matching input fader, and then acknowledged.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Galritra.Objects;
using SharedResources;
using SharedUserControls;
using System.Net;
using System.Windows.Threading;

namespace Etype_CentreSurface
{
    class SamAutomation
    {
        public networkCommsARX AudionetWorkRxATD;
        public networkCommsAlive AudionetWorkAlive;
        public Thread AudioRxAThread;
        public Thread AudioAliveThread;
        public CentreSurfaceDm Dm;

        public SamAutomation(CentreSurfaceDm dm)
        {
            Dm = dm;
            AudionetWorkRxATD = new networkCommsARX(this);
            AudioRxAThread = new Thread(new ThreadStart(AudionetWorkRxATD.GoRecieveThread));
            AudioRxAThread.Priority = ThreadPriority.Normal;
            // Background threads end with the process rather than keeping it running.
            AudioRxAThread.IsBackground = true;

            AudionetWorkAlive = new networkCommsAlive(this);
            AudioAliveThread = new Thread(new ThreadStart(AudionetWorkAlive.GoRecieveThread));
            AudioAliveThread.Priority = ThreadPriority.Normal;
            AudioAliveThread.IsBackground = true;

            // Only the receive thread starts here; starting AudioAliveThread now would send on a
            // TXUdpClient that is still null.
            AudioRxAThread.Start();
        }

		/// <summary>
		/// Keep-alive sender: every 2 seconds it sends a fixed 9-byte message on the socket that
		/// the receive thread shares through TXUdpClient.
		/// </summary>
		public class networkCommsAlive
		{
			/// <summary>
			/// Assigned by networkCommsARX.GoRecieveThread to its UDP client and null until then.
			/// </summary>
			public UdpClient TXUdpClient;

            private SamAutomation Mw;


			public networkCommsAlive(SamAutomation mainw)
			{
				Mw = mainw;
			}

			public void GoRecieveThread()
			{
				while (true)
				{
					byte[] sendMsg = new byte[9] { 250, 1, 1, 0, 0, 0, 0, 0, 0 };
                    // A send with no endpoint works because the receive thread has already
                    // connected this client; an exception here is not caught.
                    TXUdpClient.Send(sendMsg, 9);

					Thread.Sleep(2000);
				}
			}
		}

		/// <summary>
		/// Receive side: owns the calibrated fader object, reads UDP datagrams, and turns fader
		/// messages into state-variable updates on Mw.Dm.
		/// </summary>
		public class networkCommsARX
		{
			private SamAutomation Mw;
            public TcpClient clientSocket = new TcpClient();
            public FaderObj fad;
            /// <summary>
            /// Eleven value pairs passed to CalibrateFader, ordered by descending first column from
            /// 1023 down to 0.
            /// </summary>
            public float[,] FaderTable = new float[11, 2] { { 1023, 10 }, 
															 { 895, 5 }, 
															 { 767, 0}, 
															 { 639, -5 }, 
															 { 531, -10 }, 
															 { 378, -20 },
															 { 265, -30 },
															 { 163, -40 },
															 { 81, -50 },
															 { 40, -60 },
															 { 0, -80} };

			public FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[4];

			public networkCommsARX(SamAutomation mainw)
			{
				Mw = mainw;


				fad = FaderObj.Factory(Mw.Dm, 0, String.Empty, 0, null);
				// ProcessFader later reads slot 0 of fad.opFaderTable. This calibration runs in
				// the constructor, before the receive thread starts, so it is done before any
				// message is handled.
				fad.CalibrateFader(FaderTable, 0);			 
			}

			public void GoRecieveThread()
			{
				// Binds the one local port used by both threads: this thread receives on it and
				// the keep-alive thread sends from it.
				UdpClient receivingUdpClient = new UdpClient(1111);
				Mw.AudionetWorkAlive.TXUdpClient = receivingUdpClient;

				IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
				IPAddress myAddress = new IPAddress(new byte[] { 192, 168, 1, 28 });
			
				// Connecting a UdpClient fixes its default remote endpoint, so later Send calls
				// need no address and Receive accepts datagrams only from that endpoint.
				receivingUdpClient.Connect(myAddress, 1112);
				while (receivingUdpClient.Client.Connected == false)
				{
					Console.WriteLine("Waiting to connect");
					Thread.Sleep(1000);
				}
				// Started only after TXUdpClient is assigned and the socket is connected.
				Mw.AudioAliveThread.Start();

                try
                {
                    while (true)
                    {
                        try
                        {
                            // Blocks until a datagram arrives and overwrites RemoteIpEndPoint with
                            // the sender.
                            byte[] receiveBytes = receivingUdpClient.Receive(ref RemoteIpEndPoint);
                            if (receiveBytes == null || receiveBytes.Length == 0)
                                continue;

                            //decode incoming message
                            if(receiveBytes[0] != 0xfa)
                                Console.WriteLine(Galritra.Globals.HexDump(receiveBytes,32));

                            // Dispatches on the first byte. Only 0xff leads to decoding and a
                            // reply; the other known values are only logged, and 0xfa is ignored
                            // without output.
                            switch (receiveBytes[0])
                            {
                                case 0xfe:
                                    Console.WriteLine("Ack");
                                    break;
                                case 0xfd:
                                    Console.WriteLine("Nak");
                                    break;
                                case 0xfc:
                                    Console.WriteLine("Single Command");
                                    break;
                                case 0xfb:
                                    Console.WriteLine("Single key press");
                                    break;
                                case 0xf9:
                                    Console.WriteLine("Multiple Message");
                                    break;
                                case 0xff:
                                    // decodeFixBlock reads buffer[9], so shorter messages are
                                    // dropped and get no ack.
                                    if (receiveBytes.Length < 10)
                                        break;
                                    decodeFixBlock(receiveBytes, receivingUdpClient);

									//Ack the incomming environment message
									byte[] sendMsg = new byte[9] { 0xfe, 1, 1, 0, 0, 0, 0, 0, 0 };
									// The ack echoes bytes 1 and 2 of the received message; for
									// example, a message starting ff 03 07 gets an ack starting fe
									// 03 07.
									sendMsg[1] = receiveBytes[1];
									sendMsg[2] = receiveBytes[2];

									// Sent after decoding, so a heartbeat block gets both its echo
									// and this ack.
									receivingUdpClient.Send(sendMsg, 9);
                                    break;
                                case 0xfa:
                                    break;
                                default:
                                    Console.WriteLine("Unknown Command");
                                    break;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failed receive, or an error while decoding, waits one second and
                            // then the loop carries on.
                            Thread.Sleep(1000); //wait a bit until recieve is found again..
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Reached only if something escapes the inner handler; the loop is then left
                    // and the thread ends.
                    Console.WriteLine(String.Format("{0}", ex));
                }
			}


			
			/// <summary>
			/// Byte 9 selects the block type. The four fader types 0x60 to 0x63 share one layout:
			/// the channel in byte 25, a 16-bit little-endian position in bytes 27 (low) and 28
			/// (high), and a mute byte in byte 30, which is why each needs at least 31 bytes.
			/// </summary>
			private void decodeFixBlock(byte[] buffer, UdpClient receivingUdpClient)
			{

				switch (buffer[9])
				{
					case 0x06: //HeartBeat
						// Sends the whole received block back unchanged.
						receivingUdpClient.Send(buffer, buffer.Length);
						break;

					case 0x60: //Channel Fader Type J
						if (buffer.Length < 31)
							break;
						byte chanNo60 = buffer[25];
						// Example: byte 27 = 0xFF and byte 28 = 0x03 give data60 = 0x03FF = 1023.
						ushort data60 = (ushort)(buffer[28] << 8);
                        data60 |= buffer[27];
						byte mute60 = buffer[30];
						// Only 0x10 counts as muted; any other byte, including 0x00, becomes 0.
						if (mute60 == 0x10)
							mute60 = 0x01;
						else
							mute60 = 0x00;

						Console.WriteLine("J type Channel Fader {0} {1:x} Mute {2}", chanNo60, data60, mute60);
						mute60 = ProcessFader(chanNo60, data60, mute60);

                        break;


					case 0x61: //MCB Channel Faders Type J
						if (buffer.Length < 31)
							break;
						byte chanNo61 = buffer[25];
						ushort data61 = (ushort)(buffer[28] << 8);
                        data61 |= buffer[27];
						byte mute61 = buffer[30];
						if (mute61 == 0x10)
							mute61 = 0x01;
						else
							mute61 = 0x00;

						Console.WriteLine("J type Channel Motor Fader  {0} {1:x} Mute {2}", chanNo61, data61, mute61);
						mute61 = ProcessFader(chanNo61, data61, mute61);

                        break;


					case 0x62: //Master Fader Type J
						if (buffer.Length < 31)
							break;
						byte chanNo62 = buffer[25];
						ushort data62 = (ushort)(buffer[28] << 8);
                        data62 |= buffer[27];
						byte mute62 = buffer[30];
						if (mute62 == 0x10)
							mute62 = 0x01;
						else
							mute62 = 0x00;

						Console.WriteLine("J type Master Fader {0} {1:x} Mute {2}", chanNo62, data62, mute62);
						mute62 = ProcessFader(chanNo62, data62, mute62);

                        break;

					case 0x63: //MCB Master Faders Type J
						if (buffer.Length < 31)
							break;
						byte chanNo63 = buffer[25];
						ushort data63 = (ushort)(buffer[28] << 8);
                        data63 |= buffer[27];
						byte mute63 = buffer[30];
						if (mute63 == 0x10)
							mute63 = 0x01;
						else
							mute63 = 0x00;

						Console.WriteLine("J type Master Motor Fader {0} {1:x} Mute {2}", chanNo63, data63, mute63);
						mute63 = ProcessFader(chanNo63, data63, mute63);

                        break;
				}

            }

			/// <summary>
			/// Channel 0 is ignored and its mute byte is returned unchanged. Otherwise channel n
			/// maps to input fader n-1, so channel 1 becomes index 0. The raw position indexes the
			/// calibrated table to give a gain, and the mute flag is inverted before both values
			/// are written and notified.
			/// </summary>
			private byte ProcessFader(byte channelNo, UInt16 data, byte mute)
			{
				if (channelNo == 0)
					return mute;
				// data is used directly as an index, so it must lie within the range of the
				// calibrated table.
				float gainValue = fad.opFaderTable[0][data];

				AutoInputFaderObj en = Mw.Dm.GetIPFaderArray((int)(channelNo - 1));

				// Inverted: a muted fader (1) sends 0 to the switch, and an unmuted one (0) sends
				// 1.
				if (mute == 0)
					mute = 0x01;
				else
					mute = 0x00;

				// Slot 0 is cast to gain and slot 1 to switch. A different type in either slot
				// throws InvalidCastException, which the inner handler of the receive loop
				// catches.
				AutoStateVarsGain svGain = (AutoStateVarsGain)en.getAutoSV(0);
				AutoStateVarsSwitch svSwitch = (AutoStateVarsSwitch)en.getAutoSV(1);

				svGain.DataToAudio = gainValue;
				svSwitch.DataToAudio = mute;

				svGain.NotifySubscriber(true, 0, true);
				svSwitch.NotifySubscriber(true, 0, true);

				return mute;
			}

		}
	}
}
