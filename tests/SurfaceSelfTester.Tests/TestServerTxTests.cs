using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Controls;
using System.Xml.Linq;
using Etype_MainSurface;
using Galritra.Objects;
using SurfaceSelfTester;
using Xunit;

namespace SurfaceSelfTester.Tests
{
    /// <summary>
    /// The tester's client against the main surface's real test server on a loopback port.
    /// </summary>
    public class TestServerTxTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "selftest" + Guid.NewGuid().ToString("N"));
        private readonly MainSurfaceDm surface = new MainSurfaceDm();
        private readonly int port;

        public TestServerTxTests()
        {
            Directory.CreateDirectory(dir);
            // Port 0 lets the system pick a free loopback port. The probe stops at once so the
            // server can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TestServerRX server = new TestServerRX(surface, port);
            // A background thread, so a server still waiting for a client never keeps the test
            // process alive.
            new Thread(server.GoRecieveThread) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private TestServerTx Connected()
        {
            TestServerTx tx = new TestServerTx(null);
            // The server thread may not be listening yet: up to 50 tries 100 ms apart, about 5
            // seconds in all.
            for (int i = 0; (i < 50) && (tx.stream == null); i++)
            {
                tx.Connect("127.0.0.1", "Hello Left DALRIVIK8", port);
                if (tx.stream == null)
                    Thread.Sleep(100);
            }
            Assert.NotNull(tx.stream);
            return tx;
        }

        /// <summary>
        /// Clicks a start button of the window twice, each time once the run it started has ended;
        /// the run logs into the test's folder.
        /// </summary>
        private void ClickTwice(MainWindow window, string handler, Func<Thread> run)
        {
            MethodInfo click = typeof(MainWindow).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            string current = Environment.CurrentDirectory;
            // The run writes its log relative to the current directory. The finally restores it
            // even when an assert or the click throws.
            Environment.CurrentDirectory = dir;
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    // The handler is non-public, so it is called through reflection with a null
                    // sender and null arguments.
                    click.Invoke(window, new object[] { null, null });
                    // The thread is read after the click, so it is the one that click started.
                    // Each must end within 30 seconds before the next click.
                    Assert.True(run().Join(30000));
                }
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void LeftRunInjectsEveryControlAndLogsEachAck()
        {
            TestServerTx tx = Connected();
            string logFile = Path.Combine(dir, "left.xml");
            tx.SetupFileName(logFile);

            // Called on the test thread, so the checks below see the whole run.
            tx.GoReceiveThread();

            HardwareData[] table = MainWindow.MainSurfaceHardware;
            Assert.Equal(table.Length * 2, surface.Events.Count);
            // A switch is pressed and released; a fader goes to the top (1023, low byte first) and back.
            Assert.Equal(BaseObject.HardwareEventIds.HardwareLeftScroll, surface.Events[0].Key);
            Assert.Equal(new byte[] { 1 }, surface.Events[0].Value);
            Assert.Equal(new byte[] { 0 }, surface.Events[1].Value);
            // Events follow the table order, two per entry, so entry i owns events 2i and 2i+1.
            int fader = Array.FindIndex(table, h => h.HardwareType == HardwareDataType.FaderDatatype);
            Assert.Equal(BaseObject.HardwareEventIds.HardwareFaderEventID_1, surface.Events[2 * fader].Key);
            Assert.Equal(new byte[] { 0xFF, 0x03 }, surface.Events[2 * fader].Value);
            Assert.Equal(new byte[] { 0, 0 }, surface.Events[2 * fader + 1].Value);
            int encoder = Array.FindIndex(table, h => h.HardwareType == HardwareDataType.EncoderDatatype);
            Assert.Equal(new byte[] { 0xFF, 0xFF }, surface.Events[2 * encoder + 1].Value);

            XElement[] entries = XDocument.Load(logFile).Root.Elements().ToArray();
            Assert.Equal(table.Length, entries.Length);
            Assert.Equal("Test0", entries[0].Name.LocalName);
            Assert.Equal("Scroll Left Switch", (string)entries[0].Element("Name"));
            // Skip(1) passes over each entry's Name; every message after it must have been
            // acknowledged.
            Assert.All(entries.SelectMany(e => e.Elements().Skip(1)), m => Assert.Equal("ACK", (string)m.Attribute("Response")));
        }

        [Fact]
        public void RunFromFileReplaysTheRecordedMessagesWithTheirCounterpartReplies()
        {
            string source = Path.Combine(dir, "source.xml");
            new XDocument(new XElement("SurfaceTest",
                new XElement("Test0", new XElement("Name", "Fader 3"),
                    new XElement("FaderDatatype", new XAttribute("Response", "ACK"),
                        new XElement("HardwareEventNo", (ushort)BaseObject.HardwareEventIds.HardwareFaderEventID_3), new XElement("Gain", 512))),
                // The surfaces' test servers take a delay without an answer.
                new XElement("Test1", new XElement("Name", "Pause"), new XElement("Delay", new XAttribute("Response", ""))),
                new XElement("Test2", new XElement("Name", "Slot 1 On Switch"),
                    new XElement("SwitchDatatype", new XAttribute("Response", "ACK"),
                        new XElement("HardwareEventNo", (ushort)BaseObject.HardwareEventIds.HardwareOnEventID_1), new XElement("State", 1)))))
                .Save(source);
            TestServerTx tx = Connected();
            // With read set and a file name, the next run replays that file instead of walking the
            // hardware table.
            tx.doc.read = true;
            tx.doc.fileName = source;
            string logFile = Path.Combine(dir, "check.xml");
            tx.SetupFileName(logFile);

            Thread run = new Thread(tx.GoReceiveThread) { IsBackground = true };
            run.Start();

            // The replay runs on its own thread, so a hung replay fails after 10 seconds instead
            // of blocking the test.
            Assert.True(run.Join(10000));
            // The delay reaches the surface as no hardware event, so three entries give two
            // events.
            Assert.Equal(2, surface.Events.Count);
            Assert.Equal(BaseObject.HardwareEventIds.HardwareFaderEventID_3, surface.Events[0].Key);
            // Gain 512 is 0x0200, sent low byte first.
            Assert.Equal(new byte[] { 0x00, 0x02 }, surface.Events[0].Value);
            Assert.Equal(BaseObject.HardwareEventIds.HardwareOnEventID_1, surface.Events[1].Key);
            XElement[] entries = XDocument.Load(logFile).Root.Elements().ToArray();
            Assert.Equal(new[] { "Fader 3", "Pause", "Slot 1 On Switch" }, entries.Select(e => (string)e.Element("Name")));
            XElement replayed = entries[2].Element("SwitchDatatype");
            Assert.Equal("ACK", (string)replayed.Attribute("Response"));
            Assert.Equal("ACK", (string)replayed.Attribute("Expected"));
            // The replay is one run: the next run is live again.
            Assert.False(tx.doc.read);
        }

        [Fact]
        public void ASecondRunFromFileGetsAFreshThread()
        {
            string source = Path.Combine(dir, "source.xml");
            new XDocument(new XElement("SurfaceTest",
                new XElement("Test0", new XElement("Name", "Slot 1 On Switch"),
                    new XElement("SwitchDatatype", new XAttribute("Response", "ACK"),
                        new XElement("HardwareEventNo", (ushort)BaseObject.HardwareEventIds.HardwareOnEventID_1), new XElement("State", 1)))))
                .Save(source);
            // The window without its WPF parts, its left server connected and its thread built as OnLoaded does.
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.LeftSurfaceTxServer = Connected();
            window.initLeftThreadServer();
            BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(MainWindow).GetField("leftWindowsFile", field).SetValue(window, source);
            typeof(MainWindow).GetField("LeftFileTextBox", field).SetValue(window, new TextBlock { Text = "source" });
            typeof(MainWindow).GetField("LeftTestRunFromFileButton", field).SetValue(window, new Button());
            // Each click must build a new thread, since a thread that has run cannot be started
            // again.
            ClickTwice(window, "LeftTestRunFromFileButton_Click", () => window.LeftSurfaceTxThread);

            Assert.Equal(2, surface.Events.Count);
            Assert.All(surface.Events, e => Assert.Equal(BaseObject.HardwareEventIds.HardwareOnEventID_1, e.Key));
        }

        [Fact]
        public void ASecondCentreRunWithoutAutomationGetsAFreshThread()
        {
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.CentreSurfaceTxServer = Connected();
            window.initCenterThreadServer();
            typeof(MainWindow).GetField("Start_Centre_Test_no_Auto", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, new Button());
            ClickTwice(window, "Start_Centre_Test_no_Auto_Click", () => window.CentreSurfaceTxThread);

            // Two runs, each giving two events for every hardware entry.
            Assert.Equal(2 * 2 * MainWindow.MainSurfaceHardware.Length, surface.Events.Count);
            Assert.False(window.CentreSurfaceTxServer.AutomationTests);
        }

        [Fact]
        public void NoServerOnThePortLeavesTheTesterUnconnected()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Nothing listens once the probe stops, so the connect is refused.
            int freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TestServerTx tx = new TestServerTx(null);

            tx.Connect("127.0.0.1", "Hello Right DALRIVIK8", freePort);

            // A refused connect leaves stream null rather than throwing.
            Assert.Null(tx.stream);
        }

        [Fact]
        public void ARunEndsWhenTheSurfaceGoesAway()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int shortPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            // A surface that greets, reads one message and closes, cutting the run short.
            Thread server = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    byte[] hello = System.Text.Encoding.ASCII.GetBytes("Hello from ecomixer01 leftmastersurface");
                    client.GetStream().Write(hello, 0, hello.Length);
                    client.GetStream().Read(new byte[1024], 0, 1024);
                }
                listener.Stop();
            }) { IsBackground = true };
            server.Start();
            TestServerTx tx = new TestServerTx(null);
            tx.Connect("127.0.0.1", "Hello Left DALRIVIK8", shortPort);
            tx.SetupFileName(Path.Combine(dir, "short.xml"));

            tx.GoReceiveThread();

            // Losing the connection ends the run and drops the stream.
            Assert.Null(tx.stream);
        }
    }
}
