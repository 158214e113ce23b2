using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace SurfaceSelfTester
{
    /// <summary>
    /// The tester's end of a surface test server (left 6666, centre 6667, right 6668). A run sends
    /// every control of the surface's table to the server as one XML message a move (a switch is
    /// pressed and released, a fader goes to the top and back, an encoder steps up and down),
    /// waits for the server's ACK, and logs each control as an entry (Test0, Test1, ...) of the
    /// run's XML file. With doc.read set, the run replays the messages of the file doc.fileName
    /// instead and logs each reply beside the one recorded in that file.
    /// </summary>
    public class TestServerTx
    {
        private const int INT_FaderTop = 1023;

        private readonly MainWindow window;
        private TcpClient client;
        private int port;
        private string logFileName;
        private XDocument log;

        public NetworkStream stream;
        public bool AutomationTests;
        public FileBuilder doc = new FileBuilder();

        public TestServerTx(MainWindow mainWindow)
        {
            window = mainWindow;
        }

        /// <summary>
        /// Opens the connection and shows hello with the server's own greeting in the pane of this
        /// port. A surface that does not answer leaves stream null.
        /// </summary>
        public void Connect(string ip, string hello, int port)
        {
            this.port = port;
            try
            {
                client = new TcpClient(ip, port);
                stream = client.GetStream();
                Report(string.Format("{0}\n{1}\n", hello, Receive()));
            }
            catch (SocketException e)
            {
                close();
                Report(string.Format("{0}: {1}\n", hello, e.Message));
            }
        }

        /// <summary>
        /// Starts a new log; the run writes it to fileName entry by entry.
        /// </summary>
        public void SetupFileName(string fileName)
        {
            logFileName = fileName;
            log = new XDocument(new XElement("SurfaceTest"));
        }

        public void GoReceiveThread()
        {
            try
            {
                if (doc.read)
                    RunFromFile();
                else
                    RunTable();
                Report("Test finished\n");
            }
            catch (Exception e)
            {
                Report(string.Format("Test stopped: {0}\n", e.Message));
            }
            finally
            {
                doc.read = false;
            }
        }

        public void close()
        {
            if (client != null)
                client.Close();
            client = null;
            stream = null;
        }

        /// <summary>
        /// The centre server takes the centre table, with or without the automation switches;
        /// the left and right servers the main surface table.
        /// </summary>
        private HardwareData[] Table()
        {
            if (port == 6667)
                return AutomationTests ? MainWindow.CentreSurfaceHardware : MainWindow.CentreSurfaceHardwareNoAutomation;
            return MainWindow.MainSurfaceHardware;
        }

        private void RunTable()
        {
            foreach (HardwareData hw in Table())
            {
                foreach (XElement message in Moves(hw))
                    doc.addElement(Send(message));
                AddEntry(hw.HardwareEventName);
            }
        }

        /// <summary>
        /// Each entry of the file is sent again message by message; Expected holds the reply
        /// that the file recorded.
        /// </summary>
        private void RunFromFile()
        {
            XDocument source = XDocument.Load(doc.fileName);
            foreach (XElement entry in source.Root.Elements())
            {
                foreach (XElement recorded in entry.Elements().Where(e => e.Name != "Name"))
                {
                    XElement reply = Send(new XElement(recorded.Name, recorded.Elements()));
                    reply.SetAttributeValue("Expected", (string)recorded.Attribute("Response"));
                    doc.addElement(reply);
                }
                AddEntry((string)entry.Element("Name"));
            }
        }

        private static IEnumerable<XElement> Moves(HardwareData hw)
        {
            ushort id = (ushort)hw.HardwareEvent;
            switch (hw.HardwareType)
            {
                case HardwareDataType.FaderDatatype:
                    return new[] { Message(hw.HardwareType, id, "Gain", INT_FaderTop), Message(hw.HardwareType, id, "Gain", 0) };
                case HardwareDataType.EncoderDatatype:
                    return new[] { Message(hw.HardwareType, id, "Steps", 1), Message(hw.HardwareType, id, "Steps", -1) };
                default:
                    return new[] { Message(hw.HardwareType, id, "State", 1), Message(hw.HardwareType, id, "State", 0) };
            }
        }

        private static XElement Message(HardwareDataType type, ushort id, string valueName, int value)
        {
            return new XElement(type.ToString(), new XElement("HardwareEventNo", id), new XElement(valueName, value));
        }

        /// <summary>
        /// Sends one message and returns it for the log, with the root name of the server's reply
        /// as Response. The servers answer only touches and the control kinds; a message such as
        /// Delay gets no answer and an empty Response.
        /// </summary>
        private XElement Send(XElement message)
        {
            byte[] data = Encoding.ASCII.GetBytes(message.ToString(SaveOptions.DisableFormatting));
            stream.Write(data, 0, data.Length);
            string reply = Answered(message.Name.LocalName) ? Receive() : String.Empty;
            string response;
            try
            {
                response = XElement.Parse(reply).Name.ToString();
            }
            catch (Exception)
            {
                response = reply;
            }
            XElement logged = new XElement(message);
            logged.SetAttributeValue("Response", response);
            Report(string.Format("{0} {1} -> {2}\n", message.Name, string.Join(" ", message.Elements().Select(e => e.Value)), response));
            return logged;
        }

        private static bool Answered(string messageName)
        {
            HardwareDataType type;
            return (messageName == "Touch") || Enum.TryParse(messageName, out type);
        }

        private string Receive()
        {
            byte[] buffer = new byte[1024];
            int read = stream.Read(buffer, 0, buffer.Length);
            if (read == 0)
            {
                close();
                throw new IOException("Surface test server disconnected");
            }
            return Encoding.ASCII.GetString(buffer, 0, read);
        }

        private void AddEntry(string name)
        {
            XElement entry = doc.buildEntry();
            entry.AddFirst(new XElement("Name", name));
            log.Root.Add(entry);
            log.Save(logFileName);
        }

        private void Report(string text)
        {
            Console.Write(text);
            if (window != null)
                window.updateTextWindow(text, port);
        }
    }
}
