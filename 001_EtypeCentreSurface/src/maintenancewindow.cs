/*
 * Provides a full-screen maintenance screen on the central display. Its buttons email a diagnostic
 * bundle, clear old log files, open the USB and rack data views through the main menu, and toggle
 * an external program and the on-screen keyboard. The email and clear-log buttons share one status
 * window, then start a one-shot thread-pool timer whose callback does the slow work off the UI
 * thread. That callback posts status codes back through the Dispatcher to UpdateMsgUI, where any
 * code other than 0 to 3 closes the status window. Creation goes through Factory, which caches a
 * single static instance.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Windows.Threading;
using SharedResources;
using Microsoft.Win32;
using System.Net.Mail;
using System.Diagnostics;
using System.Management;
using NAudio.CoreAudioApi;
using System.Windows.Input;

using QiHe.CodeLib.Net;
using System.Xml;


using System.IO;
using Ionic.Zip;
using System.Runtime.InteropServices;
using Galritra.Objects;
using System.Windows.Controls;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for MaintenanceWindow.xaml
    /// </summary>
    public partial class MaintenanceWindow : Window
    {
        public static string STR_CDC_SoftwareVersion = "CDC_SoftwareVersion"; //CDC8 Software version
        public static string STR_CDC_SoftwareDate = "CDC_SoftwareDate"; //CDC8 Software date
        /// <summary>
        /// Scratch folder for the email bundle. OnCallBack deletes it with all its contents and
        /// recreates it on every run, so it must never point at a folder holding anything worth
        /// keeping. STR_CCDC8 is the source of the T*.log files and names the same folder as
        /// ProgramCDC8Path, written with the other slash.
        /// </summary>
        private const string STR_Ctemplogs = "C:/templogs";
        private const string STR_CCDC8 = "C:/CDC8";
        /// <summary>
        /// Set only by Factory and never cleared in this class, so after the first call every
        /// Factory call returns this same window.
        /// </summary>
        private static MaintenanceWindow instance;
        private Galritra.Objects.DeviceManager MyDm;
        private CentreSurfaceDm MyCentreDm;
        /// <summary>
        /// The one-shot timers are kept in static fields so each pending timer stays referenced
        /// until it fires. Each button press overwrites the previous reference.
        /// </summary>
        private static System.Threading.Timer timer;
        private static System.Threading.Timer Clrtimer;
        /// <summary>
        /// Shared by the email and clear-log flows. Either button creates it lazily, and only the
        /// default branch of UpdateMsgUI sets it back to null. If both flows run at once they write
        /// to the same window, and the first to finish closes it.
        /// </summary>
        private static StatusMsgWindow MsgWindow = null;
        private const string ProgramCDC8Path = @"C:\CDC8";
        /// <summary>
        /// Screen index from the constructor, used only to centre the status window on that screen.
        /// </summary>
        private int currentScreennumber = 0;
        /// <summary>
        /// Tracks whether the last click of ShowKeyboard_Click meant to open or close the keyboard.
        /// It is not checked against whether the keyboard process is actually running.
        /// </summary>
        private bool OnScreenKeyBoard = false;

        /// <summary>
        /// Sizes and places the window over the central screen area using BaseObject and App
        /// values, removes the border and resizing, and registers the window in cdm.CentralWindows.
        /// Both MyDm and MyCentreDm refer to the same cdm object.
        /// </summary>
        public MaintenanceWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            MyCentreDm = cdm;
            currentScreennumber = ScreenNumber;
            this.Height = System.Convert.ToDouble( Galritra.Objects.BaseObject.CentralScrenHeight);
            this.Width = System.Convert.ToDouble(Galritra.Objects.BaseObject.CentralScreenWidth);
            MyDm = cdm;
            
            cdm.CentralWindows.Add(this);

            this.Top =  System.Convert.ToDouble(App.CentralTop);
            this.Left = System.Convert.ToDouble(App.CentralLeft);
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            // The content container starts below the notification bar and is shortened by the
            // bar's height. For example, a screen height of 1080 and a bar of 40 gives a 1040-high
            // container with a 40 top margin.
            MetaContainer.Height =System.Convert.ToDouble( Galritra.Objects.BaseObject.CentralScrenHeight ) - Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = System.Convert.ToDouble(Galritra.Objects.BaseObject.CentralScreenWidth);
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            Topmost = true;
        }

        /// <summary>
        /// Lazy single instance. ScreenNumber and cdm are used only on the first call; later calls
        /// ignore them and just activate the cached window.
        /// </summary>
        public static MaintenanceWindow Factory(int ScreenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MaintenanceWindow(ScreenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

        /// <summary>
        /// Marks every key event it handles as handled, so the routed event stops here and goes no
        /// further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            var DumpKey = e.Key;
        }

        /// <summary>
        /// Shows the status window sized to the central screen and centred on screen
        /// currentScreennumber. Left is the screen X plus half the screen width minus half this
        /// window's width; for example, X 1920, W 1920 and width 1280 give 1920 + 960 - 640 = 2240.
        /// </summary>
        private void EmailLogs_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (MsgWindow == null) MsgWindow = new StatusMsgWindow();
            MsgWindow.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            MsgWindow.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MsgWindow.Left = SharedResources.ScreenData.X(currentScreennumber) + ((SharedResources.ScreenData.W(currentScreennumber) / 2) - (this.Width / 2));
            MsgWindow.Top = SharedResources.ScreenData.Y(currentScreennumber) + ((SharedResources.ScreenData.H(currentScreennumber) / 2) - (this.Height / 2));
            MsgWindow.Activate();
            MsgWindow.Show();
            MsgWindow.Topmost = true;
            MsgWindow.label.Content = "Please Wait Attempting to Email GALRITRA";
            MsgWindow.labelA.Content = "";

            // Due time 10 ms with period 0 fires OnCallBack exactly once on a thread-pool thread,
            // so the status window can render while the work runs.
            timer = new System.Threading.Timer((_) => OnCallBack(), null, 10, 0);
        }

        /// <summary>
        /// Matches UpdateMsgUI so worker threads can pass it, with its three arguments, to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        delegate void UpdateUIDelegate(StatusMsgWindow obj,  int ErrorCode, string MSG);

        /// <summary>
        /// Runs on the UI thread. Codes 0 to 3 set the two labels, and only code 3 shows Msg. Any
        /// other code (callers use 65535) closes and disposes the status window and clears
        /// MsgWindow, so the next button press builds a fresh one.
        /// </summary>
        private void UpdateMsgUI(StatusMsgWindow obj, int errorcode, string Msg)
        {
            switch (errorcode)
            {
                case 0: //OK Sent
                    obj.label.Content = "Email Sent OK";
                    obj.labelA.Content = "";
                    break;
                case 1: //Failed To Send Mail
                    obj.label.Content = "ERROR In Sending Email To GALRITRA";
                    obj.labelA.Content = "PLEASE CHECK NETWORK/INTERNET CONNECTIONS"; 
                    break;
                case 2://Failed To Clear Logs Files
                    obj.label.Content = "ERROR Clearing Logs";
                    obj.labelA.Content =  "";
                    break;
                case 3://Clearing Logs Files Progress
                    obj.label.Content = "Clearing Logs";
                    obj.labelA.Content =  Msg;
                    break;
                default:
                    obj.Close();
                    obj.Dispose(); 
                    MsgWindow = null;
                    break;
            }
            
        }

        /// <summary>
        /// Runs on a thread-pool thread and touches the UI only through Dispatcher.BeginInvoke.
        /// Every step sits inside one try, so a failure at any point reaches the catch and shows
        /// the code 1 text. That includes a missing launcher file, a WMI error or a zip error.
        /// After that the window is closed 4 seconds later.
        /// </summary>
        private void OnCallBack()
        {
            bool SendResult = false;
            try
            {
                Galritra.Objects.BaseObject.GetConsoleSize();
                // Wiping and recreating the scratch folder ensures the archive holds only files
                // from this run.
                if (Directory.Exists(STR_Ctemplogs))
                {
                    DeleteDirectory(STR_Ctemplogs);
                }
                System.IO.Directory.CreateDirectory(STR_Ctemplogs);

                if (System.IO.Directory.Exists(STR_CCDC8))
                {
                    // Copies only top-level files matching T*.log, overwriting any that exist. The
                    // destination is built by swapping the folder prefix in each returned path, so
                    // T1.log under C:/CDC8 becomes T1.log under C:/templogs. This relies on the
                    // returned paths starting with the same text as STR_CCDC8.
                    string[] filePaths = System.IO.Directory.GetFiles(STR_CCDC8, "T*.log", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (string str in filePaths)
                    {
                        System.IO.File.Copy(str, str.Replace(STR_CCDC8, STR_Ctemplogs), true);
                    }
                }
                
                //Get Launcher Version Number
                string fileName = "c:/launcher/consolelauncher.exe";
                // If the launcher file is missing, GetVersionInfo throws FileNotFoundException and
                // the whole email run ends in the catch.
                FileVersionInfo myFileVersionInfo =
                    FileVersionInfo.GetVersionInfo(fileName);
                string myLauncherVersion = myFileVersionInfo.ProductVersion;

                // The host name is reused for the sender address, the subject, the body and the
                // archive name.
                string MyConsolename = string.Format("{0}@console.example", System.Net.Dns.GetHostName()); // Console Address
                string MySubject = string.Format("Email From {0}", System.Net.Dns.GetHostName());
                // An empty address asks the lookup service about this machine's own public
                // address. On any failure GetCountryByIP returns an empty string, so the body
                // still builds.
                string MyCountry = GetCountryByIP("");
                string MyBody = String.Format("Hi From {0} In {1},\n\nMy Software Version is {2}, Dated {3}, Launcher {4}\n",
                    System.Net.Dns.GetHostName(), MyCountry, Galritra.Objects.BaseObject.CDC_VersionNumber, Galritra.Objects.BaseObject.CDC_VersionDate, myLauncherVersion);
                
                //generate some system information
                string ExtraHardwareinfo = "\n\nFetch hardware information of your computer.\n";
                // Each helper below runs its own WMI query. Some fall back to "Unknown" text, but
                // GetProcessorId, GetMACAddress and the memory helpers have no catch, so their
                // exceptions abort the run.
                ExtraHardwareinfo += "Computer Name          :=> " + GetComputerName();          ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Processor Information  :=> " + GetProcessorInformation();  ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Motherboard Maker      :=> " + GetBoardMaker();            ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Mothor Board Product ID:=> " + GetBoardProductId();        ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "BIOS Maker             :=> " + GetBIOSmaker();             ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Processor Id           :=> " + GetProcessorId();           ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "HDD Serial No          :=> " + GetHDDSerialNo();           ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "MAC Address            :=> " + GetMACAddress();            ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "BIOS Serial No         :=> " + GetBIOSserNo();             ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "BIOS Caption           :=> " + GetBIOScaption();           ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Account Name           :=> " + GetAccountName();           ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Physical Memory        :=> " + GetPhysicalMemory();        ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "No of RAM Slots        :=> " + GetNoRamSlots();            ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "CPU Speed In GHz       :=> " + GetCpuSpeedInGHz().ToString(); ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "Current Language       :=> " + GetCurrentLanguage();       ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "OS Information         :=> " + GetOSInformation();         ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "CPU Manufacturer       :=> " + GetCPUManufacturer();       ExtraHardwareinfo += "\n";
                ExtraHardwareinfo += "CPU Current Clock Speed:=> " + GetCPUCurrentClockSpeed();
                ExtraHardwareinfo += "\n\n";
                ExtraHardwareinfo += GetDiskVolumeInfo();

                ExtraHardwareinfo += string.Format("\n\n---------- Confguration ----------\n");
                ExtraHardwareinfo += string.Format("\n Type: {0}\n", BaseObject.ConsoletypeString);
                ExtraHardwareinfo += string.Format("\n Number Of Mix Channels: {0}\n", BaseObject.MaxMixChannels);
                ExtraHardwareinfo += string.Format("\n Number Of Input Channels: {0}\n", BaseObject.MaxInputChannels);
                ExtraHardwareinfo += string.Format("\n Number Of Monitor Channels: {0}\n", BaseObject.MaxListenChannels);
                ExtraHardwareinfo += string.Format("\n Number Of Output Buses: {0}\n", BaseObject.MaxOutputChannels);

                ExtraHardwareinfo += string.Format("\n\n---------- Console Modes ----------\n");
                ExtraHardwareinfo += string.Format("\n Console MegaComms Mode: {0}\n", BaseObject.ConsoleModeString);
                ExtraHardwareinfo += string.Format("\n Console HeadAmp Mode: {0}\n", BaseObject.ConsoleHeadAmpString);

                ExtraHardwareinfo += "\n---------- CDC USB Hardware ----------\n";
                // Each value under the HKCU key becomes a "name: value" line. The key is opened
                // writable although it is only read. A missing key returns null, which leaves the
                // section empty under its heading.
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true))
                {
                    if (registryKey != null)
                    {
                        foreach (var valueName in registryKey.GetValueNames())
                        {
                            ExtraHardwareinfo += string.Format("\n{0}: {1}\n", valueName, registryKey.GetValue(valueName).ToString());
                        }
                    }
                }
                ExtraHardwareinfo += string.Format("\n\n");

                ExtraHardwareinfo += "\n---------- CDC Rack 1 Hardware ----------\n";
                // Same as the USB section, but without a blank line before each value.
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("CDC_RACK_1", true))
                {
                    if (registryKey != null)
                    {
                        foreach (var valueName in registryKey.GetValueNames())
                        {
                            ExtraHardwareinfo += string.Format("{0}: {1}\n", valueName, registryKey.GetValue(valueName).ToString());
                        }
                    }
                }
                ExtraHardwareinfo += string.Format("\n\n");

                ExtraHardwareinfo += "\n---------- CDC Rack 2 Hardware ----------\n";
                using (RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("CDC_RACK_2", true))
                {
                    if (registryKey != null)
                    {
                        foreach (var valueName in registryKey.GetValueNames())
                        {
                            ExtraHardwareinfo += string.Format("{0}: {1}\n", valueName, registryKey.GetValue(valueName).ToString());
                        }
                    }
                }
                ExtraHardwareinfo += string.Format("\n\n");

                // The USB list is written into the scratch folder before zipping, so usb.log ends
                // up in the archive.
                List<USBDeviceInfo> devices = GetUSBDevices();

                using (StreamWriter sw = File.CreateText("C:/templogs//usb.log"))
                {
                    foreach (USBDeviceInfo device in devices)
                    {
                        sw.WriteLine(String.Format("Device ID: {0}, PNP Device ID: {1}, Description: {2}\n", device.DeviceID, device.PnpDeviceID, device.Description));
                    }
                    sw.Close();
                }
                
                // ZeeZeeName is the folder name inside the archive, and ZipFileName is the archive
                // path inside the scratch folder. With host CS01, date D and version 3 they are
                // CS01_D_V3 and C:\templogs\CS01_D_V3.zip.
                string ZeeZeeName = String.Format("{0}_{1}_V{2}", System.Net.Dns.GetHostName(), Galritra.Objects.BaseObject.CDC_VersionDate, Galritra.Objects.BaseObject.CDC_VersionNumber);
                string ZipFileName = String.Format(@"C:\templogs\{0}_{1}_V{2}.zip", System.Net.Dns.GetHostName(), Galritra.Objects.BaseObject.CDC_VersionDate, Galritra.Objects.BaseObject.CDC_VersionNumber);


                if (File.Exists(ZipFileName)) File.Delete(ZipFileName);

                // AddDirectory runs before Save creates the zip file, so the archive does not
                // include itself. Both buffers are set to 1,000,000 bytes.
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(STR_Ctemplogs, Path.GetFileName(ZeeZeeName));
                    zip.BufferSize = 1000000;
                    zip.CodecBufferSize = 1000000;
                    zip.Save(ZipFileName);
                } 
                MailMessage mail;
                // Sends to a fixed support address unless BaseObject.ET_Email is set.
                if (Galritra.Objects.BaseObject.ET_Email == null) mail = new MailMessage(MyConsolename, "logs@support.example"); else mail = new MailMessage(MyConsolename, Galritra.Objects.BaseObject.ET_Email);
                mail.Subject = MySubject;
                mail.Body = MyBody + ExtraHardwareinfo;
                mail.Attachments.Add(new System.Net.Mail.Attachment(ZipFileName));
                
                // Disposing the message also releases the attachment, and with it the handle on
                // the zip file.
                using (mail)
                {
                    // EmailSender.Send returns true or false, which selects status code 0 or 1.
                    // The message stays up for 4 seconds before code 65535 closes the window.
                    SendResult = EmailSender.Send(mail);
                }
                
                if (SendResult == true)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 0, "");
                    Thread.Sleep(4000);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 1, "");
                    Thread.Sleep(4000);
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 65535, "");
            }
            catch (Exception ex)
            {
                // Any exception shows the send-error text, waits 4 seconds, closes the window and
                // writes the exception to the console.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 1, "");
                Thread.Sleep(4000);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 65535, "");
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Fetches XML from the lookup service with the address appended to the URL. It takes the
        /// first query element and returns its child node 1 followed by child node 2 in brackets,
        /// for example "X(Y)". The nodes are read by position, so the result depends on the
        /// response's element order. Any network, parse or missing-node error is caught, and an
        /// empty string is returned.
        /// </summary>
        public string GetCountryByIP(string ipAddress)
        {
            string CountryCode="";
            try
            {
                var response = IPRequestHelper("http://ip-api.com/xml/" + ipAddress);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(response);
                var item = doc.GetElementsByTagName("query");
                NameValueCollection Out = new NameValueCollection();
                Out.Add(item.Item(0).ChildNodes[2].InnerText, item.Item(0).ChildNodes[2].Value);

                CountryCode= item.Item(0).ChildNodes[1].InnerText.ToString();
                CountryCode += "(" + item.Item(0).ChildNodes[2].InnerText.ToString() + ")";
            }
             catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return (CountryCode);
        }

        /// <summary>
        /// Performs a blocking GET and returns the whole response body as a string. Exceptions are
        /// not caught here and reach the caller.
        /// </summary>
        public string IPRequestHelper(string url)
        {
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
            StreamReader responseStream = new StreamReader(objResponse.GetResponseStream());
            string responseRead = responseStream.ReadToEnd();
            responseStream.Close();
            responseStream.Dispose();
            return responseRead;
        }

        /// <summary>
        /// Does nothing when the folder is absent; otherwise deletes it with everything inside.
        /// </summary>
        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                DeleteDirectory(path, true);
            }
        }

        /// <summary>
        /// Works depth-first: subfolders first, then the files, then the folder itself.
        /// Directory.Delete here is non-recursive and needs an empty folder, which the earlier
        /// steps ensure when recursive is true. With recursive false and subfolders present, it
        /// throws IOException.
        /// </summary>
        public static void DeleteDirectory(string path, bool recursive)
        {
            if (recursive)
            {
                var subfolders = Directory.GetDirectories(path);
                foreach (var s in subfolders)
                {
                    DeleteDirectory(s, recursive);
                }
            }

            var files = Directory.GetFiles(path);
            foreach (var f in files)
            {
                System.IO.FileAttributes atts = System.IO.File.GetAttributes(f);
                // Read-only files would make File.Delete fail, so the flag is cleared first.
                if ((atts & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    // XOR flips the ReadOnly bit. The check above guarantees it is set, so the
                    // flip always clears it.
                    System.IO.File.SetAttributes(f, atts ^ System.IO.FileAttributes.ReadOnly);
                }
                System.IO.File.Delete(f);
            }
            Directory.Delete(path);
        }

        /// <summary>
        /// Holds three WMI string properties of one USB entity. The private setters leave the
        /// values fixed after construction.
        /// </summary>
        class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
            {
                this.DeviceID = deviceID;
                this.PnpDeviceID = pnpDeviceID;
                this.Description = description;
            }

            public string DeviceID { get; private set; }
            public string PnpDeviceID { get; private set; }
            public string Description { get; private set; }
        }

        static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            // The WQL LIKE pattern USB% matches PnP entities whose DeviceID starts with USB. A
            // property that is absent casts to null.
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where DeviceID Like \"USB%\""))
            using (var collection = searcher.Get())
                foreach (var device in collection)
                {
                    devices.Add(new USBDeviceInfo(
                    (string)device.GetPropertyValue("DeviceID"),
                    (string)device.GetPropertyValue("PNPDeviceID"),
                    (string)device.GetPropertyValue("Description")
                    ));
                }
            return devices;
        }

        /// <summary>
        /// Skips drives that are not ready, such as an empty removable drive. Byte counts are
        /// divided by 1024^3 and rounded to two places, so 53687091200 bytes shows as 50 GB. The
        /// header is added after the loop, so it appears even when no drive is listed.
        /// </summary>
        static string GetDiskVolumeInfo()
        {
            string diskVolumeInfo = string.Empty;

            double Gigabyte = Math.Pow(1024, 3);
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (!d.IsReady) continue;
                diskVolumeInfo +=string.Format(string.Format("Drive: {0}  {1} GB free space out of total: {2} GB.\n", d.Name, Math.Round(d.TotalFreeSpace / Gigabyte, 2), Math.Round(d.TotalSize / Gigabyte, 2)));
            }
            diskVolumeInfo = "Disk Volume Information:\n" + diskVolumeInfo;
            return diskVolumeInfo;
        }

        /// <summary>
        /// Mirrors the email button: it shows the same status window and fires OnClrCallBack once
        /// after 10 ms on a thread-pool thread.
        /// </summary>
        private void ClearLogs_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (MsgWindow == null) MsgWindow = new StatusMsgWindow();
            MsgWindow.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            MsgWindow.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MsgWindow.Left = SharedResources.ScreenData.X(currentScreennumber) + ((SharedResources.ScreenData.W(currentScreennumber) / 2) - (this.Width / 2));
            MsgWindow.Top = SharedResources.ScreenData.Y(currentScreennumber) + ((SharedResources.ScreenData.H(currentScreennumber) / 2) - (this.Height / 2));
            MsgWindow.Activate();
            MsgWindow.Show();
            MsgWindow.Topmost = true;
            MsgWindow.label.Content = "Please Wait Clearing Old LogFiles";
            MsgWindow.labelA.Content = "";
            Clrtimer = new System.Threading.Timer((_) => OnClrCallBack(), null, 10, 0);
        }

        /// <summary>
        /// Posts code 3 progress messages with a 1 second pause each, so a run takes about 1 second
        /// plus 1 second per deleted file. The final code 65535 closes the window.
        /// </summary>
        private void OnClrCallBack()
        {
            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 3, string.Format("Looking For Old LogFiles"));
                Thread.Sleep(1000);
                // A missing folder throws here and goes to the outer catch, which shows the code 2
                // text for 4 seconds.
                string[] filePaths = System.IO.Directory.GetFiles(ProgramCDC8Path, "T*.log", System.IO.SearchOption.TopDirectoryOnly);
                foreach (string str in filePaths)
                {
                    // An IOException on one file, such as a file still in use, skips that file and
                    // continues. Other exceptions, such as access denied, end the loop through the
                    // outer catch. Progress is reported only after a successful delete.
                    try
                    {
                        File.Delete(str);
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 3, string.Format("Deleting {0}", str));
                        Thread.Sleep(1000);
                    }
                    catch (System.IO.IOException) { System.Console.WriteLine(""); }
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 65535, "");
            }
            catch (Exception ex)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 2, "");
                Thread.Sleep(4000);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 65535, "");
                Console.WriteLine(ex);
            }
        }

        private void ViewUSB_Data_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Opens the USB data view through the main menu of the device manager passed to the
            // constructor.
            MyCentreDm.MainMenu.ViewUSBData_ButtonClick();
        }

        private void Rack_Data_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Opens the rack data view through the same main menu.
            MyCentreDm.MainMenu.RackData_ButtonClick();
        }
        
        public static string GetProcessorInformation()
        {
            ManagementClass managClass = new ManagementClass("win32_processor");
            ManagementObjectCollection managCollec = managClass.GetInstances();
            string finalString = string.Empty;

            foreach (ManagementObject managObj in managCollec)
            {
                string cpuName = (string)managObj["Name"];
                cpuName = cpuName.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®").Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");
                finalString = cpuName + ", " + (string)managObj["Caption"] + ", " + (string)managObj["SocketDesignation"];

            }
            return finalString;
        }

        /// <summary>
        /// Returns the Name of the last computer-system instance, or an empty string when there are
        /// none.
        /// </summary>
        public static string GetComputerName()
        {
            ManagementClass managClass = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection managCollec = managClass.GetInstances();
            string finalString = string.Empty;

            foreach (ManagementObject managObj in managCollec)
            {
                finalString = (string)managObj["Name"];
            }

            return finalString;
        }

        /// <summary>
        /// Returns the first instance whose property is non-null. A null value throws
        /// NullReferenceException on ToString, and the empty catch moves on to the next instance.
        /// The fixed text is returned when none succeeds. The board, CD-ROM and BIOS helpers below
        /// follow the same pattern.
        /// </summary>
        public static string GetBoardMaker()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("Manufacturer").ToString(); }
                catch { }
            }
            return "Board Maker: Unknown";
        }

        public static string GetBoardProductId()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("Product").ToString(); }
                catch { }
            }
            return "Product: Unknown";
        }

        public static string GetCdRomDrive()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_CDROMDrive");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("Drive").ToString(); }
                catch { }
            }
            return "CD ROM Drive Letter: Unknown";
        }

        public static string GetBIOSmaker()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("Manufacturer").ToString(); }
                catch { }
            }
            return "BIOS Maker: Unknown";
        }

        /// <summary>
        /// Reads only the first processor. A null value throws, and there is no catch, so the
        /// exception reaches OnCallBack's catch and ends the email run.
        /// </summary>
        public static string GetProcessorId()
        {
            ManagementClass managClass = new ManagementClass("win32_processor");
            ManagementObjectCollection managCollec = managClass.GetInstances();

            string finalString = string.Empty;
            foreach (ManagementObject managObj in managCollec)
            {
                finalString = managObj.Properties["processorID"].Value.ToString();
                break;
            }

            return finalString;
        }

        /// <summary>
        /// Concatenates every logical disk's volume serial with no separator. Convert.ToString
        /// turns null into an empty string, so drives without a serial add nothing.
        /// </summary>
        public static string GetHDDSerialNo()
        {
            ManagementClass managClass = new ManagementClass("Win32_LogicalDisk");
            ManagementObjectCollection managCollec = managClass.GetInstances();
            string finalString = "";
            foreach (ManagementObject managObj in managCollec)
            {
                finalString += Convert.ToString(managObj["VolumeSerialNumber"]);
            }

            return finalString;
        }

        //Return MAC Address
        public static string GetMACAddress()
        {
            ManagementClass managClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection managCollec = managClass.GetInstances();
            string finalString = string.Empty;

            foreach (ManagementObject managObj in managCollec)
            {
                if (finalString == string.Empty)
                {
                    if ((bool)managObj["IPEnabled"])
                        finalString = managObj["MacAddress"].ToString();
                }
                managObj.Dispose();
            }
            finalString = finalString.Replace(":", "");
            return finalString;
        }

        public static string GetBIOSserNo()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("SerialNumber").ToString(); }
                catch { }
            }
            return "BIOS Serial Number: Unknown";
        }

        public static string GetBIOScaption()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
            foreach (var o in mbs.Get() )
            {
                ManagementObject mo = (ManagementObject)o;

                try { return mo.GetPropertyValue("Caption").ToString(); }
                catch { }
            }
            return "BIOS Caption: Unknown";
        }

        public static string GetAccountName()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_UserAccount");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("Name").ToString(); }
                catch { }
            }
            return "User Account Name: Unknown";
        }

        /// <summary>
        /// Sums the Capacity in bytes across all modules, then integer-divides by 1024 twice to get
        /// MB. Two 8589934592-byte modules give 17179869184 bytes, shown as 16384MB. A null
        /// Capacity converts to 0.
        /// </summary>
        public static string GetPhysicalMemory()
        {
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");
            //Execute the query
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            ManagementObjectCollection oCollection = oSearcher.Get();

            long MemSize = 0;
            long mCap = 0;

            // In case more than one Memory sticks are installed
            foreach (ManagementObject obj in oCollection)
            {
                mCap = Convert.ToInt64(obj["Capacity"]);
                MemSize += mCap;
            }
            MemSize = (MemSize / 1024) / 1024;
            return MemSize.ToString() + "MB";

        }

        /// <summary>
        /// Returns the slot count of the last memory array, or 0 when the query returns nothing.
        /// </summary>
        public static string GetNoRamSlots()
        {
            int MemSlots = 0;
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("SELECT MemoryDevices FROM Win32_PhysicalMemoryArray");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            ManagementObjectCollection oCollection = oSearcher.Get();
            foreach (ManagementObject obj in oCollection)
            {
                MemSlots = Convert.ToInt32(obj["MemoryDevices"]);
            }

            return MemSlots.ToString();
        }

        /// <summary>
        /// CurrentClockSpeed is in MHz, so multiplying by 0.001 gives GHz; 3600 becomes 3.6. Only
        /// the first processor is read, and null is returned when there is none. The unboxing cast
        /// needs the value to be exactly UInt32.
        /// </summary>
        public static double? GetCpuSpeedInGHz()
        {
            double? GHz = null;
            using (System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Processor"))
            {
                foreach (System.Management.ManagementObject mo in mc.GetInstances())
                {
                    GHz = 0.001 * (UInt32)mo.Properties["CurrentClockSpeed"].Value;
                    break;
                }
            }
            return GHz;
        }

        /// <summary>
        /// Reads the BIOS CurrentLanguage. The fallback returns the same text as GetBIOSmaker.
        /// </summary>
        public static string GetCurrentLanguage()
        {
            var mbs = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BIOS");
            foreach (ManagementObject mo in mbs.Get())
            {
                try { return mo.GetPropertyValue("CurrentLanguage").ToString(); }
                catch { }
            }
            return "BIOS Maker: Unknown";
        }

        /// <summary>
        /// Joins the trimmed caption, the version and the architecture of the first OS instance. A
        /// null caption throws on Trim and is skipped, and the fallback then returns the "BIOS
        /// Maker: Unknown" text.
        /// </summary>
        public static string GetOSInformation()
        {
            ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

            foreach (ManagementObject management in mos.Get())
            {
                try
                {
                    return (((string)management["Caption"]).Trim()) + ", " +  (string)management["Version"] + ", " + (string)management["OSArchitecture"];
                }
                catch { }
            }
            return "BIOS Maker: Unknown";
        }

        /// <summary>
        /// Keeps the first non-empty manufacturer value. A null value throws, which is not caught
        /// here.
        /// </summary>
        public static string GetCPUManufacturer()
        {
            string cpuMan = string.Empty;
            //create an instance of the Managemnet class with the
            //Win32_Processor class
            ManagementClass mgmt = new ManagementClass("Win32_Processor");
            //create a ManagementObjectCollection to loop through
            ManagementObjectCollection objCol = mgmt.GetInstances();
            foreach (ManagementObject obj in objCol)
            {
                if (cpuMan == string.Empty)
                {
                    // only return cpu Manufacturer from first CPU
                    cpuMan = obj.Properties["Manufacturer"].Value.ToString();
                }
            }
            return cpuMan;
        }

        /// <summary>
        /// Parses the clock speed in MHz via its string form and keeps the first non-zero value.
        /// </summary>
        public static int GetCPUCurrentClockSpeed()
        {
            int cpuClockSpeed = 0;
            //create an instance of the Managemnet class with the
            //Win32_Processor class
            ManagementClass mgmt = new ManagementClass("Win32_Processor");
            //create a ManagementObjectCollection to loop through
            ManagementObjectCollection objCol = mgmt.GetInstances();
            foreach (ManagementObject obj in objCol)
            {
                if (cpuClockSpeed == 0)
                {
                    // only return cpu clock from first CPU
                    cpuClockSpeed = Convert.ToInt32(obj.Properties["CurrentClockSpeed"].Value.ToString());
                }
            }
            return cpuClockSpeed;
        }

        /// <summary>
        /// Uses the same first-IP-enabled-adapter rule as GetMACAddress, applied to
        /// DefaultIPGateway. A null gateway on that adapter throws on ToString, which is not caught
        /// here.
        /// </summary>
        public static string GetDefaultIPGateway()
        {
            ManagementClass managClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection managCollec = managClass.GetInstances();
            string finalString = string.Empty;

            foreach (ManagementObject managObj in managCollec)
            {
                if (finalString == string.Empty)
                {
                    if ((bool)managObj["IPEnabled"])
                    {
                        finalString = managObj["DefaultIPGateway"].ToString();
                    }
                }
                managObj.Dispose();
            }
            finalString = finalString.Replace(":", "");
            return finalString;
        }

        /// <summary>
        /// Acts as a toggle. It kills every process with the program's name, and only when none was
        /// found does it start the program from the fixed path. A start failure is logged. Kill
        /// exceptions are not caught in this handler.
        /// </summary>
        private void WavesCentral_ButtonClick(object sender, RoutedEventArgs e)
        {
            bool AlreadyOpen = false;
            Process[] processlist = Process.GetProcesses();

            foreach (Process theprocess in processlist)
            {
                if (theprocess.ProcessName == "Waves Central")
                {
                    AlreadyOpen = true;
                    theprocess.Kill();
                }
            }

            if (AlreadyOpen == false)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = false;
                startInfo.UseShellExecute = false;
                startInfo.FileName = @"C:\Program Files (x86)\Waves Central\Waves Central.exe";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                try
                {
                    Process.Start(startInfo);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex);
                }
            }

        }
        /// <summary>
        /// The flag flips before the action, so a failed start still leaves it true and the next
        /// click only tries to kill. If the keyboard was closed some other way, the next click
        /// kills nothing and the one after starts it. All exceptions are swallowed.
        /// </summary>
        private void ShowKeyboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OnScreenKeyBoard == true)
                {
                    OnScreenKeyBoard = false;
                    Process[] Procs = Process.GetProcesses();

                    foreach (Process P in Procs)
                    {
                        if (P.ProcessName == "osk")
                        {
                            P.Kill();
                        }
                    }
                }
                else
                {
                    OnScreenKeyBoard = true;
                    Process.Start("OSK.EXE");
                }
            }
            catch (Exception)
            {
               
            }
        }
    }
}
