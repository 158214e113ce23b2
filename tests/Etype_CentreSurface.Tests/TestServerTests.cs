/*
 * Two tests connect over loopback TCP to the centre surface's test server and check what it sends
 * back. The first starts TestServer on its fixed port 6667 and presses a mapped button through it.
 * The second runs TestServerRX's receive loop on a free port, on its own background thread. Both
 * give the device a MainWindow stub built without its constructor, so that the greeting can be
 * matched exactly. Every piece of shared state they change is saved first and put back in a
 * finally block, because the tests share the "CentreSurfaceDm" collection.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Galritra.Objects;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class TestServerTests
    {
        /// <summary>
        /// A non-public static property, read and written by reflection; its value is saved before
        /// the test changes it and restored afterwards.
        /// </summary>
        private static readonly PropertyInfo HardwareBootLocked = typeof(CentreSurfaceDm).GetProperty("HardwareBootLocked", BindingFlags.NonPublic | BindingFlags.Static);

        private static string Read(NetworkStream stream)
        {
            byte[] buffer = new byte[1024];
            // A single Read returns only what has arrived so far, up to 1024 bytes, so a reply
            // split across reads comes back in part. A closed connection gives 0 bytes and so an
            // empty string.
            int count = stream.Read(buffer, 0, buffer.Length);
            return Encoding.ASCII.GetString(buffer, 0, count);
        }

        /// <summary>
        /// The test port (6667) as AudioRackRunnin opens it (new TestServer(this)), just before it
        /// lifts the hardware boot lock; a client on this machine presses a surface button.
        /// </summary>
        [Fact]
        public void A_switch_event_sent_to_port_6667_is_acknowledged_and_reaches_its_button()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            SwitchObj button = dm.CreateSurfaceButton("TestPortButton", SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN, BaseObject.MonitorSwitchRef.MonitorSw_1, null, SwitchObj.SwitchModes.Momentary);
            // 60000 is just a key for HardwareEventMap, and its ushort value is the
            // HardwareEventNo written into the XML below; the entry is removed in the finally
            // block.
            BaseObject.HardwareEventIds id = (BaseObject.HardwareEventIds)60000;
            dm.HardwareEventMap.Add(id, button.Name);

            // The server's listen thread would end the test process if the port were taken.
            TcpListener probe = new TcpListener(IPAddress.Any, 6667);
            // Start throws SocketException if the port is already bound, so a taken port fails the
            // test here instead.
            probe.Start();
            probe.Stop();

            // The hello names the window's host and surface; no window opens under Mono.
            MainWindow previous = dm.MyMainWindows;
            // No constructor runs, so only the fields set below hold values; HostName and ipstring
            // are the two words that close the greeting.
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.HostName = "testhost";
            window.ipstring = "CentreMasterSurface";
            // The private MainWin field points back at the stub itself, so reads through it reach
            // the same values.
            typeof(MainWindow).GetField("MainWin", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, window);
            dm.MyMainWindows = window;
            bool bootLocked = (bool)HardwareBootLocked.GetValue(null);
            TcpClient client = null;
            try
            {
                // With throwOnError set to true, a missing type fails the test at once with a
                // TypeLoadException.
                Type serverType = typeof(CentreSurfaceDm).Assembly.GetType("Etype_CentreSurface.TestServer", true);
                object server = Activator.CreateInstance(serverType, dm);
                ((Thread)serverType.GetField("SurfaceRxThread").GetValue(server)).IsBackground = true;
                HardwareBootLocked.SetValue(null, false);

                // The exception filter swallows 50 failures with a 100 ms pause after each; the
                // 51st failed attempt (about 5 s in) lets its SocketException fail the test.
                for (int attempt = 0; client == null; attempt++)
                {
                    try
                    {
                        client = new TcpClient();
                        client.Connect(IPAddress.Loopback, 6667);
                    }
                    catch (SocketException) when (attempt < 50)
                    {
                        client = null;
                        Thread.Sleep(100);
                    }
                }
                NetworkStream stream = client.GetStream();
                // Without this timeout, a missing reply would block Read forever; with it, Read
                // throws after 5 s.
                stream.ReadTimeout = 5000;
                // The match is exact, including the two spaces before the host name.
                Assert.Equal("Hello from  testhost CentreMasterSurface", Read(stream));

                // A broken event is dropped; the next one still arrives.
                byte[] broken = Encoding.ASCII.GetBytes("<SwitchDatatype><HardwareEventNo>" + (ushort)id + "</HardwareEventNo>");
                stream.Write(broken, 0, broken.Length);
                // The pause keeps the unfinished fragment and the full event apart in time as two
                // writes.
                Thread.Sleep(300);
                byte[] press = Encoding.ASCII.GetBytes("<SwitchDatatype><HardwareEventNo>" + (ushort)id + "</HardwareEventNo><State>1</State></SwitchDatatype>");
                stream.Write(press, 0, press.Length);

                // Only the complete event is answered; had the fragment been answered too, this
                // read would see an extra reply.
                Assert.Equal("<ACK />", Read(stream));
                Assert.Equal(1, button.getSwitchStatus());
            }
            finally
            {
                client?.Close();
                // Restored even when an assert fails, so later tests in the collection see the
                // boot lock as it was.
                HardwareBootLocked.SetValue(null, bootLocked);
                dm.MyMainWindows = previous;
                dm.HardwareEventMap.Remove(id);
            }
        }

        /// <summary>
        /// A self tester that resets its connection (it is killed mid-run) is followed by the
        /// next one: the server greets it.
        /// </summary>
        [Fact]
        public void After_a_tester_resets_its_connection_the_next_one_is_greeted()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            MainWindow previous = dm.MyMainWindows;
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            window.HostName = "testhost";
            window.ipstring = "CentreMasterSurface";
            typeof(MainWindow).GetField("MainWin", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, window);
            dm.MyMainWindows = window;
            // A free port: the test port itself may still be held by the test above.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            object server = Activator.CreateInstance(typeof(CentreSurfaceDm).Assembly.GetType("Etype_CentreSurface.TestServerRX", true), dm, port);
            // Binds the instance method by name, which must take no arguments and return void.
            Action receive = (Action)Delegate.CreateDelegate(typeof(Action), server, "GoRecieveThread");
            // Off the test process's path: a receive thread that dies ends here, not the run.
            new Thread(() => { try { receive(); } catch (Exception) { } }) { IsBackground = true }.Start();
            try
            {
                TcpClient first = Connect(port);
                Assert.Equal("Hello from  testhost CentreMasterSurface", Read(first.GetStream()));
                // A reset, not a close: no linger.
                first.Client.LingerState = new LingerOption(true, 0);
                first.Client.Close();

                TcpClient next = Connect(port);
                next.GetStream().ReadTimeout = 5000;
                // A greeting on the second connection shows that the receive loop kept running
                // after the reset.
                Assert.Equal("Hello from  testhost CentreMasterSurface", Read(next.GetStream()));
                next.Close();
            }
            finally
            {
                dm.MyMainWindows = previous;
            }
        }

        /// <summary>
        /// Retries like the loop above: 51 attempts at most, with 100 ms between them; the loop
        /// ends only by returning or throwing.
        /// </summary>
        private static TcpClient Connect(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    TcpClient client = new TcpClient();
                    client.Connect(IPAddress.Loopback, port);
                    return client;
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
