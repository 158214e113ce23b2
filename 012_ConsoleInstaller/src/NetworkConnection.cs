using System;
using System.Threading;
using System.Management; //need to add reference to WMI management assembly
using System.Runtime.InteropServices;
using System.Diagnostics;
using NETWORKLIST; //add reference to Interop.NetworkListManager.dll
using System.Windows;
using System.Windows.Automation;
using System.Net.NetworkInformation;

namespace ConsoleInstaller
{
    /// <summary>
    /// Drives the network steps of the wizard: static addresses, adapter renames and the sharing
    /// setting. Every prompt blocks on MainWindow until the operator presses next.
    /// </summary>
    class NetworkConnection : IDisposable
    {
        readonly Process DspSetupProcess = new Process();
        readonly string DspSetupPath = "netsh";
        readonly string DspAdaptorName = "DSP";
        readonly string DspIpAddress = "10.13.42.1";
        readonly string DspSubnetMask = "255.255.255.0";
        readonly string DspRetry = "retry";
        readonly string HardwireAdaptorName = "EcoHardwire";

        MainWindow MainWnd;
        /// <summary>
        /// Holds the description of the adapter configured most recently, so the next
        /// SetupNetworkConnection call picks a different adapter.
        /// </summary>
        string LastConfigured;

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (DspSetupProcess != null) DspSetupProcess.Dispose();
            }
        }

        ~NetworkConnection() { Dispose(false); }

        #endregion // IDisposable

        public NetworkConnection(MainWindow main)
        {
            MainWnd = main;
            LastConfigured = "";
        }

        public void SetupDspConnection()
        {
            // The console must be unplugged first so that only the DSP link remains as the one
            // IP-enabled adapter to configure.
            MainWnd.InstructUserAndWaitForNext("Please unplug any network connections from the console and click next.");
            MainWnd.UpdateDisplayText("Searching for DSP connection...");

            if (!SetupNetworkConnection(DspIpAddress, DspSubnetMask, DspAdaptorName))
            {
                MainWnd.InstructUserAndWaitForNext("ERROR! Please configure manually then press next.");
                MainWnd.SetDisplayTextToDefault();
            }

            MainWnd.SetDisplayTextToDefault();
        }

        private enum ConnectionStatus { UNPLUGGED, IDENTIFYING, CONNECTED, UNIDENTIFIED, ERROR, };

        /// <summary>
        /// Returns the adapter id of the first connected network that Windows reports as
        /// unidentified or still identifying, otherwise the "retry" marker. The name match depends
        /// on the English UI text.
        /// </summary>
        private string GetDspConnectionID()
        {
            NetworkListManager nlm = (NetworkListManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new System.Guid("DCB00C01-570F-4A9B-8D69-199FDBA5723B")));
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpc = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)nlm;
            string name = "";

            foreach (INetwork net in nlm.GetNetworks(NLM_ENUM_NETWORK.NLM_ENUM_NETWORK_CONNECTED))
            {
                name = net.GetName().ToLower();

                if (name == "Unidentified network".ToLower() || name == "Identifying...".ToLower())
                {
                    foreach (INetworkConnection conn in net.GetNetworkConnections())
                    {
                        name = conn.GetAdapterId().ToString();
                        if (name != "") return name;
                    }
                }
            }

            return DspRetry;
        }

        //The top network connection is the USB<->Ethernet converter so we will always need to setup the bottom in Windows
        public void SetupEcoHardwireConnection()
        {
            MainWnd.InstructUserAndWaitForNext("Please plug a network connection into the lower port of the console then press next.");
            MainWnd.UpdateDisplayText("Searching for connection...");

            string ipAddr = GetIpFromComputerName();

            // An empty address means the computer name did not produce a usable serial number.
            if (ipAddr == "")
            {
                MainWnd.InstructUserAndWaitForNext("Error! Could not process serial number. Please configure manually then press next.");
                MainWnd.SetDisplayTextToDefault();
            }
            else
            {
                if (!SetupNetworkConnection(ipAddr, "255.0.0.0", HardwireAdaptorName))
                {
                    MainWnd.InstructUserAndWaitForNext("ERROR! Please configure manually then press next.");
                    MainWnd.SetDisplayTextToDefault();
                }

                MainWnd.SetDisplayTextToDefault();
            }
        }

        private string GetIpFromComputerName()
        {
            string addr = "";
            string sernum = "";

            try
            {
                sernum = MainWnd.ComputerName.Remove(0, 8);
                // A 2-character suffix puts the console on the DSP subnet, for example "07" gives
                // 10.13.42.07.
                if (sernum.Length == 2) addr = string.Format("10.13.42.{0}", sernum.Substring(0, 2));
                else if (sernum.Length == 5) addr = string.Format("10.{0}.{1}.{2}", sernum.Substring(0, 1), sernum.Substring(1, 2), sernum.Substring(3, 2));
                else if (sernum.Length == 6) addr = string.Format("10.{0}.{1}.{2}", sernum.Substring(0, 2), sernum.Substring(2, 2), sernum.Substring(4, 2));
            }
            catch (Exception) { }

            return addr;
        }

        #region Turn off Password Protected Sharing

        public void TurnOffPasswordProtectedSharing()
        {
            MainWnd.InstructUserAndWaitForNext("Please press next, then do not touch the screen(s) until instructed.");
            MainWnd.UpdateDisplayText("Please do not touch the screen(s).");

            try
            {
                Thread.Sleep(500);

                //launch control panel to advanced sharing settings screen
                ProcessStartInfo psi = new ProcessStartInfo("control.exe");
                psi.Arguments = "/name Microsoft.NetworkAndSharingCenter /page Advanced sharing settings";
                MainWnd.LaunchApp(DspSetupProcess, psi, 1);

                IntPtr controlPanelHandle = IntPtr.Zero;
                // This spins with no delay or timeout until the window titled "Advanced sharing
                // settings" appears. The title is the English one.
                do { controlPanelHandle = MainWindow.FindWindow(null, "Advanced sharing settings"); } while (controlPanelHandle == IntPtr.Zero);

                // The pause gives the page time to build its automation tree before it is
                // searched.
                Thread.Sleep(500);

                AutomationElement rootElement = AutomationElement.FromHandle(controlPanelHandle);

                //find the Turn Off Password Protected Sharing radio button
                //and select the proper radio button in the control panel
                AutomationElement UIElement = FindPpsRadioButton(rootElement);

                if (UIElement == null)
                {
                    MainWnd.InstructUserAndWaitForNext("Failed! Please disable 'Password Protected Sharing' then press next.");
                    MainWnd.SetDisplayTextToDefault();
                    return;
                }

                var selectPattern = UIElement.GetCurrentPattern(SelectionItemPattern.Pattern) as SelectionItemPattern;

                //select radio button if not already selected
                if (selectPattern.Current.IsSelected == false)
                {
                    selectPattern.Select();
                    Thread.Sleep(500);

                    //find save changes button and click
                    AutomationElement saveButton = FindSaveChangesButton(rootElement);
                    ClickOnElement(saveButton);
                    Thread.Sleep(500);
                }
            }
            catch (System.Exception) { MainWnd.InstructUserAndWaitForNext("ERROR! Please disable 'Password Protected Sharing' then press next."); }

            MainWnd.InstructUserAndWaitForNext("Done. Please press next to continue.");
            MainWnd.SetDisplayTextToDefault();
        }

        private static AutomationElement FindPpsRadioButton(AutomationElement UIElement)
        {
            // Candidates are the controls with automation id "Button1". The one whose name
            // contains "Turn", "off" and "password" is chosen, a case-sensitive match against
            // English text.
            System.Windows.Automation.Condition c = new PropertyCondition(AutomationElement.AutomationIdProperty, "Button1");

            AutomationElementCollection elementsFound = UIElement.FindAll(TreeScope.Descendants, c);

            foreach (AutomationElement element in elementsFound)
            {
                if (element.Current.Name.Contains("Turn") && element.Current.Name.Contains("off") && element.Current.Name.Contains("password"))
                {
                    return element;
                }
            }

            return null;
        }

        private static AutomationElement FindSaveChangesButton(AutomationElement UIElement)
        {
            System.Windows.Automation.Condition c = new PropertyCondition(AutomationElement.NameProperty, "Save changes");

            return UIElement.FindFirst(TreeScope.Descendants, c);
        }

        /// <summary>
        /// Sends a real mouse click at the element's screen point, so nothing may cover the
        /// element, which is why the operator is told not to touch the screen.
        /// </summary>
        private static void ClickOnElement(AutomationElement UIElement)
        {
            Point p = UIElement.GetClickablePoint();

            MainWindow.SetCursorPos((int)p.X, (int)p.Y);
            MainWindow.mouse_event(MainWindow.MOUSEEVENTF_LEFTDOWN, (int)p.X, (int)p.Y, 0, 0);
            MainWindow.mouse_event(MainWindow.MOUSEEVENTF_LEFTUP, (int)p.X, (int)p.Y, 0, 0);
        }

        #endregion // Turn off Password Protected Sharing

        /// <summary>
        /// Assigns the static address to the first IP-enabled adapter other than LastConfigured,
        /// then renames it through netsh. Because of the break, count can only be 0 or 1, so false
        /// means no adapter was found.
        /// </summary>
        private bool SetupNetworkConnection(string ipAddress, string subnetMask, string rename)
        {
            int count = 0;
            string windowsName = "";
            string lastAdapter = "";

            Thread.Sleep(500);

            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();

            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"])
                {
                    if (!mo["Description"].Equals(LastConfigured))
                    {
                        ManagementBaseObject newAddr = mo.GetMethodParameters("EnableStatic");
                        newAddr["IPAddress"] = new string[] { ipAddress };
                        newAddr["SubnetMask"] = new string[] { subnetMask };
                        mo.InvokeMethod("EnableStatic", newAddr, null);

                        // LastConfigured is updated before the rename, so a later call skips this
                        // adapter even if the rename fails.
                        lastAdapter = LastConfigured = (string)mo["Description"];
                        count++;
                        break;
                    }
                }
            }

            if (count != 1) return false; //invalid adapter count, too many adapters or none at all, manually configure

            if (rename != "")
            {
                NetworkInterface[] Interfaces = NetworkInterface.GetAllNetworkInterfaces();

                //Find windows name of last configured interface description
                if (lastAdapter != "")
                {
                    foreach (NetworkInterface i in Interfaces)
                    {
                        if (i.Description == lastAdapter)
                        {
                            windowsName = i.Name;
                            break;
                        }
                    }

                    // The Windows name is quoted in the netsh arguments, so a name containing a
                    // quote is not renamed.
                    if (windowsName != "" && windowsName.IndexOf('"') < 0)
                    {
                        Process renameProcess = new Process();
                        ProcessStartInfo psi = new ProcessStartInfo(DspSetupPath);
                        psi.Arguments = string.Format("interface set interface name=\"{0}\" newname=\"{1}\"", windowsName, rename);
                        // The "runas" verb requests elevation, which renaming an interface through
                        // netsh requires.
                        psi.Verb = "runas";
                        MainWnd.LaunchApp(renameProcess, psi);
                    }
                }
            }

            return true;
        }
    }
}
