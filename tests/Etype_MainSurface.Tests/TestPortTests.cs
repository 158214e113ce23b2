using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;
using Ids = Galritra.Objects.BaseObject.HardwareEventIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The test port of a left surface (6666), opened as the start-up thread opens it (new
    /// TestServer(dm)), with a test client connected from this machine.
    /// </summary>
    public sealed class TestPortFixture : IDisposable
    {
        public SurfaceFixture Surface { get; } = new SurfaceFixture();
        public FaderObj Fader { get; }
        public SwitchObj Switch { get; }
        private TcpClient client;
        private NetworkStream stream;
        public string Hello { get; private set; }
        public string HostName { get; } = "testhost-" + Guid.NewGuid().ToString("N");

        public TestPortFixture()
        {
            Fader = Surface.Add(new FaderObj(Surface.Dm), "TestPortFader", Ids.AnalogFader2);
            Fader.CalibrateFader(new FaderCalData.faderDataTable().Table_10dBs, 0);
            Switch = Surface.Add(new SwitchObj(Surface.Dm), "TestPortSwitch", Ids.CDC6_SelectButton3);
            Switch.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.Momentary;

            // The server's listen thread would end the test process if the port were taken.
            var probe = new TcpListener(IPAddress.Any, 6666);
            probe.Start();
            probe.Stop();

            // No window opens under test: the surface's window is only the holder of its
            // start-up parameters, which the launcher's /Name:LeftMasterSurface sets as MainWindow
            // does (read, then processed for the screen); they name the side and so the port.
            var window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.ProcessParameters = new StartupParameters { IpProcessName = "LeftMasterSurface", MachineHostName = HostName };
            window.ProcessParameters.ProcessForCurrentNode(0);
            Surface.Dm.MyMainWindows = window;
            Surface.Dm.DeviceServerID = window.ProcessParameters.DeviceServerID;

            // GoStartupThread's dynamics step (assignDynamics) comes next; Mono cannot compile it
            // (its WindowsBase has no Dispatcher.Invoke(Action)), so the start goes on to the test port.
            Type serverType = typeof(MainSurfaceDm).Assembly.GetType("Etype_MainSurface.TestServer", true);
            object server = Activator.CreateInstance(serverType, Surface.Dm);
            ((Thread)serverType.GetField("SurfaceRxThread").GetValue(server)).IsBackground = true;
            Connect();
        }

        private void Connect()
        {
            client = null;
            for (int attempt = 0; client == null; attempt++)
            {
                try
                {
                    client = new TcpClient();
                    client.Connect(IPAddress.Loopback, 6666);
                }
                catch (SocketException) when (attempt < 50)
                {
                    client = null;
                    Thread.Sleep(100);
                }
            }
            stream = client.GetStream();
            stream.ReadTimeout = 5000;
            Hello = Read();
        }

        /// <summary>
        /// The tester's end resets the connection (closed without lingering), and a tester
        /// connects again.
        /// </summary>
        public void ResetAndConnectAgain()
        {
            client.Client.LingerState = new LingerOption(true, 0);
            client.Client.Close();
            Connect();
        }

        public void Send(string xml)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(xml);
            stream.Write(bytes, 0, bytes.Length);
        }

        public string Read()
        {
            var buffer = new byte[1024];
            int count = stream.Read(buffer, 0, buffer.Length);
            return Encoding.ASCII.GetString(buffer, 0, count);
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    [CollectionDefinition("Test port")]
    public class TestPortCollection : ICollectionFixture<TestPortFixture>
    {
    }

    [Collection("Test port")]
    public class TestPortTests
    {
        private readonly TestPortFixture port;

        public TestPortTests(TestPortFixture fixture)
        {
            port = fixture;
        }

        private float FaderPosition => ((StateVarsGain)port.Fader.getSV((ushort)StateVariableIDs.FaderSvIds.Position)).Data;

        [Fact]
        public void FaderEvent_IsAcknowledged_AndMovesTheFader()
        {
            Assert.Equal("Hello from  " + port.HostName + " " + Globals.STR_LeftMasterSurfaceName, port.Hello);

            port.Send("<FaderDatatype><HardwareEventNo>" + (ushort)Ids.AnalogFader2 + "</HardwareEventNo><Gain>1023</Gain></FaderDatatype>");

            Assert.Equal("<ACK />", port.Read());
            Assert.Equal(10f, FaderPosition);
        }

        [Fact]
        public void BadXml_IsDropped_AndTheNextEventStillArrives()
        {
            float before = FaderPosition;

            port.Send("<FaderDatatype><HardwareEventNo>" + (ushort)Ids.AnalogFader2 + "</HardwareEventNo><Gain>10</Gain>");
            Thread.Sleep(300);
            port.Send("<SwitchDatatype><HardwareEventNo>" + (ushort)Ids.CDC6_SelectButton3 + "</HardwareEventNo><State>1</State></SwitchDatatype>");

            Assert.Equal("<ACK />", port.Read());
            Assert.Equal(before, FaderPosition);
            Assert.Equal(1, port.Switch.getSwitchStatus());
        }

        [Fact]
        public void A_reset_connection_leaves_the_port_open_for_the_next_tester()
        {
            port.ResetAndConnectAgain();

            Assert.Equal("Hello from  " + port.HostName + " " + Globals.STR_LeftMasterSurfaceName, port.Hello);
        }
    }
}
