/*
 * Lets the user pick one of this machine's IPv4 networks, sweeps that /24 for hosts, and lists
 * those whose names start with "ecomixer". OnLoaded starts the background doit thread. doit offers
 * the local addresses and waits for SelectedNetwork to set a flag. It then calls
 * ScanforNetworkDevices, which pings through NetworkBrowser.GetIpSingle and fetches each console's
 * info over TFTP into NetworkDevice objects. Results reach the list boxes through the Dispatcher,
 * while a timer mirrors NetworkBrowser.scancounter into the progress bar. Picking a server copies
 * its details into MainWindow's static fields and closes the window.
 */
using System;
using System.Net;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Net.Sockets;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Windows.Threading;

namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for ServerSelectWindow.xaml
    /// </summary>
    public partial class ServerSelectWindow : Window
    {
        /// <summary>
        /// Assigned only by the parameterless ScanforNetworkDevices. Every NetworkBrowser member
        /// used here is static.
        /// </summary>
        public NetworkBrowser NetworkObjects;
        /// <summary>
        /// Each console gets up to 60 seconds (60000 ms) to deliver its config info. Several
        /// consoles on one network therefore add up.
        /// </summary>
        private static readonly Int32 ConsoleInfoReceiveTimeoutMs = 60000; //milliseconds
        /// <summary>
        /// Host names are matched against this prefix over its full length, ignoring case. For
        /// example, "EcoMixer-2" matches, but "eco" does not.
        /// </summary>
        public static string STR_EcoMixerHostName = "ecomixer";
        private Thread DoitThread = null;
        public DispatcherTimer WindowCreateTimer = new DispatcherTimer();

        /// <summary>
        /// Lists the NetBIOS servers from getNetworkComputers and adds the local machine and
        /// matching consoles straight to ServerListBox. Because of that, it must run on the UI
        /// thread.
        /// </summary>
        public void ScanforNetworkDevices()
        {
            NetworkObjects = new NetworkBrowser();
            try
            {
                Console.WriteLine("\nScan For EcoMixers");
                foreach (string net in NetworkBrowser.getNetworkComputers())
                {
                    if (net.ToLower() == Dns.GetHostName().ToLower())
                    {
                        Console.WriteLine("\n>>>>>>>>>>>> Found Me       [{0}] On local Network <<<<<<<<<<<\n", net);
                        ServerListBox.Items.Add(net);
                    }
                    else if (string.Compare(net, 0, Galritra.Globals.STR_EcoMixerHostName, 0, 8, true) == 0)
                    {
                        Console.WriteLine("\n************ Found EcoMixer [{0}] On local Network *********\n", net);
                        ServerListBox.Items.Add(net);
                    }
                    else
                    {
                        Console.WriteLine("Found PC [{0}] On local Network", net);
                    }
                }
                Console.WriteLine("\n");
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred trying to access the network computers {0} ", ex);
            }
        }

        /// <summary>
        /// The address chosen in NetworkListBox. GetIpSingle keeps only its first three octets.
        /// </summary>
        private string NetworkAddress = "";
        /// <summary>
        /// Filled together with MyDevices, in the same order, by ScanforNetworkDevices.
        /// </summary>
        private System.Collections.Generic.List<string> networkDeviceNamesFoundOnScan = new List<string>(); 
        private System.Collections.Generic.List<NetworkDevice> MyDevices = new List<NetworkDevice>();

        public ServerSelectWindow()
        {
            InitializeComponent();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The Tick handler re-arms the timer itself, so the progress bar keeps refreshing
            // about every 20 ms.
            WindowCreateTimer.Interval = TimeSpan.FromMilliseconds(20);
            WindowCreateTimer.Tick += new EventHandler(WindowCreateTimerAction);
            // A background thread does not keep the process alive after the window closes.
            DoitThread = new Thread(doit) { IsBackground = true };
            DoitThread.Start();
        }
        private void WindowCreateTimerAction(object sender, EventArgs e)
        {
            // Queued at ContextIdle priority so that the progress update yields to input and
            // layout work.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(
                delegate()
                {
                    Scanning.Value = NetworkBrowser.scancounter;
                }));
            WindowCreateTimer.Start();
        }
        /// <summary>
        /// Set on the UI thread and polled once a second by the doit thread. Nothing shown resets
        /// it, so a later doit skips listing addresses and rescans the chosen network.
        /// </summary>
        bool SelectedNetworkFlag = false;
        private void SelectedNetwork(object sender, SelectionChangedEventArgs e)
        {
            NetworkAddress = (sender as ListBox).SelectedItem.ToString();
            SelectedNetworkFlag = true;
        }

        /// <summary>
        /// Finds the device whose HostName equals the chosen name and copies four of its values
        /// into MainWindow statics. TryGetValue writes null for any key the console did not send.
        /// </summary>
        private void SelectedServer(object sender, SelectionChangedEventArgs e)
        {
            MainWindow.CDC_ServerName = (sender as ListBox).SelectedItem.ToString();
            for (int i = 0; i < MyDevices.Count; i++)
            {
                if (MyDevices[i].HostName == MainWindow.CDC_ServerName)
                {
                    MyDevices[i].NetworkDeviceInfo.TryGetValue("Channels", out MainWindow.ChannelsOut);
                    MyDevices[i].NetworkDeviceInfo.TryGetValue("Type Short", out MainWindow.ConsoleType);
                    MyDevices[i].NetworkDeviceInfo.TryGetValue("Busses", out MainWindow.BussOut);
                    MyDevices[i].NetworkDeviceInfo.TryGetValue("LCR", out MainWindow.LcrOut);
                    Close();
                }
            }
            // The window closes whether or not a matching device was found.
            Close();
        }
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Exit stores "local" as the server name.
            MainWindow.CDC_ServerName = "local";
            Close();
        }

        /// <summary>
        /// Clears both lists, resets progress and starts a fresh doit thread. Because
        /// SelectedNetworkFlag is already true, the new thread goes straight to scanning the
        /// previously selected network. Thread.Sleep here blocks the UI thread for one second.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(new System.Action(() => { ServertextBox.Opacity = 1; ServerListBox.Opacity = 1; }));
            Dispatcher.Invoke(new System.Action(() => { ServerListBox.Items.Clear(); ServertextBox.Items.Clear(); }));
            NetworkBrowser.scancounter = 0;
            DoitThread = null;
            Thread.Sleep(1000);
            DoitThread = new Thread(doit) { IsBackground = true };
            DoitThread.Start();
            WindowCreateTimer.Start();
         }


        /// <summary>
        /// Fills EcoList with console host names and DevList with their parsed devices. Only
        /// EcoList is cleared on entry, so DevList keeps entries from earlier scans.
        /// </summary>
        public void ScanforNetworkDevices(ref List<string> EcoList, ref List<NetworkDevice> DevList)
        {
            string ServerName = "";
            // _pool is static with a count of 1, so only one scan runs at a time across all
            // instances of this window.
            _pool.WaitOne();
            EcoList.Clear();
            List<IPHostEntry> returnOfList = new List<IPHostEntry>();

            // Pings .1 to .254 in NetworkAddress's /24 and returns the hosts that replied, with
            // lowercased names.
            NetworkBrowser.GetIpSingle(ref returnOfList, ref NetworkAddress);

            try
            {
                foreach (IPHostEntry net in returnOfList)
                {
                    foreach (IPAddress lan in net.AddressList)
                    {
                        // ServerName takes the host name of the entry once it has an IPv4 address.
                        if(lan.AddressFamily == AddressFamily.InterNetwork)
                        {
                            var ip = lan.ToString();
                            ServerName = net.HostName;
                        }
                    }
                    // This machine is logged but never added to the results.
                    if (ServerName.ToLower() == Dns.GetHostName().ToLower())
                    {
                        Console.WriteLine("Found Me       [{0}] On local Network", ServerName);
                    }
                    else if (string.Compare(ServerName, 0, STR_EcoMixerHostName, 0, STR_EcoMixerHostName.Length, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        Console.WriteLine("Found EcoMixer [{0}] On local Network", ServerName);
                        try
                        {
                            XDocument consoleInfoDoc;
                            // Only a successful download is parsed. Documents that ParseXmlDoc
                            // rejects are dropped silently.
                            if(ConsoleTftpClient.DownloadConfigInfo(ServerName, out consoleInfoDoc, ConsoleInfoReceiveTimeoutMs)){
                                Console.WriteLine("+++ Received ConsoleInfo from {0}", ServerName);
                                var dev = NetworkDevice.ParseXmlDoc(consoleInfoDoc);
                                if (dev != null)
                                {
                                    dev.HostName = ServerName;
                                    EcoList.Add(ServerName);
                                    DevList.Add(dev);
                                }
                            }
                            else
                            {
                                Console.WriteLine("not done");
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Exception parsing ConsoleInfo received from {0}: {1}", ServerName, ex);
                        }
                    }
                }
                Console.WriteLine("\n");
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred trying to access the network computers {0} ", ex);
                // A failure outside the per-console try empties EcoList, so doit adds nothing to
                // the list.
                EcoList.Clear();
            }
            _pool.Release(1);
            returnOfList = null;
        }

        /// <summary>
        /// Static, so it is shared by every ServerSelectWindow.
        /// </summary>
        private static Semaphore _pool = new Semaphore(1, 1);
        /// <summary>
        /// The synchronous Dispatcher.Invoke below reads ipBase before the next loop iteration
        /// overwrites it.
        /// </summary>
        private string ipBase;

        /// <summary>
        /// Thread body. It lists the local addresses, waits for a network choice, runs the scan and
        /// then posts the results to the list boxes.
        /// </summary>
        private void doit()
        {
            WindowCreateTimer.Start();
            if (!SelectedNetworkFlag)
            {
                Dispatcher.Invoke(new System.Action(() => { ServerListBox.Opacity = 0.2; ServertextBox.Opacity = 0.2; }));
                // Each IPv4 address of this machine is offered as a network to scan.
                IPHostEntry Machine = Dns.GetHostEntry(Dns.GetHostName());
                AutoResetEvent waiter = new AutoResetEvent(false);

                foreach (IPAddress lan in Machine.AddressList)
                {
                    if (lan.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipBase = lan.ToString();
                        Dispatcher.Invoke(new System.Action(() => { NetworkListBox.Items.Add(ipBase); }));
                    }
                }
            }
            // Checks once a second until the user picks a network.
            do
            {
                Thread.Sleep(1000);
            } while (SelectedNetworkFlag != true);

            Dispatcher.Invoke(new System.Action(() => NetworkListBox.Opacity = 0.2));
            Dispatcher.Invoke(new System.Action(() => { ServerListBox.Opacity = 1.0; ServertextBox.Opacity = 1.0; }));
            // Runs on this background thread. It can take minutes: 254 pings with a 5 s timeout,
            // plus up to 60 s per console.
            ScanforNetworkDevices(ref networkDeviceNamesFoundOnScan ,ref  MyDevices);
            if (networkDeviceNamesFoundOnScan.Count != 0)
            {
                // 1000 is the marker for a finished scan with results. When nothing is found, the
                // counter keeps its wrapped progress value.
                NetworkBrowser.scancounter = 1000;
                foreach (string OutConsole in networkDeviceNamesFoundOnScan)
                {
                    Console.WriteLine(OutConsole);

                    // MainWindow.ConsoleType serves as a scratch value here. It ends up holding
                    // the Type Short of the last device whose host matches OutConsole.
                    for (int i = 0; i < MyDevices.Count; i++)
                    {
                        if (MyDevices[i].HostName == OutConsole)
                        {
                            MyDevices[i].NetworkDeviceInfo.TryGetValue("Type Short", out MainWindow.ConsoleType);
                        }
                    }
                    // Invoke is synchronous, so the ConsoleType read inside belongs to this
                    // iteration.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new ThreadStart(delegate
                    {
                        ServerListBox.Items.Add(OutConsole);
                        ServertextBox.Items.Add(MainWindow.ConsoleType);
                    }));
                }
            }
        }
    }
}
