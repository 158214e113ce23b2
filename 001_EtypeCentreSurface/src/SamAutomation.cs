/*
 * Links the centre surface to an audio peer over UDP. The constructor builds a receiver and a
 * keep-alive sender on background threads but starts only the receiver. The receiver binds a local
 * port, connects to a fixed peer, hands that same UdpClient to the keep-alive object, and only
 * then starts the keep-alive thread, which resends a fixed 9-byte frame every two seconds.
 * Received frames are classified by their first byte. 0xff blocks are decoded, their fader
 * readings are converted through the FaderObj table and written to the device manager's
 * input-fader state variables, and then they are acknowledged.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using Galritra;
using System.Management;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    class SamAutomation
    {

        public networkCommsARX AudionetWorkRxATD;
        public networkCommsAlive AudionetWorkAlive;

        public Thread AudioRxAThread;
        public Thread AudioAliveThread;

        public CentreSurfaceDm DeviceManager;

        /// <summary>
        /// Order matters here. The networkCommsARX constructor reads DeviceManager, so dm is stored
        /// first. AudioAliveThread is created but left unstarted because its UdpClient does not
        /// exist until the receive thread creates it.
        /// </summary>
        public SamAutomation(CentreSurfaceDm dm)
        {
            DeviceManager = dm;
            AudionetWorkRxATD = new networkCommsARX(this);

            AudionetWorkAlive = new networkCommsAlive(this);
            AudioAliveThread = new Thread(new ThreadStart(AudionetWorkAlive.GoRecieveThread));
            AudioAliveThread.Priority = ThreadPriority.Normal;
            AudioAliveThread.IsBackground = true;

            AudioRxAThread = new Thread(new ThreadStart(AudionetWorkRxATD.GoRecieveThread));
            AudioRxAThread.Priority = ThreadPriority.Normal;
            AudioRxAThread.IsBackground = true;
            AudioRxAThread.Start();
        }

        public class networkCommsAlive
        {
            private SamAutomation Mw;
            /// <summary>
            /// GoRecieveThread assigns this before the keep-alive thread is started. It is the
            /// receive socket, so keep-alives leave from the same local port and go to the
            /// connected peer.
            /// </summary>
            public UdpClient TXUdpClient;

            public networkCommsAlive(SamAutomation mainw)
            {
                Mw = mainw;
            }

            /// <summary>
            /// Loops for the life of the process with no exit path. A Send exception is not caught
            /// here and ends the thread.
            /// </summary>
            public void GoRecieveThread()
            {
                while (true)
                {
                    Byte[] sendBytes = new byte[] { 0xfa, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    this.TXUdpClient.Send(sendBytes, 9);
                    Thread.Sleep(2000);
                }
            }
        }

        public class networkCommsARX
        {
            private SamAutomation Mw;
            public TcpClient clientSocket = new TcpClient();

            public FaderObj FaderObject;

            public System.Net.Sockets.TcpClient ManagementClient = new System.Net.Sockets.TcpClient();

            /// <summary>
            /// These are the calibration rows handed to FaderObj.CalibrateFader; the first column
            /// falls from 1023 to 0 and the second from 10 to -80. ProcessFader later reads
            /// FaderObject.opFaderTable[0] indexed by the raw reading and treats the result as
            /// decibels.
            /// </summary>
            public float [,] FaderTable = new float[,] 
            {
                {1023, 10},
                {895, +5},
                {767, 0},
                {639, -5},
                {531, -10},
                {378, -20},
                {265, -30},
                {163, -40},
                {81, -50},
                {40, -60},
                {0, -80},
            };

            public networkCommsARX(SamAutomation mainw)
            {
                Mw = mainw;
                // Only this one FaderObj's table is consulted by ProcessFader, so every channel
                // shares the same calibration.
                FaderObject = FaderObj.Factory(Mw.DeviceManager, 0, string.Empty, 0, null);

                FaderObject.CalibrateFader(FaderTable, 0);
            }

            public FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[4];

            public void GoRecieveThread()
            {

                UdpClient receivingUdpClient = new UdpClient(1111);

                // This must happen before AudioAliveThread.Start below; otherwise the keep-alive
                // loop would call Send on a null client.
                Mw.AudionetWorkAlive.TXUdpClient = receivingUdpClient;
                
                // created so that it can be compared on receive
                IPEndPoint remoteHostUpdClient = new IPEndPoint(System.Net.IPAddress.Any, 0);
                IPAddress remoteHostIPaddress = new IPAddress(new byte[] { 192, 168, 1, 28 });

                // For UDP, Connect only fixes the default remote endpoint. Send(bytes, n) then
                // needs no address, and Receive discards datagrams from other senders.
                receivingUdpClient.Connect(remoteHostIPaddress, 1112);
                while (receivingUdpClient.Client.Connected == false)
                {
                    Console.WriteLine("Waiting to connect");
                    Thread.Sleep(1000);
                }

                Mw.AudioAliveThread.Start();

                try
                {
                    while (true)
                    {
                        Byte[] receiveBytes;

                        // Receives a message back from the host
                        try
                        {
                            // Blocks until a datagram arrives. remoteHostUpdClient is overwritten
                            // with the sender's endpoint.
                            receiveBytes = receivingUdpClient.Receive(ref remoteHostUpdClient);

                            if (receiveBytes == null || receiveBytes.Length == 0)
                            {
                                continue;
                            }

                            // Every frame except 0xfa frames is hex-dumped before dispatch, which
                            // keeps the two-second alive traffic out of the console.
                            if (receiveBytes[0] != 0xfa)
                            {
                                Console.WriteLine(Globals.HexDump(receiveBytes, 32));
                            } 
                            switch (receiveBytes[0])
                            {
                                case 0xfa:
                                    // ignore the alive messages
                                    break;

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
                                    // The fix-block decoder reads from byte 9 onward, so a frame
                                    // of 9 bytes or fewer is only reported and is not
                                    // acknowledged.
                                    if (receiveBytes.Length <= 9)
                                    {
                                        Console.WriteLine("Short Fix Block");
                                        break;
                                    }
                                    decodeFixBlock(receiveBytes, receivingUdpClient);

                                    //Send an Ack
                                    Byte[] sendBytes = new byte[] { 0xfe, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                                    // The ack reuses bytes 1 and 2 of the received block. For
                                    // example, a block starting ff 07 3a is answered with fe 07 3a
                                    // followed by six zero bytes.
                                    sendBytes[1] = receiveBytes[1];
                                    sendBytes[2] = receiveBytes[2];

                                    receivingUdpClient.Send(sendBytes, 9);
                                    break;

                                default:
                                    Console.WriteLine("Unknown Command");
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure while receiving or decoding one frame is swallowed. The
                            // loop waits a second and keeps listening.
                            Thread.Sleep(1000);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0}", e);
                }
            }

            /// <summary>
            /// Decodes one 0xff block by the type byte at index 9. Type 0x06 is sent back unchanged
            /// to the connected peer. The four fader types read channel, value and mute at fixed
            /// offsets and pass them to ProcessFader. Any other type is ignored.
            /// </summary>
            private void decodeFixBlock(byte[] buffer, UdpClient receivingUdpClient)
            {
                if (buffer == null || buffer.Length <= 9)
                {
                    return;
                }

                // fader blocks carry channel, value and mute up to byte 30
                if (buffer[9] >= 0x60 && buffer[9] <= 0x63 && buffer.Length <= 30)
                {
                    // A fader block needs at least 31 bytes because index 30 is read, so shorter
                    // blocks are dropped here instead of throwing.
                    return;
                }

                // switch on device type
                switch (buffer[9])
                {
                    case 0x06: //set attribute
                        receivingUdpClient.Send(buffer, buffer.Length);
                        break;

                    case 0x60: //J type Channel Fader
                        // The value is little-endian in bytes 27 and 28. For example, byte 27 =
                        // 0x34 and byte 28 = 0x02 give 0x0234 = 564. Byte 30 equal to 0x10 sets
                        // Mute to 1; any other value gives 0.
                        byte Channel = (byte)buffer[25];
                        ushort Value = (ushort)(Convert.ToUInt16(buffer[28]) << 8);
                        Value |= (ushort)Convert.ToUInt16(buffer[27]);

                        byte Mute;
                        
                        if (buffer[30] == 0x10) Mute = 0x01; // muting
                        else Mute = 0x00;

                        Console.WriteLine("J type Channel Fader {0} {1:x} Mute {2}", Channel, Value, Mute);
                        Mute = ProcessFader(Channel, Value, Mute);     
                        break;

                    // Decoded exactly like 0x60; only the console label differs.
                    case 0x61: //J type Channel Motor Fader
                        byte sChannel = (byte)buffer[25];
                        ushort sValue = (ushort)(Convert.ToUInt16(buffer[28]) << 8);
                        sValue |= (ushort)Convert.ToUInt16(buffer[27]);

                        byte sMute;
                        if (buffer[30] == 0x10) sMute = 0x01; // muting
                        else sMute = 0x00;

                        Console.WriteLine("J type Channel Motor Fader  {0} {1:x} Mute {2}", sChannel, sValue, sMute);

                        sMute = ProcessFader(sChannel, sValue, sMute);    
                        break;

                    // The master fader types use the same offsets and the same ProcessFader path
                    // as the channel types.
                    case 0x62: //J type Master Fader
                        byte mChannel = (byte)buffer[25];
                        ushort mValue = (ushort)(Convert.ToUInt16(buffer[28]) << 8);
                        mValue |= (ushort)Convert.ToUInt16(buffer[27]);

                        byte mMute;
                        if (buffer[30] == 0x10) mMute = 0x01; // muting
                        else mMute = 0x00;

                        Console.WriteLine("J type Master Fader {0} {1:x} Mute {2}", mChannel, mValue, mMute);

                        mMute = ProcessFader(mChannel, mValue, mMute);                        break;

                    case 0x63: //J type Master Motor Fader
                        byte msChannel = (byte)buffer[25];
                        ushort msValue = (ushort)(Convert.ToUInt16(buffer[28]) << 8);
                        msValue |= (ushort)Convert.ToUInt16(buffer[27]);
                        byte msMute;
                        if (buffer[30] == 0x10) msMute = 0x01; // muting
                        else msMute = 0x00;

                        Console.WriteLine("J type Master Motor Fader {0} {1:x} Mute {2}", msChannel, msValue, msMute);

                        msMute = ProcessFader(msChannel, msValue, msMute);
                        break;
                }
            }

            /// <summary>
            /// Converts one raw reading to decibels and writes the gain and switch values to input
            /// fader channelNo - 1, then notifies subscribers. Channel 0 is skipped and returns
            /// mute unchanged. The raw value indexes opFaderTable[0] directly, so it has to lie
            /// within that table's bounds.
            /// </summary>
            private byte ProcessFader(byte channelNo, ushort data, byte mute) 
            {
                // channels count from one
                if (channelNo == 0)
                {
                    return mute;
                }

                // convert into db using serial fader readthings
                float Decibals = FaderObject.opFaderTable[0][data];

                // Channels on the wire start at 1 while the fader array starts at 0, so channel 3
                // updates GetIPFaderArray(2).
                AutoInputFaderObj IpFader = Mw.DeviceManager.GetIPFaderArray(channelNo - 1); // counts from zero

                //Show As Mute
                mute = (byte) (mute != 0 ? 0 : 1);

                //send the SV to Data To Audio. 
                AutoStateVars iAtoSVfader = IpFader.getAutoSV(0); // this casting will cause string not to work as its blank
                // The switch variable receives the inverted flag computed above: a muted block (1)
                // is sent as 0, and an unmuted one as 1.
                AutoStateVars iAtoSVswitch = IpFader.getAutoSV(1);

                ((AutoStateVarsGain)iAtoSVfader).DataToAudio = Decibals;
                ((AutoStateVarsSwitch)iAtoSVswitch).DataToAudio = mute;

                // Raise OnDataRecieved event 
                iAtoSVfader.NotifySubscriber(true, 0, true);
                // Both variables hold their new values before either notification fires, so a
                // subscriber triggered by the gain already sees the new switch value.
                iAtoSVswitch.NotifySubscriber(true, 0, true);
                return mute;

            }
        }

    }

}
