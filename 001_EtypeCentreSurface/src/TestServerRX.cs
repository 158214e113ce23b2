/*
 * Runs a TCP test server that feeds simulated surface events into the device manager.
 * GoRecieveThread listens on the configured port, accepts one client, greets it with the host name
 * and IP string, and then reads messages. Each read is parsed as one XML element whose root name
 * selects a handler. Touch, fader, encoder and switch messages are answered with an ACK element;
 * the last three are also packed into small byte arrays and passed to
 * DeviceManager.HardwareEventFunction. When the client disconnects, the server waits for a new one
 * and greets it again.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Runtime.InteropServices;
using Galritra.Objects;


namespace Etype_CentreSurface
{
    class TestServerRX
    {
        // Import user32.dll (containing the SetCursorPos function)
        [DllImport("user32")]
        public static extern int SetCursorPos(int x, int y);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo);

        private const int MOUSEEVENTF_MOVE = 0x0001;    /* mouse move */
        private const int MOUSEEVENTF_LEFTDOWN = 0x0002;    /* left button down */
        private const int MOUSEEVENTF_LEFTUP = 0x0004;    /* left button up */
        private const int MOUSEEVENTF_RIGHTDOWN = 0x0008;    /* right button down */

        //This simulates a left mouse click
        private static void MoveAndLeftClickMouse(int x, int y)
        {
            SetCursorPos(x, y);
            mouse_event(MOUSEEVENTF_LEFTDOWN, x, y, 0, 0);
            mouse_event(MOUSEEVENTF_LEFTUP, x, y, 0, 0);

        }
        public CentreSurfaceDm DeviceManager;
        private int port = 0;

        /// <summary>
        /// Only stores its arguments; nothing listens until GoRecieveThread is called. That method
        /// never returns normally, so the caller needs a dedicated thread for it.
        /// </summary>
        public TestServerRX(CentreSurfaceDm DM, int PORT)
        {
            DeviceManager = DM;
            port = PORT;
        }

        public void GoRecieveThread()
        {
            TcpListener server = null;
            server = new TcpListener(IPAddress.Any, port);
            server.Start();

            Console.Write("Test Server Waiting for a RX connection... \n");
            // Blocks until the first client connects. Only one client is served, because no
            // further accept happens until this one disconnects.
            TcpClient client = server.AcceptTcpClient();
            Console.WriteLine("test Server RX Connected!");

            NetworkStream stream = client.GetStream();

            // The greeting is plain ASCII, not XML, and is sent before any message is read.
            String hello = "Hello from  " + DeviceManager.MyMainWindows.MainWin.HostName + " " + DeviceManager.MyMainWindows.MainWin.ipstring;
            Byte[] sendBytes = Encoding.ASCII.GetBytes(hello);
            stream.Write(sendBytes, 0, sendBytes.Length);

            Random random = new Random();

            while (true)
            {
                try
                {
                    if (stream.CanRead)
                    {

                        // Each read takes at most 1024 bytes and is parsed on its own. A message
                        // split over two reads, or two messages arriving in one read, therefore
                        // fail to parse and are reported as invalid XML.
                        Byte[] bytes = new Byte[1024];
                        StringBuilder myCompleteMessage = new StringBuilder();
                        int numberOfBytesRead = 0;
                        String data = String.Empty;

                        // bytes recieved and converted to String
                        numberOfBytesRead = stream.Read(bytes, 0, bytes.Length);

                        if (numberOfBytesRead == 0)
                        {
                            // connection closed or aborted for some other reason so throw socket exception
                            // that we shouldn't have if all is well.
                            Console.WriteLine("Surface Test Server No Data Exit");
                            // A zero-byte read means the peer closed the connection. Throwing here
                            // routes control to the reconnect handler at the bottom of the loop.
                            throw (new SocketException(0));
                        }

                        data = Encoding.ASCII.GetString(bytes, 0, numberOfBytesRead);
                        Console.WriteLine("Received: \n {0}", data);

                        try
                        {
                            // Convert to XML
                            XElement myXMlObject = XElement.Parse(data);

                            string name;
                            // Both switch element names share one handler. The single | evaluates
                            // both comparisons, which gives the same result as || here.
                            if (myXMlObject.Name == "EncoderSwitchDatatype" |
                                myXMlObject.Name == "SwitchDatatype")
                                name = "SwitchEvent";
                            else
                                name = myXMlObject.Name.ToString();

                            // Root names other than the four cases fall through without an ACK.
                            switch (name)
                            {

                                // Touch coordinates are parsed and written to debug output only;
                                // nothing is passed to the device manager. A missing xPosition or
                                // yPosition element throws and is caught below as invalid XML, so
                                // no ACK is sent.
                                case "Touch":
                                    int xVal = Convert.ToInt32((myXMlObject.Element("xPosition").Value).ToString());
                                    int yVal = Convert.ToInt32((myXMlObject.Element("yPosition").Value).ToString());
                                    Debug.WriteLine("X value: " + xVal.ToString(), "Y value: " + yVal.ToString());

                                    XElement ack = new XElement("ACK");
                                    // XElement("ACK").ToString() produces the empty element <ACK
                                    // />, which is the reply for every handled message type.
                                    string strXmlData = ack.ToString();
                                    Byte[] sendDataBytes = Encoding.ASCII.GetBytes(strXmlData);
                                    stream.Write(sendDataBytes, 0, sendDataBytes.Length);
                                    stream.Flush();

                                    break;

                                case "FaderDatatype":

                                    XElement id = myXMlObject.Element("HardwareEventNo");
                                    ushort HardwareEventNo = UInt16.Parse(id.Value.ToString());

                                    XElement motor = myXMlObject.Element("Gain");
                                    // Gain must parse within 0 to 65535. A larger or negative
                                    // value throws OverflowException, and the message is rejected
                                    // without an ACK.
                                    ushort Value = UInt16.Parse(motor.Value.ToString());
                                    Console.WriteLine("Process FaderMove {0} to {1}", (BaseObject.HardwareEventIds)HardwareEventNo, Value);

                                    // pass the Output/SV stuff off to the device manager
                                    byte[] hwFaderData = new byte[2];
                                    // The value is packed low byte first, so Gain 564 (0x0234)
                                    // becomes { 0x34, 0x02 }.
                                    hwFaderData[1] = (byte)((Value & 0xff00) >> 8);
                                    hwFaderData[0] = (byte)(Value & 0x00ff);

                                    ((Galritra.Objects.DeviceManager)DeviceManager).HardwareEventFunction(hwFaderData, (BaseObject.HardwareEventIds)HardwareEventNo);

                                    // send back ack
                                    XElement facknowledge = new XElement("ACK");
                                    string StrfaderXmlData = facknowledge.ToString();
                                    Byte[] sendDataFaderBytes = Encoding.ASCII.GetBytes(StrfaderXmlData);
                                    stream.Write(sendDataFaderBytes, 0, sendDataFaderBytes.Length);
                                    stream.Flush();


                                    break;

                                case "EncoderDatatype":


                                    XElement encid = myXMlObject.Element("HardwareEventNo");
                                    ushort encHardwareEventNo = UInt16.Parse(encid.Value.ToString());

                                    XElement step = myXMlObject.Element("Steps");
                                    // Steps is parsed as a signed 16-bit value, so negative counts
                                    // are accepted.
                                    short encValue = Int16.Parse(step.Value.ToString());
                                    Console.WriteLine("Process EncoderMove {0} to {1}", (BaseObject.HardwareEventIds)encHardwareEventNo, encValue);

                                    // pass the Output/SV stuff off to the device manager
                                    byte[] hwEncData = new byte[2];
                                    // The short is promoted to int before masking, so the bytes
                                    // are its two's-complement form, low byte first. For example,
                                    // -3 (0xFFFD) becomes { 0xFD, 0xFF }.
                                    hwEncData[1] = (byte)((encValue & 0xff00) >> 8);
                                    hwEncData[0] = (byte)(encValue & 0x00ff);
                                    ((Galritra.Objects.DeviceManager)DeviceManager).HardwareEventFunction(hwEncData, (BaseObject.HardwareEventIds)encHardwareEventNo);

                                    // send back ack
                                    XElement encacknowledge = new XElement("ACK");
                                    string StrEncXmlData = encacknowledge.ToString();
                                    Byte[] sendDataEncBytes = Encoding.ASCII.GetBytes(StrEncXmlData);
                                    stream.Write(sendDataEncBytes, 0, sendDataEncBytes.Length);
                                    stream.Flush();

                                    break;

                                case "SwitchEvent":

                                    XElement swid = myXMlObject.Element("HardwareEventNo");
                                    ushort swHardwareEventNo = UInt16.Parse(swid.Value.ToString());

                                    XElement status = myXMlObject.Element("State");
                                    ushort swvalue = UInt16.Parse(status.Value.ToString());
                                    Console.WriteLine("Process SwitchEvent {0} to {1}", (BaseObject.HardwareEventIds)swHardwareEventNo, swvalue);

                                    // pass the Output/SV stuff off to the device manager
                                    byte[] sw = new byte[1];
                                    // Only the low byte of State is kept: 1 stays 1, but 257 would
                                    // also become 1.
                                    sw[0] = (byte)(swvalue);

                                    ((Galritra.Objects.DeviceManager)DeviceManager).HardwareEventFunction(sw, (BaseObject.HardwareEventIds)swHardwareEventNo);

                                    // send back ack
                                    XElement swacknowledge = new XElement("ACK");
                                    string StrSwXmlData = swacknowledge.ToString();
                                    Byte[] sendDataSwBytes = Encoding.ASCII.GetBytes(StrSwXmlData);
                                    stream.Write(sendDataSwBytes, 0, sendDataSwBytes.Length);
                                    stream.Flush();

                                    break;
                            } // switch;
                        } // try
                        catch (Exception e)
                        {
                            // Parse, missing-element and number-format failures all end up here.
                            // The connection stays open and the next read proceeds.
                            Console.WriteLine("Invalid XML {0}", data);
                            Console.WriteLine(e.ToString());
                        }
                    } // if
                    else
                    {
                        Console.WriteLine("Sorry.  You cannot read from this NetworkStream.");
                    }
                } // while (try)
                catch (Exception e) when (e is SocketException || e is System.IO.IOException) // socketexception
                {
                    // On this reconnect path, after a short pause the listener is started again.
                    // The next client is accepted and greeted exactly as on first connection, and
                    // reading resumes with the new stream.
                    Console.WriteLine("Surface Test Server Disconnected");
                    Thread.Sleep(500);
                    server.Start();

                    client = server.AcceptTcpClient();
                    Console.WriteLine("Surface Test Server Re-Connected!");

                    stream = client.GetStream();

                    hello = "Hello from  " + DeviceManager.MyMainWindows.MainWin.HostName + " " + DeviceManager.MyMainWindows.MainWin.ipstring;
                    sendBytes = Encoding.ASCII.GetBytes(hello);
                    stream.Write(sendBytes, 0, sendBytes.Length);

                } //catch soscket
            } // while true
        }
    }
}
