/*
 * Acts as a TCP test server standing in for control-surface hardware. It listens on the given
 * port, greets each client with a host and process line, then reads XML messages. Fader, encoder
 * and switch messages are packed into bytes and passed to Dm.HardwareEventFunction, and each
 * handled message is answered with ACK. GoRecieveThread never returns and blocks in
 * AcceptTcpClient and Read, so the caller must run it on a dedicated thread. A closed or failed
 * connection is turned into a SocketException, which the loop catches to accept and greet the next
 * client.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Etype_MainSurface
{
    class TestServerRX
    {
        /// <summary>
        /// Receives decoded hardware events and supplies the host and process names used in the
        /// greeting.
        /// </summary>
        public MainSurfaceDm Dm;

        /// <summary>
        /// Win32 imports used to place the cursor and to synthesize mouse button events.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetCursorPos")]
        public static extern int SetCursorPos(int x, int y);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(int dwFlags, int dx, int dy,
                   int cButtons, int dwExtraInfo);

        /// <summary>
        /// Win32 flag values for mouse_event's dwFlags argument.
        /// </summary>
        private const int MOUSEEVENTF_MOVE = 0x0001;
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const int MOUSEEVENTF_LEFTUP = 0x0004;
        private const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
        /// <summary>
        /// Moves the cursor to screen coordinates x, y, then sends a left press followed by a
        /// release, which together make one synthetic click at that point.
        /// </summary>
        private static void MoveAndLeftClickMouse(int x, int y)
        {
            SetCursorPos(x, y);
            mouse_event(MOUSEEVENTF_LEFTDOWN, x, y, 0, 0);
            mouse_event(MOUSEEVENTF_LEFTUP, x, y, 0, 0);
        }


        private int port = 0;

        public TestServerRX(MainSurfaceDm DM, int PORT)
        {
            Dm = DM;
            port = PORT;
        }
        public void GoRecieveThread()
        {
            
           

            // IPAddress.Any accepts connections on every local interface.
            TcpListener server = new TcpListener(IPAddress.Any, port);
            server.Start();

                    Console.Write("Test Server Waiting for a RX connection... \n");
                     // Blocks until the first client connects; only one client is served at a
                     // time.
                     TcpClient client = server.AcceptTcpClient();
                     Console.WriteLine("test Server RX Connected!");
                     NetworkStream serverStream = client.GetStream();
                     // The greeting is plain ASCII with no terminator or length prefix.
                     String Mymsg = "Hello from  " + Dm.MyMainWindows.ProcessParameters.MachineHostName + " " + Dm.MyMainWindows.ProcessParameters.IpProcessName;
                     byte[] buffer = Encoding.ASCII.GetBytes(Mymsg);

                     {

                         serverStream.Write(buffer, 0, buffer.Length);
                         Random R1 = new Random();
                         while (true)
                         {
                             try
                             {
                                 if (serverStream.CanRead)
                                 {
                                     byte[] myReadBuffer = new byte[1024];
                                     StringBuilder myCompleteMessage = new StringBuilder();
                                     int numberOfBytesRead = 0;
                                     string myData = String.Empty;
                                     // Incoming message may be larger than the buffer size
                                     try
                                     {
                                         // Read blocks until some data arrives or the peer closes,
                                         // and returns at most 1024 bytes of whatever has arrived.
                                         numberOfBytesRead = serverStream.Read(myReadBuffer, 0, myReadBuffer.Length);
                                     }
                                     catch (System.IO.IOException)
                                     {
                                         // Converting the IOException lets the outer
                                         // SocketException handler treat a broken stream as a
                                         // disconnect and wait for a new client.
                                         throw new SocketException(0);
                                     }

                                     // A zero-byte read means the peer closed the connection.
                                     if (numberOfBytesRead == 0)
                                     {
                                         Console.WriteLine("Surface Test Server No Data Exit");
                                         throw new SocketException(0);
                                     }

                                     // Each read is parsed as one complete XML document. A message
                                     // split across reads, or two messages in one read, makes
                                     // Parse throw; the inner catch logs it and the loop keeps
                                     // reading.
                                     myData = Encoding.ASCII.GetString(myReadBuffer, 0, numberOfBytesRead);
                                     Console.WriteLine("Received: \n {0}",myData);
                                     try
                                     {
                                         XElement root;
                                         root = XElement.Parse(myData);
                                         // Both switch root names map to the single "SwitchEvent"
                                         // case; any other root name is used as-is, and names with
                                         // no matching case get no reply.
                                         string messageType = root.Name == "EncoderSwitchDatatype" | root.Name == "SwitchDatatype" ? "SwitchEvent" : root.Name.ToString();
                                         switch (messageType)
                                         {
                                             // Parses xPosition and yPosition as integers, logs
                                             // them and replies ACK; no pointer action is taken
                                             // here.
                                             case "Touch":
                                                 int x,y;
                                                 x = Convert.ToInt32(root.Element("xPosition").Value.ToString());
                                                 y = Convert.ToInt32(root.Element("yPosition").Value.ToString());

                                                 System.Diagnostics.Debug.WriteLine("X value: " + x.ToString(), "Y value: " + y.ToString());

                                                 // An empty XElement serializes as "<ACK />", which
                                                 // is sent as ASCII.
                                                 XElement ack = new XElement("ACK");
                                                 string myString = ack.ToString();
                                                 byte[] myWriteBuffer = Encoding.ASCII.GetBytes(myString);
                                                 serverStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                                                 serverStream.Flush();
                                                 break;
                                             // Delay messages are consumed without any reply.
                                             case "Delay":
                                                 break;
                                             case "FaderDatatype":
                                                 {

                                                     XElement myHardwareEventNoElement = root.Element("HardwareEventNo");
                                                     ushort myHardwareEventNo = ushort.Parse(myHardwareEventNoElement.Value.ToString());
                                                     XElement myGainElement = root.Element("Gain");
                                                     ushort myGainValue = ushort.Parse(myGainElement.Value.ToString());
                                                     System.Console.WriteLine("Process FaderMove {0} to {1}", (Galritra.Objects.BaseObject.HardwareEventIds)myHardwareEventNo, myGainValue);
                                                     // Packs the 16-bit gain low byte first. For example,
                                                     // 1000 (0x03E8) becomes {0xE8, 0x03}.
                                                     byte[] VarLength = new byte[2];
                                                     VarLength[1] = (byte)((myGainValue & 0xFF00) >> 8);
                                                     VarLength[0] = (byte)(myGainValue & 0x00FF);
                                                     Dm.HardwareEventFunction(VarLength, (Galritra.Objects.BaseObject.HardwareEventIds)myHardwareEventNo);
                                                     ack = new XElement("ACK");
                                                     myString = ack.ToString();
                                                     myWriteBuffer = Encoding.ASCII.GetBytes(myString);
                                                     serverStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                                                     serverStream.Flush();
                                                     break;
                                                 }
                                             case "EncoderDatatype":
                                                 {
                                                     
                                                     XElement myEncoderHardwareEventNoElement = root.Element("HardwareEventNo");
                                                     ushort myEncoderHardwareEventNo = ushort.Parse(myEncoderHardwareEventNoElement.Value.ToString());
                                                     XElement myStepsElement = root.Element("Steps");
                                                     // Steps is signed, so turns in either direction
                                                     // parse; a value outside the short range throws and
                                                     // ends up in the inner catch.
                                                     short myStepsValue = short.Parse(myStepsElement.Value.ToString());
                                                     System.Console.WriteLine("Process EncoderMove {0} to {1}", (Galritra.Objects.BaseObject.HardwareEventIds)myEncoderHardwareEventNo, myStepsValue);
                                                     byte[] VarLength = new byte[2];
                                                     // The masks keep the two's-complement bytes. For
                                                     // example, -3 (0xFFFD) becomes {0xFD, 0xFF}.
                                                     VarLength[1] = (byte)((myStepsValue & 0xFF00) >> 8);
                                                     VarLength[0] = (byte)(myStepsValue & 0x00FF);
                                                     Dm.HardwareEventFunction(VarLength, (Galritra.Objects.BaseObject.HardwareEventIds)myEncoderHardwareEventNo);

                                                     ack = new XElement("ACK");
                                                     myString = ack.ToString();
                                                     myWriteBuffer = Encoding.ASCII.GetBytes(myString);
                                                     serverStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                                                     serverStream.Flush();
                                                     break;
                                                 }
                                             case "SwitchEvent":
                                                 {
                                                     XElement myHardwareEventNoElement = root.Element("HardwareEventNo");
                                                     ushort myHardwareEventNo = ushort.Parse(myHardwareEventNoElement.Value.ToString());
                                                     // Switch messages carry their value in a State
                                                     // element.
                                                     XElement myGainElement = root.Element("State");
                                                     ushort myGainValue = ushort.Parse(myGainElement.Value.ToString());
                                                     System.Console.WriteLine("Process SwitchEvent {0} to {1}", (Galritra.Objects.BaseObject.HardwareEventIds)myHardwareEventNo, myGainValue);
                                                     // Only the low byte of State is sent, so 1 becomes
                                                     // {0x01} and 257 also becomes {0x01}.
                                                     byte[] VarLength = new byte[1];
                                                     VarLength[0] = (byte)(myGainValue);
                                                     Dm.HardwareEventFunction(VarLength, (Galritra.Objects.BaseObject.HardwareEventIds)myHardwareEventNo);
                                                     ack = new XElement("ACK");
                                                     myString = ack.ToString();
                                                     myWriteBuffer = Encoding.ASCII.GetBytes(myString);
                                                     serverStream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                                                     serverStream.Flush();
                                                     break;
                                                 }
                                         }
                                     }
                                     catch (Exception)
                                     {
                                         // Any exception from parsing through the ACK write lands
                                         // here, including a missing element, a bad number or a
                                         // failure inside HardwareEventFunction. The message is
                                         // only logged and the connection is kept.
                                         Console.WriteLine("Invalid XML {0}", myData);
                                     }
                                 }
                                 else
                                 {
                                     Console.WriteLine("Sorry.  You cannot read from this NetworkStream.");
                                 }
                             }
                             catch (SocketException)
                             {
                                 // Disconnected..
                                 Console.WriteLine("Surface Test Server Disconnected");
                                 // After a short pause the listener is started again and the loop
                                 // blocks for the next client.
                                 Thread.Sleep(500);
                                 server.Start();
                                 client = server.AcceptTcpClient();
                                 Console.WriteLine("Surface Test Server Re-Connected!");
                                 serverStream = client.GetStream();
                                 // The greeting is rebuilt and sent again, so each new client
                                 // receives it first, just as the initial client did.
                                 Mymsg = "Hello from  " + Dm.MyMainWindows.ProcessParameters.MachineHostName + " " + Dm.MyMainWindows.ProcessParameters.IpProcessName;
                                 buffer = Encoding.ASCII.GetBytes(Mymsg);
                                 serverStream.Write(buffer, 0, buffer.Length);
                             }
                         }
                     }
            
        }
    }
}
