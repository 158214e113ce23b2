/*
 * Drives tests of three mixer surfaces, left, centre and right, each with its own TestServerTx and
 * receive thread. OnLoaded queues a network scan that fills both host lists, then creates the
 * servers and unstarted threads that the other handlers use without null checks. Picking a host
 * resolves it to an address. Left and centre then connect to that one address on ports 6666 and
 * 6667, and right connects to its own address on 6668. Each live or file-replay start checks that
 * its thread is idle and its stream is set, rebuilds the thread, names a timestamped log and
 * starts it.
 */
using Galritra.Objects;
using ConsoleLauncher;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Windows.Threading;


namespace SurfaceSelfTester
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Connection and test runner for the left surface. The handlers treat a null stream on it
        /// as not connected. OnLoaded creates it, and initLeftThreadServer creates it again only if
        /// it is still null.
        /// </summary>
        public TestServerTx LeftSurfaceTxServer;
        /// <summary>
        /// Receive thread for the left server. A Thread object can be started only once, so each
        /// run replaces it before calling Start. Between runs it holds either the unstarted thread
        /// from OnLoaded or the last finished one, and IsAlive is false for both.
        /// </summary>
        public Thread LeftSurfaceTxThread;
        /// <summary>
        /// Centre runner. It connects to the same address as the left one, resolvedIPAddress, but
        /// on port 6667.
        /// </summary>
        public TestServerTx CentreSurfaceTxServer;
        /// <summary>
        /// Rebuilt before each centre run, like the left thread.
        /// </summary>
        public Thread CentreSurfaceTxThread;
        /// <summary>
        /// Right runner. It has its own host list and address, resolvedIPAddressRight, and uses
        /// port 6668.
        /// </summary>
        public TestServerTx RightSurfaceTxServer;
        /// <summary>
        /// Rebuilt before each right run, like the left thread.
        /// </summary>
        public Thread RightSurfaceTxThread;


        public NetworkBrowser NetworkObjects;
        /// <summary>
        /// Address picked in the left/centre host list and used by both connections in
        /// Button_Connect_Click. It stays null until a selection resolves, and it is set back to
        /// null when a resolution fails.
        /// </summary>
        private IPAddress resolvedIPAddress;
        /// <summary>
        /// Address picked in the right host list and used only by Button_Connect_Right_Click. It is
        /// null until a selection resolves and after one fails.
        /// </summary>
        private IPAddress resolvedIPAddressRight;
        /// <summary>
        /// Full paths of the XML files picked for replay, one per surface. Each is null before any
        /// pick and after a cancelled dialog, and it is passed unchanged to doc.fileName when that
        /// surface's replay starts.
        /// </summary>
        private string CenterWindowsFile;
        private string leftWindowsFile;
        private string RightWindowsFile;
        /// <summary>
        /// Name of this machine. The scan compares it case-insensitively with each host it finds so
        /// it can log the local PC separately.
        /// </summary>
        private string myHostName;

        

        /// <summary>
        /// Loads the XAML, records the host name, and disables the right connect and right start
        /// buttons. Servers and threads are not built here; that waits for OnLoaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
              myHostName = System.Net.Dns.GetHostName();

            // The right connect button and the right start button begin disabled.
            this.ConnectButtonRight.IsEnabled = false;
            Start_Right_Test.IsEnabled = false;
        }





        /// <summary>
        /// Runs once the window has loaded. It shows the searching text, queues the scan, and then
        /// builds the three servers and their unstarted threads. The start, connect and exit
        /// handlers all dereference these objects, so they depend on this having run.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Searchlabel.Content = "Searching for hosts ...";
            // ContextIdle ranks below Render, so the dispatcher draws the label before the scan
            // starts. The scan then runs on the UI thread and holds it until
            // GetLocalNetworkComputers returns.
            Dispatcher.BeginInvoke(new Action(() => SearchNetwork()), DispatcherPriority.ContextIdle, null);
            // Creates a fresh server for each surface. The init methods below then find these
            // non-null and only build threads.
            LeftSurfaceTxServer = new TestServerTx(this);
            CentreSurfaceTxServer = new TestServerTx(this);
            RightSurfaceTxServer = new TestServerTx(this);


            // The threads are built but not started, so the first IsAlive check in a start handler
            // reads false instead of failing on null.
            initLeftThreadServer();
            initCenterThreadServer();
            initRightThreadServer();
        }

        /// <summary>
        /// Wraps the scan so that any exception from it is only traced. That includes one from
        /// GetLocalNetworkComputers, which is called outside the scan's own try. In that case the
        /// scan's finally never runs, so the searching label stays on screen.
        /// </summary>
        private void SearchNetwork()
        {
          try
            {
                ScanforNetworkDevices();
            }
            catch(Exception e)
            {
                // Logs the current time and the exception message only, without a stack trace.
                Trace.TraceInformation(string.Format("{0} Exception in Startup: {1} ",DateTime.Now.ToString(), e.Message));
            }
        }




        /// <summary>
        /// Creates the left server if it is null, then always builds a new named thread on that
        /// server's GoReceiveThread. The thread is returned unstarted, so callers can set the log
        /// name and flags before GoReceiveThread begins.
        /// </summary>
        public void initLeftThreadServer()
        {
            if (LeftSurfaceTxServer == null)
                LeftSurfaceTxServer = new TestServerTx(this);


            // The name LeftSurface appears in debuggers. The priority given is the default one,
            // set explicitly.
            LeftSurfaceTxThread = new Thread(new ThreadStart(LeftSurfaceTxServer.GoReceiveThread))
            {
                Name = "LeftSurface",
                Priority = ThreadPriority.Normal
            };
        }
        /// <summary>
        /// Same as initLeftThreadServer but for the centre server, with a thread named
        /// CentreSurface.
        /// </summary>
        public void initCenterThreadServer()
        {
            if (CentreSurfaceTxServer == null)
                CentreSurfaceTxServer = new TestServerTx(this);


            CentreSurfaceTxThread = new Thread(new ThreadStart(CentreSurfaceTxServer.GoReceiveThread))
            {
                Name = "CentreSurface",
                Priority = ThreadPriority.Normal
            };
        }
        /// <summary>
        /// Same again for the right server, with a thread named RightSurface.
        /// </summary>
        public void initRightThreadServer()
        {
            if (RightSurfaceTxServer == null)
                RightSurfaceTxServer = new TestServerTx(this);


            RightSurfaceTxThread = new Thread(new ThreadStart(RightSurfaceTxServer.GoReceiveThread))
            {
                Name = "RightSurface",
                Priority = ThreadPriority.Normal
            };
        }
        /// <summary>
        /// Closes all three servers when the window is closing. It leaves e.Cancel unset, so the
        /// close goes ahead. The servers must already exist, which OnLoaded ensures.
        /// </summary>
        private void OnExit(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LeftSurfaceTxServer.close();
            CentreSurfaceTxServer.close();
            RightSurfaceTxServer.close();
        }







        /// <summary>
        /// Appends text to one of three output panels. The type argument is the surface's port
        /// number, as passed to Connect: 6666 for left, 6667 for centre and 6668 for right. Any
        /// other value, such as 0, goes to the left panel. The work is queued with BeginInvoke, so
        /// a non-UI thread can call this, and it returns before the text appears.
        /// </summary>
        public void updateTextWindow(String st, Int32 type)
        {
            switch (type)
            {
                case 6666:
                    // Appends queued at the same priority run in the order they were queued, so
                    // text from one caller stays in sequence. ScrollToEnd keeps the newest text in
                    // view.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            LeftOutputStatus.AppendText(st);
                            LeftOutputStatus.ScrollToEnd();
                            LeftOutputStatus.UpdateLayout();
                        })
                        );
                    break;

                case 6667:
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            CentreOutputStatus.AppendText(st);
                            CentreOutputStatus.ScrollToEnd();
                            CentreOutputStatus.UpdateLayout();
                        })
                        );
                    break;

                case 6668:
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                        () =>
                        {
                            RightOutputStatus.AppendText(st);
                            RightOutputStatus.ScrollToEnd();
                            RightOutputStatus.UpdateLayout();
                        })
                        );
                    break;

                // Unknown codes fall back to the left panel, so their text is not lost.
                default:
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
                        () => 
                        {
                            LeftOutputStatus.AppendText(st);
                            LeftOutputStatus.ScrollToEnd();
                            LeftOutputStatus.UpdateLayout();
                        })
                        );
                    break;
            }

        }


        /// <summary>
        /// Turns a host name or address string into one IPAddress. A literal address is used as it
        /// is. Otherwise DNS is queried: a single result is taken whatever its family, and from
        /// several results the first IPv4 one is taken. On failure, including a DNS exception, it
        /// returns false and the out value is null. The callers in this window ignore the return
        /// value and run into that null instead.
        /// </summary>
        public static Boolean GetResolvedConnecionIPAddress(String serverNameOrURL, out IPAddress resolvedIPAddress)
        {
            Boolean result = false;
            IPHostEntry hostEntry = null;
            IPAddress ipAddress = null;


            // Example: a dotted IPv4 string parses and returns true at once. A plain host name
            // goes to DNS, and if DNS returns one IPv6 and one IPv4 address, the loop below picks
            // the IPv4 one.
            try
            {
                // Parse the entry as an IP address
                if (!IPAddress.TryParse(serverNameOrURL, out ipAddress))
                {
                    // Not an IP address, so let's query DNS to resolve to the IP.
                    hostEntry = Dns.GetHostEntry(serverNameOrURL);
                    // A null entry, a null list or an empty list leaves result false and ipAddress
                    // null, the value TryParse left after failing.
                    if ((hostEntry != null) &&
                        (hostEntry.AddressList != null) &&
                        (hostEntry.AddressList.Length > 0))
                    {
                        // With exactly one address there is no family check, so an IPv6-only host
                        // still returns true with its IPv6 address.
                        if (hostEntry.AddressList.Length == 1)
                        {
                            ipAddress = hostEntry.AddressList[0];
                            result = true;
                        }
                        else
                        {
                            // There are more than one addresses registered to this host or URL.
                            // Let's get the 1st IPV4 InterNetwork address from the list.
                            foreach (IPAddress addressEntry in hostEntry.AddressList)
                            {
                                // InterNetwork means IPv4. If no entry matches, the loop ends with
                                // result still false and ipAddress null.
                                if (addressEntry.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    ipAddress = addressEntry;
                                    result = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // It was a Raw IP Address entry, so just use it.
                    result = true;
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Assigning in finally sets the out parameter on every path, including after the
                // swallowed exception, where it stays null.
                resolvedIPAddress = ipAddress;
            }

            // True only for a parsed literal or a DNS result that was chosen above.
            return result;
        }



        /// <summary>
        /// Rebuilds both host lists from a local network scan. Every host found goes into both
        /// lists. The three branches differ only in the console message: one for this machine, one
        /// for names matching Galritra.Globals.STR_EcoMixerHostName, and one for any other PC.
        /// </summary>
        public void ScanforNetworkDevices()
        {
            // Clearing removes the current selections, which raises the selection handlers with a
            // null SelectedValue. Their catch blocks handle the resulting exception.
            EcoMixerSelect.Items.Clear();
            EcoMixerSelectRight.Items.Clear();

            // The scan runs outside the try. If it throws, the catch and finally here are skipped
            // and SearchNetwork traces the error.
            List<IPHostEntry> scannedDeviceList = NetworkBrowser.GetLocalNetworkComputers();
            try
            {
                Console.WriteLine("\nScan For EcoMixers");
                foreach (IPHostEntry hostInfo in scannedDeviceList)
                {
                    string item = hostInfo.HostName.ToString();
                    // Both names are lowered first, so MYPC and mypc both count as this machine.
                    if (item.ToLower() == myHostName.ToLower())
                    {
                        Console.WriteLine("\n>>>>>>>>>>>> Found Me       [{0}] On local Network <<<<<<<<<<<\n", item);
                        EcoMixerSelect.Items.Add(item);
                        EcoMixerSelectRight.Items.Add(item);
                    }
                    else
                    {
                        // Compares at most the first 8 characters of each name, ignoring case, and
                        // 0 means equal. A host whose first 8 characters match the first 8 of
                        // STR_EcoMixerHostName in any case is logged as an EcoMixer.
                        if (String.Compare(item, 0, Galritra.Globals.STR_EcoMixerHostName, 0, 8, true) == 0)
                        {
                            Console.WriteLine("\n************ Found EcoMixer [{0}] On local Network *********\n", item);
                            EcoMixerSelect.Items.Add(item);
                            EcoMixerSelectRight.Items.Add(item);
                        }
                        else
                        {
                            // Hosts that match neither check are still offered for selection.
                            Console.WriteLine("Found PC [{0}] On local Network", item);
                            EcoMixerSelect.Items.Add(item);
                            EcoMixerSelectRight.Items.Add(item);

                        }
                    }
                }
                Console.WriteLine("\n");
            }
            catch (Exception e)
            {
                Console.WriteLine("An error occurred trying to access the network computers {0} ", e);

            }
            finally
            {
                // Clears the searching text after a normal scan or after an exception inside the
                // loop.
                Searchlabel.Content = "";

            }

        }

        /// <summary>
        /// Handles a pick in the left/centre host list. It shows the chosen name, resolves it into
        /// resolvedIPAddress for Button_Connect_Click, and shows the resulting address.
        /// </summary>
        private void ComboBox_SelectionServer(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                Object selectedItem = EcoMixerSelect.SelectedValue;
                // After a rescan clears the list, SelectedValue is null and ToString throws here.
                // The catch only logs, so the text boxes keep their old contents.
                String serverName = selectedItem.ToString();
                ServerName.Text = serverName;
                // A name that fails to resolve sets resolvedIPAddress to null, and the next line
                // then throws. At that point the name box has already changed, but the address box
                // keeps its old text.
                MainWindow.GetResolvedConnecionIPAddress(serverName, out resolvedIPAddress);
                ServerIp.Text = resolvedIPAddress.ToString();


            }
            catch (Exception err)
            {
                Console.WriteLine("Thrown when refreshing devices(left/center) combobox");
                    ;
            }

        }





        /// <summary>
        /// Connects the left and centre servers to the one address in resolvedIPAddress: left on
        /// port 6666 and centre on 6667, each with its own greeting string. A surface whose stream
        /// is already set is skipped, so if only left is connected, a click connects only centre.
        /// With both connected, it shows a message and does nothing.
        /// </summary>
        private void Button_Connect_Click(object sender, RoutedEventArgs e)
        {


            // The non-short-circuit | evaluates both checks, and the block runs if either stream
            // is null.
            if (LeftSurfaceTxServer.stream == null | CentreSurfaceTxServer.stream == null)
            {
                try
                {
                    // If no host has been resolved, resolvedIPAddress is null and ToString throws
                    // a NullReferenceException, which the catch reports as the surface not being
                    // found. Only that exception type is caught; any other exception from Connect
                    // propagates out of the handler.
                    if (LeftSurfaceTxServer.stream == null)
                        LeftSurfaceTxServer.Connect(resolvedIPAddress.ToString(), "Hello Left DALRIVIK8", 6666);

                }
                catch (NullReferenceException err)
                {
                    MessageBox.Show("Left Surface Not Found");
                }
                try
                {
                    // A separate try means a failure on the left still lets the centre attempt
                    // run.
                    if (CentreSurfaceTxServer.stream == null)
                        CentreSurfaceTxServer.Connect(resolvedIPAddress.ToString(), "Hello Centre DALRIVIK8", 6667);
                }
                catch (NullReferenceException err)
                {
                    MessageBox.Show("Center Surface Not Found");
                }
            }
            else
                MessageBox.Show("Already connected to CENTER or LEFT surface\nPlease end the current connection before starting a new one");
        }



        /// <summary>
        /// Starts a live left run. It needs the left thread to be not alive and the left stream to
        /// be set. When a check fails, a message says which one.
        /// </summary>
        private void Start_Left_Test_Click(object sender, RoutedEventArgs e)
        {
            // IsAlive is false both for the unstarted thread from OnLoaded and for a thread whose
            // earlier run has ended.
            if (!LeftSurfaceTxThread.IsAlive)
            {
                if (LeftSurfaceTxServer.stream != null)
                {
                    // initLeftThreadServer builds a named thread, and the next line replaces it
                    // with an unnamed thread on the same GoReceiveThread. The second thread is the
                    // one that starts.
                    initLeftThreadServer();
                    LeftSurfaceTxThread = new Thread(new ThreadStart(LeftSurfaceTxServer.GoReceiveThread));
                    // Here hh is the 12-hour clock and tt is the AM/PM marker. At 14:05:09 on 3
                    // March 2024, for example, the name is
                    // LeftDALRIVIK8-2024-03-03_02-05-09-PM.xml.
                    string filename = string.Format("LeftDALRIVIK8-{0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    // The log name is set before Start, so the run uses it from the beginning.
                    LeftSurfaceTxServer.SetupFileName(filename);
                    // Turns the button green when the run starts; this handler never sets it back.
                    Start_Left_Test.Background = Brushes.Green;
                    LeftSurfaceTxThread.Start();
                }
                else
                MessageBox.Show("Left suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Left screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Centre version of the live test, with the automation switches.
        /// </summary>
        private void Start_Centre_Test_Click(object sender, RoutedEventArgs e)
        {
            // Passes its own button, so only that button turns green, and passes true for
            // AutomationTests.
            StartCentreTest(Start_Centre_Test, true);
        }

        /// <summary>
        /// Starts a centre run without the automation switches.
        /// </summary>
        private void Start_Centre_Test_no_Auto_Click(object sender, RoutedEventArgs e)
        {
            // Same start path, with AutomationTests false.
            StartCentreTest(Start_Centre_Test_no_Auto, false);
        }

        /// <summary>
        /// AutomationTests is set before the thread starts, and that choice applies to the whole
        /// run.
        /// </summary>
        private void StartCentreTest(Button startButton, bool automationTests)
        {
            // Same checks as the left start: the centre thread must not be alive and the centre
            // stream must be set.
            if (!CentreSurfaceTxThread.IsAlive)
            {
                if (CentreSurfaceTxServer.stream != null)
                {
                    initCenterThreadServer();
                    string filename = string.Format("CentreDALRIVIK8-{0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    CentreSurfaceTxServer.SetupFileName(filename);
                    // startButton is the button that was clicked, so each of the two centre start
                    // buttons shows its own state.
                    startButton.Background = Brushes.Green;
                    CentreSurfaceTxServer.AutomationTests = automationTests;
                    CentreSurfaceTxThread.Start();
                }
                else
                MessageBox.Show("Center suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Center screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Live right run, following the same steps as the centre start but without the
        /// AutomationTests flag. Start_Right_Test is disabled in the constructor.
        /// </summary>
        private void Start_Right_Test_Click(object sender, RoutedEventArgs e)
        {
            if (!RightSurfaceTxThread.IsAlive)
            {
                if (RightSurfaceTxServer.stream != null)
                {
                    initRightThreadServer();
                    // The stamp uses hh with tt, a 12-hour clock plus an AM/PM marker. Two runs
                    // exactly 12 hours apart on the same day therefore differ only in that marker.
                    string filename = string.Format("RightDALRIVIK8-{0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    RightSurfaceTxServer.SetupFileName(filename);
                    Start_Right_Test.Background = Brushes.Green;
                    RightSurfaceTxThread.Start();
                }
                else
                MessageBox.Show("Right suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Right screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Connects only the right server, to resolvedIPAddressRight on port 6668. A null address
        /// raises a NullReferenceException, reported as the right surface not being found. If a
        /// stream already exists, the already-connected message is shown instead.
        /// </summary>
        private void Button_Connect_Right_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (RightSurfaceTxServer.stream == null)
                    RightSurfaceTxServer.Connect(resolvedIPAddressRight.ToString(), "Hello Right DALRIVIK8", 6668);
                else
                    MessageBox.Show("Already connected to RIGHT surface\nPlease end connection before starting a new one");
            }
            catch (NullReferenceException err)
            {
                MessageBox.Show("Right Surface Not Found");
            }
        }

        /// <summary>
        /// Right-hand version of ComboBox_SelectionServer. It writes to resolvedIPAddressRight and
        /// the right text boxes.
        /// </summary>
        private void ComboBox_SelectionServerRight(object sender, SelectionChangedEventArgs e)
        {
            // Reading SelectedValue here, outside the try, cannot throw. A null value only throws
            // at ToString inside the try, so an empty selection after a rescan is still caught.
            Object selectedItem = EcoMixerSelectRight.SelectedValue;

            try
            {

                String serverName = selectedItem.ToString();
                ServerNameRight.Text = serverName;
                MainWindow.GetResolvedConnecionIPAddress(serverName, out resolvedIPAddressRight);
                // A failed resolution leaves resolvedIPAddressRight null, so this line throws and
                // the address box keeps its old text.
                ServerIpRight.Text = resolvedIPAddressRight.ToString();


            }
            catch (Exception err)
            {
                Console.WriteLine("Thrown when refreshing connected devices (right combo box)");
                ;
            }
        }
        /// <summary>
        /// Rescan button. It shows the searching text and queues SearchNetwork on the UI thread.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Searchlabel.Content = "Searching for hosts ...";
            // This overload queues at Normal priority, which the dispatcher runs ahead of Render,
            // unlike the ContextIdle used in OnLoaded. Thread.Yield runs on the UI thread here and
            // only gives up the rest of its time slice.
            this.Dispatcher.BeginInvoke(new Action(() => { Thread.Yield(); SearchNetwork();  }), null);
        }

        /// <summary>
        /// Shared handler for the three file buttons, told apart by the Name of e.Source. A pick
        /// stores the full path and shows only the name, without folder or extension. Cancelling
        /// stores null and empties the text box, because Path.GetFileNameWithoutExtension returns
        /// null for null.
        /// </summary>
        private void FileSelectButton_Click(object sender, RoutedEventArgs e)
        {
            // The event source must be a Button: otherwise the as cast yields null and item.Name
            // throws.
            var item = e.Source as Button;
            // A source whose Name is none of the three cases does nothing.
            switch (item.Name)
            {
                case "LeftFileSelectButton":
                    // A cancelled dialog replaces any earlier left pick with null.
                    leftWindowsFile = selectFile();
                    LeftFileTextBox.Text = Path.GetFileNameWithoutExtension(leftWindowsFile);
                    break;
                case "CenterFileSelectButton":
                    CenterWindowsFile = selectFile();
                    CenterFileTextBox.Text = Path.GetFileNameWithoutExtension(CenterWindowsFile);
                    break;
                case "RightFileSelectButton":
                    RightWindowsFile = selectFile();
                    RightFileTextBox.Text = Path.GetFileNameWithoutExtension(RightWindowsFile);
                    break;
            }
        }

        /// <summary>
        /// Replays a test from the selected left file. doc.read and doc.fileName are set before the
        /// thread starts, so the run reads from that file. Like the live test, each run gets a
        /// fresh thread from initLeftThreadServer.
        /// </summary>
        private void LeftTestRunFromFileButton_Click(object sender, RoutedEventArgs e)
        {
            
            // Replay uses the same checks as the live left start: the thread is not alive and the
            // stream is set.
            if (!LeftSurfaceTxThread.IsAlive)
            {
                if (LeftSurfaceTxServer.stream != null)
                {
                    initLeftThreadServer();
                    LeftSurfaceTxServer.doc.read = true;
                    // leftWindowsFile is null if no file was picked or the last dialog was
                    // cancelled, and that null is passed on unchanged.
                    LeftSurfaceTxServer.doc.fileName = leftWindowsFile;
                    // The text-box name is placed directly into the format string, and only {0} is
                    // filled, with the same time stamp as the live logs. For a box showing run1,
                    // the log name is the fixed text with run1, then the stamp and .xml. Calling
                    // GetFileNameWithoutExtension again strips one more dot suffix, so a box
                    // showing run1.v2 gives run1.
                    string filename = string.Format("CounterPart Check TestLog of file "+Path.GetFileNameWithoutExtension(LeftFileTextBox.Text)+" Time now {0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    LeftSurfaceTxServer.SetupFileName(filename);
                    // Turns the replay button green when the run starts; this handler does not
                    // reset it.
                    LeftTestRunFromFileButton.Background = Brushes.Green;
                    LeftSurfaceTxThread.Start();
                }
                else
                    MessageBox.Show("Left suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Left screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Centre replay. It also sets AutomationTests true before starting, and it builds a fresh
        /// thread in the same way as the left replay.
        /// </summary>
        private void CenterTestRunFromFileButton_Click(object sender, RoutedEventArgs e)
        {

            // Centre replay uses the same checks as the centre live start.
            if (!CentreSurfaceTxThread.IsAlive)
            {
                if (CentreSurfaceTxServer.stream != null)
                {
                    initCenterThreadServer();
                    CentreSurfaceTxServer.doc.read = true;
                    // CenterWindowsFile is null after a cancelled pick and is passed on unchanged.
                    CentreSurfaceTxServer.doc.fileName = CenterWindowsFile;
                    string filename = string.Format("CounterPart Check TestLog of file " + Path.GetFileNameWithoutExtension(CenterFileTextBox.Text) +" Time now {0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    CentreSurfaceTxServer.SetupFileName(filename);
                    CenterTestRunFromFileButton.Background = Brushes.Green;
                    // There is no replay path with this flag set to false.
                    CentreSurfaceTxServer.AutomationTests = true;
                    CentreSurfaceTxThread.Start();
                }
                else
                    MessageBox.Show("Center suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Center screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Right replay. It follows the same order as the left replay: fresh thread, read flag,
        /// source file, log name, then thread start.
        /// </summary>
        private void RightTestRunFromFileButton_Click(object sender, RoutedEventArgs e)
        {
            // Right replay uses the same checks as the right live start.
            if (!RightSurfaceTxThread.IsAlive)
            {
                if (RightSurfaceTxServer.stream != null)
                {
                    initRightThreadServer();
                    RightSurfaceTxServer.doc.read = true;
                    // RightWindowsFile is null after a cancelled pick and is passed on unchanged.
                    RightSurfaceTxServer.doc.fileName = RightWindowsFile;
                    string filename = string.Format("CounterPart Check TestLog of file " + Path.GetFileNameWithoutExtension(RightFileTextBox.Text) + " Time now {0:yyyy-MM-dd_hh-mm-ss-tt}.xml", DateTime.Now);
                    RightSurfaceTxServer.SetupFileName(filename);
                    RightTestRunFromFileButton.Background = Brushes.Green;
                    RightSurfaceTxThread.Start();
                }
                else
                    MessageBox.Show("Right suface not connected! Please connect to a mixer surface first.");
            }
            else
                MessageBox.Show("Right screen is already in use! Please wait for it to finish or stop this task");
        }

        /// <summary>
        /// Shows an XML open-file dialog and returns the chosen full path, or null if the dialog is
        /// cancelled or closed. The dialog is modal on the UI thread, so the caller waits for the
        /// choice.
        /// </summary>
        public string selectFile()
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.FileName = "Document"; // Default file name
            dlg.DefaultExt = ".xml"; // Default file extension
            dlg.Filter = " XML Files|*.xml"; // Filter files by extension

            // Show open file dialog box
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // ShowDialog returns a nullable bool. Only true counts as a choice, so false and
                // null both lead to the null return.
                return dlg.FileName;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Static table of the main surface controls, each given an event id, a data type and a
        /// display label. In order, the groups are: 12 scroll, GEQ, follow and layer switches; 16
        /// faders; 16 On and 16 Solo switches; two assign switches and encoder swap; 16 Select
        /// switches; 16 bottom encoder moves and 16 presses; then 12 right encoder moves and 12
        /// presses. The field is public and static, so every reader shares the same array.
        /// </summary>
        public static HardwareData[] MainSurfaceHardware = new HardwareData[]
        {
            new HardwareData(BaseObject.HardwareEventIds.HardwareLeftScroll, HardwareDataType.SwitchDatatype, "Scroll Left Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareRightScroll, HardwareDataType.SwitchDatatype, "Scroll Right Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareGEQ, HardwareDataType.SwitchDatatype, "GEQ Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFollow, HardwareDataType.SwitchDatatype, "Fader Follow Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareIpLayer1_16, HardwareDataType.SwitchDatatype, "Layer 1-16 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareIpLayer17_32, HardwareDataType.SwitchDatatype, "Layer 17-32 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareIpLayer33_48, HardwareDataType.SwitchDatatype, "Layer 33-48 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareIpLayer49_64, HardwareDataType.SwitchDatatype, "Layer 49-64 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOpLayer1_16, HardwareDataType.SwitchDatatype, "Output 1-16 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOpLayer17_32, HardwareDataType.SwitchDatatype, "Output 17-32 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOpLayer33_48, HardwareDataType.SwitchDatatype, "Output 33-48 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOpLayerVCA, HardwareDataType.SwitchDatatype, "VCA Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_1, HardwareDataType.FaderDatatype, "Fader 1"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_2, HardwareDataType.FaderDatatype, "Fader 2"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_3, HardwareDataType.FaderDatatype, "Fader 3"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_4, HardwareDataType.FaderDatatype, "Fader 4"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_5, HardwareDataType.FaderDatatype, "Fader 5"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_6, HardwareDataType.FaderDatatype, "Fader 6"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_7, HardwareDataType.FaderDatatype, "Fader 7"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_8, HardwareDataType.FaderDatatype, "Fader 8"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_9, HardwareDataType.FaderDatatype, "Fader 9"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_10, HardwareDataType.FaderDatatype, "Fader 10"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_11, HardwareDataType.FaderDatatype, "Fader 11"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_12, HardwareDataType.FaderDatatype, "Fader 12"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_13, HardwareDataType.FaderDatatype, "Fader 13"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_14, HardwareDataType.FaderDatatype, "Fader 14"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_15, HardwareDataType.FaderDatatype, "Fader 15"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareFaderEventID_16, HardwareDataType.FaderDatatype, "Fader 16"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_1, HardwareDataType.SwitchDatatype, "Slot 1 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_2, HardwareDataType.SwitchDatatype, "Slot 2 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_3, HardwareDataType.SwitchDatatype, "Slot 3 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_4, HardwareDataType.SwitchDatatype, "Slot 4 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_5, HardwareDataType.SwitchDatatype, "Slot 5 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_6, HardwareDataType.SwitchDatatype, "Slot 6 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_7, HardwareDataType.SwitchDatatype, "Slot 7 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_8, HardwareDataType.SwitchDatatype, "Slot 8 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_9, HardwareDataType.SwitchDatatype, "Slot 9 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_10, HardwareDataType.SwitchDatatype, "Slot 10 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_11, HardwareDataType.SwitchDatatype, "Slot 11 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_12, HardwareDataType.SwitchDatatype, "Slot 12 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_13, HardwareDataType.SwitchDatatype, "Slot 13 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_14, HardwareDataType.SwitchDatatype, "Slot 14 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_15, HardwareDataType.SwitchDatatype, "Slot 15 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareOnEventID_16, HardwareDataType.SwitchDatatype, "Slot 16 On Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_1, HardwareDataType.SwitchDatatype, "Slot 1 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_2, HardwareDataType.SwitchDatatype, "Slot 2 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_3, HardwareDataType.SwitchDatatype, "Slot 3 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_4, HardwareDataType.SwitchDatatype, "Slot 4 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_5, HardwareDataType.SwitchDatatype, "Slot 5 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_6, HardwareDataType.SwitchDatatype, "Slot 6 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_7, HardwareDataType.SwitchDatatype, "Slot 7 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_8, HardwareDataType.SwitchDatatype, "Slot 8 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_9, HardwareDataType.SwitchDatatype, "Slot 9 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_10, HardwareDataType.SwitchDatatype, "Slot 10 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_11, HardwareDataType.SwitchDatatype, "Slot 11 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_12, HardwareDataType.SwitchDatatype, "Slot 12 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_13, HardwareDataType.SwitchDatatype, "Slot 13 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_14, HardwareDataType.SwitchDatatype, "Slot 14 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_15, HardwareDataType.SwitchDatatype, "Slot 15 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloEventID_16, HardwareDataType.SwitchDatatype, "Slot 16 Solo Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAssignTop, HardwareDataType.SwitchDatatype, "Top Assign Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAssignBottom, HardwareDataType.SwitchDatatype, "Bottom Assign Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareEncoderSwap, HardwareDataType.SwitchDatatype, "Encode Swap Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_1, HardwareDataType.SwitchDatatype, "Slot 1 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_2, HardwareDataType.SwitchDatatype, "Slot 2 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_3, HardwareDataType.SwitchDatatype, "Slot 3 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_4, HardwareDataType.SwitchDatatype, "Slot 4 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_5, HardwareDataType.SwitchDatatype, "Slot 5 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_6, HardwareDataType.SwitchDatatype, "Slot 6 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_7, HardwareDataType.SwitchDatatype, "Slot 7 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_8, HardwareDataType.SwitchDatatype, "Slot 8 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_9, HardwareDataType.SwitchDatatype, "Slot 9 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_10, HardwareDataType.SwitchDatatype, "Slot 10 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_11, HardwareDataType.SwitchDatatype, "Slot 11 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_12, HardwareDataType.SwitchDatatype, "Slot 12 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_13, HardwareDataType.SwitchDatatype, "Slot 13 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_14, HardwareDataType.SwitchDatatype, "Slot 14 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_15, HardwareDataType.SwitchDatatype, "Slot 15 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSelectEventID_16, HardwareDataType.SwitchDatatype, "Slot 16 Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B01, HardwareDataType.EncoderDatatype, "Slot 1 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B02, HardwareDataType.EncoderDatatype, "Slot 2 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B03, HardwareDataType.EncoderDatatype, "Slot 3 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B04, HardwareDataType.EncoderDatatype, "Slot 4 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B05, HardwareDataType.EncoderDatatype, "Slot 5 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B06, HardwareDataType.EncoderDatatype, "Slot 6 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B07, HardwareDataType.EncoderDatatype, "Slot 7 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B08, HardwareDataType.EncoderDatatype, "Slot 8 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B09, HardwareDataType.EncoderDatatype, "Slot 9 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B10, HardwareDataType.EncoderDatatype, "Slot 10 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B11, HardwareDataType.EncoderDatatype, "Slot 11 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B12, HardwareDataType.EncoderDatatype, "Slot 12 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B13, HardwareDataType.EncoderDatatype, "Slot 13 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B14, HardwareDataType.EncoderDatatype, "Slot 14 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B15, HardwareDataType.EncoderDatatype, "Slot 15 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_B16, HardwareDataType.EncoderDatatype, "Slot 16 Bottom Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B01, HardwareDataType.EncoderSwitchDatatype, "Slot 1 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B02, HardwareDataType.EncoderSwitchDatatype, "Slot 2 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B03, HardwareDataType.EncoderSwitchDatatype, "Slot 3 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B04, HardwareDataType.EncoderSwitchDatatype, "Slot 4 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B05, HardwareDataType.EncoderSwitchDatatype, "Slot 5 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B06, HardwareDataType.EncoderSwitchDatatype, "Slot 6 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B07, HardwareDataType.EncoderSwitchDatatype, "Slot 7 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B08, HardwareDataType.EncoderSwitchDatatype, "Slot 8 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B09, HardwareDataType.EncoderSwitchDatatype, "Slot 9 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B10, HardwareDataType.EncoderSwitchDatatype, "Slot 10 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B11, HardwareDataType.EncoderSwitchDatatype, "Slot 11 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B12, HardwareDataType.EncoderSwitchDatatype, "Slot 12 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B13, HardwareDataType.EncoderSwitchDatatype, "Slot 13 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B14, HardwareDataType.EncoderSwitchDatatype, "Slot 14 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B15, HardwareDataType.EncoderSwitchDatatype, "Slot 15 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_B16, HardwareDataType.EncoderSwitchDatatype, "Slot 16 Bottom Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV01, HardwareDataType.EncoderDatatype, "1 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV02, HardwareDataType.EncoderDatatype, "2 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV03, HardwareDataType.EncoderDatatype, "3 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV04, HardwareDataType.EncoderDatatype, "4 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV05, HardwareDataType.EncoderDatatype, "5 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV06, HardwareDataType.EncoderDatatype, "6 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV07, HardwareDataType.EncoderDatatype, "7 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV08, HardwareDataType.EncoderDatatype, "8 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV09, HardwareDataType.EncoderDatatype, "9 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV10, HardwareDataType.EncoderDatatype, "10 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV11, HardwareDataType.EncoderDatatype, "11 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderMoveEventID_RV12, HardwareDataType.EncoderDatatype, "12 Right Encoder Move"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV01, HardwareDataType.EncoderSwitchDatatype, "1 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV02, HardwareDataType.EncoderSwitchDatatype, "2 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV03, HardwareDataType.EncoderSwitchDatatype, "3 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV04, HardwareDataType.EncoderSwitchDatatype, "4 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV05, HardwareDataType.EncoderSwitchDatatype, "5 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV06, HardwareDataType.EncoderSwitchDatatype, "6 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV07, HardwareDataType.EncoderSwitchDatatype, "7 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV08, HardwareDataType.EncoderSwitchDatatype, "8 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV09, HardwareDataType.EncoderSwitchDatatype, "9 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV10, HardwareDataType.EncoderSwitchDatatype, "10 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV11, HardwareDataType.EncoderSwitchDatatype, "11 Right Encoder Switch"),
            new HardwareData(BaseObject.HardwareEventIds.EncoderSwEventID_RV12, HardwareDataType.EncoderSwitchDatatype, "12 Right Encoder Switch")
        };

        /// <summary>
        /// Centre surface controls, in order: eight automation switches, including Auto Store and
        /// Auto Next; mute group setup and mute groups 1 to 8; VCA group setup; solo clear; ten
        /// monitor, LCR, SIP and mute-all switches; and four faders.
        /// </summary>
        public static HardwareData[] CentreSurfaceHardware = new HardwareData[]
        {
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoStore, HardwareDataType.SwitchDatatype, "Auto Store Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoMenu, HardwareDataType.SwitchDatatype, "Auto Menu Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoBack, HardwareDataType.SwitchDatatype, "Auto Back Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoCue, HardwareDataType.SwitchDatatype, "Auto CueList Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoLast, HardwareDataType.SwitchDatatype, "Auto Last Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoNext, HardwareDataType.SwitchDatatype, "Auto next Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoUp, HardwareDataType.SwitchDatatype, "Auto Up Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoDown, HardwareDataType.SwitchDatatype, "Auto Down Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrpSetup, HardwareDataType.SwitchDatatype, "Mute Group Setup Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp01, HardwareDataType.SwitchDatatype, "Mute Group 1 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp02, HardwareDataType.SwitchDatatype, "Mute Group 2 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp03, HardwareDataType.SwitchDatatype, "Mute Group 3 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp04, HardwareDataType.SwitchDatatype, "Mute Group 4 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp05, HardwareDataType.SwitchDatatype, "Mute Group 5 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp06, HardwareDataType.SwitchDatatype, "Mute Group 6 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp07, HardwareDataType.SwitchDatatype, "Mute Group 7 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp08, HardwareDataType.SwitchDatatype, "Mute Group 8 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareVcaGrpSetup, HardwareDataType.SwitchDatatype, "Vca Group Setup Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloClear, HardwareDataType.SwitchDatatype, "Solo Clear Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorSourceLR_SW, HardwareDataType.SwitchDatatype, "Monitor Source LR Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorSourceC_SW, HardwareDataType.SwitchDatatype, "Monitor Source C Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_PhonesOn_SW, HardwareDataType.SwitchDatatype, "Monitor Phones ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorOn_SW, HardwareDataType.SwitchDatatype, "Monitor ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_On_SW, HardwareDataType.SwitchDatatype, "LCR ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_Sel_SW, HardwareDataType.SwitchDatatype, "LCR Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorDim_SW, HardwareDataType.SwitchDatatype, "Monitor Dim Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorMonoChk_SW, HardwareDataType.SwitchDatatype, "Mono Chk Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_S_I_P_SW, HardwareDataType.SwitchDatatype, "SIP Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW, HardwareDataType.SwitchDatatype, "Mute All Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_Phones_Fader, HardwareDataType.FaderDatatype, "Phones Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorLR_Fader, HardwareDataType.FaderDatatype, "Monitor LR Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorWedge_Fader, HardwareDataType.FaderDatatype, "Monitor Wedge Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_Fader, HardwareDataType.FaderDatatype, "Main LCR Fader")
        };

        /// <summary>
        /// Centre table that differs from CentreSurfaceHardware. It drops the Auto Store and Auto
        /// Next switches and keeps everything else in the same order. It then adds 13 switches at
        /// the end: NumberPadEX1, NumberPadEX2, NumberPad0 to NumberPad9, and UpdateButton.
        /// </summary>
        public static HardwareData[] CentreSurfaceHardwareNoAutomation = new HardwareData[]
        {
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoMenu, HardwareDataType.SwitchDatatype, "Auto Menu Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoBack, HardwareDataType.SwitchDatatype, "Auto Back Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoCue, HardwareDataType.SwitchDatatype, "Auto CueList Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoLast, HardwareDataType.SwitchDatatype, "Auto Last Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoUp, HardwareDataType.SwitchDatatype, "Auto Up Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareAutoDown, HardwareDataType.SwitchDatatype, "Auto Down Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrpSetup, HardwareDataType.SwitchDatatype, "Mute Group Setup Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp01, HardwareDataType.SwitchDatatype, "Mute Group 1 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp02, HardwareDataType.SwitchDatatype, "Mute Group 2 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp03, HardwareDataType.SwitchDatatype, "Mute Group 3 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp04, HardwareDataType.SwitchDatatype, "Mute Group 4 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp05, HardwareDataType.SwitchDatatype, "Mute Group 5 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp06, HardwareDataType.SwitchDatatype, "Mute Group 6 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp07, HardwareDataType.SwitchDatatype, "Mute Group 7 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareMuteGrp08, HardwareDataType.SwitchDatatype, "Mute Group 8 Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareVcaGrpSetup, HardwareDataType.SwitchDatatype, "Vca Group Setup Switch"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareSoloClear, HardwareDataType.SwitchDatatype, "Solo Clear Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorSourceLR_SW, HardwareDataType.SwitchDatatype, "Monitor Source LR Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorSourceC_SW, HardwareDataType.SwitchDatatype, "Monitor Source C Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_PhonesOn_SW, HardwareDataType.SwitchDatatype, "Monitor Phones ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorOn_SW, HardwareDataType.SwitchDatatype, "Monitor ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_On_SW, HardwareDataType.SwitchDatatype, "LCR ON Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_Sel_SW, HardwareDataType.SwitchDatatype, "LCR Select Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorDim_SW, HardwareDataType.SwitchDatatype, "Monitor Dim Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorMonoChk_SW, HardwareDataType.SwitchDatatype, "Mono Chk Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_S_I_P_SW, HardwareDataType.SwitchDatatype, "SIP Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW, HardwareDataType.SwitchDatatype, "Mute All Switch"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_Phones_Fader, HardwareDataType.FaderDatatype, "Phones Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorLR_Fader, HardwareDataType.FaderDatatype, "Monitor LR Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_MonitorWedge_Fader, HardwareDataType.FaderDatatype, "Monitor Wedge Fader"),
            new HardwareData(BaseObject.HardwareEventIds.Hardware_LCR_Fader, HardwareDataType.FaderDatatype, "Main LCR Fader"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpadEX1, HardwareDataType.SwitchDatatype, "NumberPadEX1"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpadEX2, HardwareDataType.SwitchDatatype, "NumberPadEX2"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad0, HardwareDataType.SwitchDatatype, "NumberPad0"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad1, HardwareDataType.SwitchDatatype, "NumberPad1"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad2, HardwareDataType.SwitchDatatype, "NumberPad2"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad3, HardwareDataType.SwitchDatatype, "NumberPad3"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad4, HardwareDataType.SwitchDatatype, "NumberPad4"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad5, HardwareDataType.SwitchDatatype, "NumberPad5"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad6, HardwareDataType.SwitchDatatype, "NumberPad6"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad7, HardwareDataType.SwitchDatatype, "NumberPad7"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad8, HardwareDataType.SwitchDatatype, "NumberPad8"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareNumpad9, HardwareDataType.SwitchDatatype, "NumberPad9"),
            new HardwareData(BaseObject.HardwareEventIds.HardwareUPDATE, HardwareDataType.SwitchDatatype, "UpdateButton")
        };
    }
}
