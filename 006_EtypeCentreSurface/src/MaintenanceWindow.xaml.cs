/*
 * Provides the central-screen maintenance window, where an operator can email a diagnostics
 * package, clear old log files, open the USB and rack data views, start or stop an external
 * program, and toggle the on-screen keyboard. The email and clear-logs buttons show the shared
 * StatusMsgWindow and start a one-shot thread-pool timer that runs the slow work off the UI
 * thread. That work posts integer status codes back through the Dispatcher to UpdateMsgUI, and it
 * always finishes with code 65535, which closes the status window and clears MsgWindow. The email
 * path copies T*.log files into a staging folder, writes usb.log, zips the folder, and builds the
 * message body from WMI queries, registry values and console configuration fields. The window
 * itself is a cached single instance handed out by Factory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Linq;
using Ionic.Zip;


using Galritra;
using Galritra.Objects;
using static Galritra.Objects.BaseObject;

using static System.Console;
using SharedResources;
using Microsoft.Win32;



namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for MaintenanceWindow.xaml
    /// </summary>
    public partial class MaintenanceWindow : Window
    {
        /// <summary>
        /// Staging folder for the email package. It is deleted and recreated on every email run, so
        /// the zip holds only files gathered by that run, and the zip is also written into this
        /// folder.
        /// </summary>
        private const String STR_Ctemplogs = "C:/templogs";
        private const String STR_CCDC8 = "C:/CDC8";
        public static String STR_CDC_SoftwareVersion = "CDC_SoftwareVersion";
        public static String STR_CDC_SoftwareDate = "CDC_SoftwareDate";

        /// <summary>
        /// Read-only record of three WMI strings per USB device. GetUSBDevices fills a list of
        /// these and OnCallBack writes each one as a line of usb.log.
        /// </summary>
        private class USBDeviceInfo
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
        /// <summary>
        /// Cached window returned by Factory. Nothing in this class resets it, so every call after
        /// the first reuses the first window and ignores the screen number and cdm it is given.
        /// </summary>
        private static MaintenanceWindow instance;

        /// <summary>
        /// Holds the same cdm object as MyCentreDm, typed as DeviceManager.
        /// </summary>
        DeviceManager MyDm;
        CentreSurfaceDm MyCentreDm;
        /// <summary>
        /// Screen index passed to ScreenData when the status window is centred.
        /// </summary>
        private int currentScreennumber;
        /// <summary>
        /// The one-shot timers are kept in static fields so a reference exists until they fire.
        /// Each button click replaces the previous timer.
        /// </summary>
        static System.Threading.Timer timer;
        static System.Threading.Timer Clrtimer;
        /// <summary>
        /// Same folder as STR_CCDC8 in backslash form; the clear-logs path searches this one.
        /// </summary>
        const String ProgramCDC8Path = @"C:\CDC8";
        /// <summary>
        /// Starts false and flips on each keyboard button press. It records what the button last
        /// did, not whether the keyboard process is actually running.
        /// </summary>
        private bool OnScreenKeyBoard;

        /// <summary>
        /// Matches UpdateMsgUI so worker-thread code can queue status updates onto the UI thread
        /// with Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void UpdateUIDelegate(StatusMsgWindow obj, int ErrorCode, string MSG);
        /// <summary>
        /// One status window shared by the email and clear-logs actions. It is created on demand,
        /// and UpdateMsgUI's default case sets it back to null so the next click builds a fresh
        /// one.
        /// </summary>
        private static StatusMsgWindow MsgWindow = null;
        /// <summary>
        /// Sizes and places the window over the central screen without borders, keeps it topmost,
        /// and adds it to cdm.CentralWindows.
        /// </summary>
        public MaintenanceWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {

            InitializeComponent();
            this.MyCentreDm = cdm;
            currentScreennumber = ScreenNumber;
            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;
            this.MyDm = cdm;
            cdm.CentralWindows.Add(this);
            this.Top = (double)App.CentralTop;
            this.Left = (double)App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            // MetaContainer sits below the notification bar: its height is reduced by the bar
            // height and its top margin equals it. For example, a 1080-high screen with a 40-high
            // bar gives a 1040-high container starting at 40.
            this.MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            this.MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0.0d, (double)BaseObject.NotificationbarHeight, 0.0d, 0.0d);
            this.Topmost = true;

        }
        /// <summary>
        /// Builds the window on the first call and reuses it afterwards; Activate brings it forward
        /// each time.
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
        /// Marks every key event routed here as handled, so the key goes no further along the event
        /// route.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }

        /// <summary>
        /// Shows the status message and then hands the email work to a timer thread, so the UI
        /// thread stays free to draw the message while the package is built and sent.
        /// </summary>
        private void EmailLogs_ButtonClick(object sender, RoutedEventArgs e)
        {

            if (MsgWindow == null)
                MsgWindow = new StatusMsgWindow();
            MsgWindow.Height = (double)BaseObject.CentralScrenHeight;
            MsgWindow.Width = (double)BaseObject.CentralScreenWidth;
            // Centres on the chosen screen as screen X plus half the screen width minus half of
            // this window's width. For example, a screen at X 1920 that is 1920 wide, with a
            // 1920-wide window, gives Left 1920.
            MsgWindow.Left = ScreenData.X(currentScreennumber) + ((double)(ScreenData.W(currentScreennumber) / 2) - this.Width / 2);
            MsgWindow.Top = ScreenData.Y(currentScreennumber) + ((double)(ScreenData.H(currentScreennumber) / 2) - this.Height / 2);
            MsgWindow.Activate();
            MsgWindow.Show();
            MsgWindow.Topmost = true;
            MsgWindow.label.Content = "Please Wait Attempting to Email GALRITRA";
            MsgWindow.labelA.Content = "";
            // Due time 10 ms and period 0 make the timer fire once on a thread-pool thread.
            // OnCallBack therefore must reach any UI element only through the Dispatcher.
            timer = new System.Threading.Timer(
                    new TimerCallback((_) =>
                    {
                        OnCallBack();

                    }), null, 10, 0);
        }

        /// <summary>
        /// Runs on the UI thread. Code 0 reports a sent email, 1 a send failure, 2 a clearing
        /// error, and 3 a clearing progress step whose detail text comes from Msg. Any other value
        /// (the callers use 65535) closes and disposes the window and clears MsgWindow.
        /// </summary>
        private void UpdateMsgUI(StatusMsgWindow obj, int errorcode, string Msg)
        {
            switch (errorcode)
            {
                case 0:
                    obj.label.Content = "Email Sent OK";
                    obj.labelA.Content = "";
                    break;
                case 1:
                    obj.label.Content = "ERROR In Sending Email To GALRITRA";
                    obj.labelA.Content = "PLEASE CHECK NETWORK/INTERNET CONNECTIONS";
                    break;
                case 2:
                    obj.label.Content = "ERROR Clearing Logs";
                    obj.labelA.Content = "" ;
                    break;
                case 3:
                    obj.label.Content = "Clearing Logs";
                    obj.labelA.Content = Msg;
                    break;
                default:
                    obj.Close();
                    obj.Dispose();
                    MsgWindow = null;
                    break;
            }

        }
        /// <summary>
        /// Runs on the timer thread and builds and sends the diagnostics package. Any exception at
        /// any step is caught at the end, reported as code 1, held on screen for 4 seconds, and
        /// then the window is closed with 65535.
        /// </summary>
        private void OnCallBack()
        {
            try
            {
                // Called before the body reads the configuration fields further down.
                BaseObject.GetConsoleSize();
                // DeleteDirectory removes the whole tree, including read-only files, before the
                // folder is recreated empty.
                if (Directory.Exists(STR_Ctemplogs))
                {
                    DeleteDirectory(STR_Ctemplogs);
                }

                Directory.CreateDirectory(STR_Ctemplogs);
                String s;
                if (Directory.Exists(STR_CCDC8))
                {
                    // Only top-level files whose names start with T and end in .log are copied.
                    // Overwrite is true, although the folder was just emptied.
                    foreach (string f in Directory.GetFiles(STR_CCDC8, "T*.log", SearchOption.TopDirectoryOnly))
                    {
                        File.Copy(f, f.Replace(STR_CCDC8, STR_Ctemplogs), true);
                    }
                }


                String ConsoleLauncherVersion;
                // GetVersionInfo throws if the launcher executable is missing, which sends the
                // whole run into the catch block and reports a send failure.
                ConsoleLauncherVersion = FileVersionInfo.GetVersionInfo(@"c:/launcher/consolelauncher.exe").ProductVersion;
                // The sender address and subject are built from the machine's host name.
                string from = string.Format("{0}@console.example", Dns.GetHostName());
                string subject = string.Format("Email From {0}", Dns.GetHostName());
                // An empty address leaves the request URL ending at the service path. On any
                // failure GetCountryByIP returns an empty string, so the body is still built.
                string city = GetCountryByIP("");
                string body = string.Format("Hi From {0} In {1},\n\nMy Software Version is {2}, Dated {3}, Launcher {4}\n",
                    Dns.GetHostName(), city, CDC_VersionNumber, CDC_VersionDate, ConsoleLauncherVersion);
                body = body + "\n\nFetch hardware information of your computer.\n";
                body = body + "Computer Name          :=> " + GetComputerName();
                body = body + "\n";
                body = body + "Processor Information  :=> " + GetProcessorInformation();
                body = body + "\n";
                body = body + "Motherboard Maker      :=> " + GetBoardMaker();
                body = body + "\n";
                body = body + "Mothor Board Product ID:=> " + GetBoardProductId();
                body = body + "\n";
                body = body + "BIOS Maker             :=> " + GetBIOSmaker();
                body = body + "\n";
                body = body + "Processor Id           :=> " + GetProcessorId();
                body = body + "\n";
                body = body + "HDD Serial No          :=> " + GetHDDSerialNo();
                body = body + "\n";
                body = body + "MAC Address            :=> " + GetMACAddress();
                body = body + "\n";
                body = body + "BIOS Serial No         :=> " + GetBIOSserNo();
                body = body + "\n";
                body = body + "BIOS Caption           :=> " + GetBIOScaption();
                body = body + "\n";
                body = body + "Account Name           :=> " + GetAccountName();
                body = body + "\n";
                body = body + "Physical Memory        :=> " + GetPhysicalMemory();
                body = body + "\n";
                body = body + "No of RAM Slots        :=> " + GetNoRamSlots();
                body = body + "\n";
                // A null result from GetCpuSpeedInGHz formats as an empty string here.
                body = body + "CPU Speed In GHz       :=> " + GetCpuSpeedInGHz().ToString();
                body = body + "\n";
                body = body + "Current Language       :=> " + GetCurrentLanguage();
                body = body + "\n";
                body = body + "OS Information         :=> " + GetOSInformation();
                body = body + "\n";
                body = body + "CPU Manufacturer       :=> " + GetCPUManufacturer();
                body = body + "\n";
                body = body + "CPU Current Clock Speed:=> " + GetCPUCurrentClockSpeed().ToString();
                body = body + "\n\n";
                // Adds one line per ready drive, with sizes in GB.
                body = body + GetDiskVolumeInfo();

                body = body + string.Format($"\n\n---------- Confguration ----------\n");
                body = body + $"\n Type: {ConsoletypeString}\n";
                body = body + $"\n Number Of Mix Channels: {MaxMixChannels}\n";
                body = body + $"\n Number Of Input Channels: {MaxInputChannels}\n";
                body = body + $"\n Number Of Monitor Channels: {MaxListenChannels}\n";
                body = body + $"\n Number Of Output Buses: {MaxOutputChannels}\n";
                body = body + string.Format($"\n\n---------- Console Modes ----------\n");
                body = body + $"\n Console MegaComms Mode: {ConsoleModeString}\n";
                body = body + $"\n Console HeadAmp Mode: {ConsoleHeadAmpString}\n";

                body = body + "\n---------- CDC USB Hardware ----------\n";
                RegistryKey key;
                // Opens the CurrentUser CDC_Hardware key. If the key is missing the result is null
                // and only the section header is added. Each value is written as name: value,
                // wrapped in blank lines in this section and on single lines in the two rack
                // sections.
                key = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true);
                if (key != null)
                {
                    foreach (String  r in key.GetValueNames())
                    {
                        body = body + $"\n{r}: {key.GetValue(r).ToString()}\n";
                    }
                }

                body = body + string.Format($"\n\n");
                body = body + "\n---------- CDC Rack 1 Hardware ----------\n";
                // Same pattern for the CDC_RACK_1 key.
                key = Registry.CurrentUser.OpenSubKey("CDC_RACK_1", true);
                if (key != null)
                {
                    foreach (String r in key.GetValueNames())
                    {
                       
                        body = body + $"{r}: {key.GetValue(r).ToString()}\n";
                    }
                }
                body = body + string.Format($"\n\n");
                body = body + "\n---------- CDC Rack 2 Hardware ----------\n";
                // Same pattern for the CDC_RACK_2 key.
                key = Registry.CurrentUser.OpenSubKey("CDC_RACK_2", true);
                if (key != null)
                {
                    foreach (String r in key.GetValueNames())
                    {
                        body = body + $"{r}: {key.GetValue(r).ToString()}\n";
                    }
                }
                body = body + string.Format($"\n\n");


                // usb.log is written into the staging folder before zipping, so it is part of the
                // attachment.
                List<USBDeviceInfo> usbDevices = GetUSBDevices();
                using (StreamWriter sw = File.CreateText("C:/templogs//usb.log"))
                {

                    foreach (var usbDevice in usbDevices)
                    {
                        sw.WriteLine(string.Format("Device ID: {0}, PNP Device ID: {1}, Description: {2}\n",
                            usbDevice.DeviceID, usbDevice.PnpDeviceID, usbDevice.Description));
                    }
                    sw.Close();
                }

                String Attachfilepath;
                // s becomes the folder name inside the zip, for example host A, date B and version
                // 3 give "A_B_V3". GetFileName returns it unchanged unless it contains path
                // separators.
                s = string.Format("{0}_{1}_V{2}", Dns.GetHostName(), CDC_VersionDate, CDC_VersionNumber);
                // The zip uses the same name and sits in the staging folder; any existing file of
                // that name is removed first.
                Attachfilepath = string.Format(@"C:\templogs\{0}_{1}_V{2}.zip", Dns.GetHostName(),
                    CDC_VersionDate, CDC_VersionNumber);
                if (File.Exists(Attachfilepath))
                {
                    File.Delete(Attachfilepath);
                }

                // DotNetZip packs the staging folder under the folder name s, using 1,000,000-byte
                // I/O and codec buffers.
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(STR_Ctemplogs, System.IO.Path.GetFileName(s));
                    zip.BufferSize = 1000000;
                    zip.CodecBufferSize = 1000000;

                    zip.Save(Attachfilepath);
                }






                MailMessage mail;

                // Only a null ET_Email falls back to the fixed support address; any other value,
                // including an empty string, is used as the recipient.
                if (BaseObject.ET_Email == null)
                    mail = new MailMessage(from, "support@sound.example");

                else
                    mail = new MailMessage(from, BaseObject.ET_Email);
                mail.Subject = subject;
                mail.Body = body;
                mail.Attachments.Add(new Attachment(Attachfilepath));

                bool sent;
                // Disposing the message also releases the zip attachment it holds.
                using (mail)
                {
                    // Send returns true or false, and the result picks status code 0 or 1.
                    sent = QiHe.CodeLib.Net.EmailSender.Send(mail);
                }
                if (sent)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 0, "");

                    // The 4-second pause on the worker thread keeps the result on screen before
                    // code 65535 closes the window.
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

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 1, "");

                Thread.Sleep(4000);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 65535, "");

                Console.WriteLine(ex);
            }

        }
        /// <summary>
        /// Requests XML from the lookup service, takes the first "query" element, and returns the
        /// text of its child at index 1 followed by the child at index 2 in brackets: children "A"
        /// and "B" give "A(B)". Any network, parse or missing-node error is written to the console
        /// and an empty string is returned.
        /// </summary>
        public string GetCountryByIP(string ipAddress)
        {
            string results = "";
            try
            {
                var ipInfo = IPRequestHelper("http://ip-api.com/xml/" + ipAddress);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(ipInfo);
                
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("query");
                
                NameValueCollection nvc = new NameValueCollection();

                nvc.Add(xmlNodeList.Item(0).ChildNodes[2].InnerText, xmlNodeList.Item(0).ChildNodes[2].Value);

                results = xmlNodeList.Item(0).ChildNodes[1].InnerText.ToString();
                results = results + "(" + xmlNodeList.Item(0).ChildNodes[2].InnerText.ToString() + ")";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return results;
        }
        /// <summary>
        /// Makes a blocking GET request and returns the entire response body as a string. Network
        /// and HTTP errors are not caught here, so they reach the caller.
        /// </summary>
        public string IPRequestHelper(string url)
        {
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
            HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
            StreamReader reader = new StreamReader(myResponse.GetResponseStream());
            string results = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();

            return results;
        }
        /// <summary>
        /// Delete the directory recursively
        /// </summary>
        /// <param name="path"></param>
        public static void DeleteDirectory(string path)
        {
            // Does nothing when the path does not exist.
            if (Directory.Exists(path))
            {
                DeleteDirectory(path, true);
            }
        }

        /// <param name="path">Directory</param>
        /// <param name="recursive">Subdirectory delete flag</param>
        /// <remarks>Delete all directory files | Subdirectories and files if recursive is true</remarks>
        public static void DeleteDirectory(string path, bool recursive)
        {

            // Subfolders are emptied and removed first because the non-recursive Directory.Delete
            // at the end throws on a folder that still has contents. With recursive false, any
            // subfolder makes that call throw.
            if (recursive)
            {
                string[] dirs = Directory.GetDirectories(path);
                foreach (string dir in dirs)
                {
                    DeleteDirectory(dir, recursive);
                }
            }

            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                FileAttributes attributes = File.GetAttributes(file);
                // File.Delete refuses read-only files, so the ReadOnly bit is cleared first. The
                // XOR only runs when the bit is set, so it always clears the bit and never sets
                // it.
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(file, attributes ^ FileAttributes.ReadOnly);
                }
                File.Delete(file);
            }

            Directory.Delete(path);
        }
     



        /// <summary>
        /// Queries Win32_PnPEntity for devices whose DeviceID starts with USB and copies DeviceID,
        /// PNPDeviceID and Description for each one. A property with no value comes through as
        /// null.
        /// </summary>
        private static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();
            ManagementObjectCollection collection;
            using (var searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_PnPEntity where DeviceID Like ""USB%"""))
                collection = searcher.Get();

            foreach (var device in collection)
            {
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("PNPDeviceID"),
                (string)device.GetPropertyValue("Description")
                ));
            }

            collection.Dispose();
            return devices;
        }

        /// <summary>
        /// Sizes are converted from bytes to GB and rounded to two places. For example,
        /// 256060514304 / 1073741824 gives 238.47 GB. A drive that is not ready is skipped.
        /// </summary>
        private static string GetDiskVolumeInfo()
        {
            // The header is added after the loop, so it appears even when no drive is ready and
            // the list is empty.
            string volumeInfo = string.Empty;
            double sizeFactor = Math.Pow(1024, 3);
            foreach (var drive in DriveInfo.GetDrives())
            {
                if (!drive.IsReady)
                    continue;
                volumeInfo += string.Format(string.Format("Drive: {0}  {1} GB free space out of total: {2} GB.\n",
                    drive.Name,
                    Math.Round(drive.TotalFreeSpace / sizeFactor, 2),
                    Math.Round(drive.TotalSize / sizeFactor, 2)));

            }
            volumeInfo = "Disk Volume Information:\n" + volumeInfo;
            return volumeInfo;
        }

        /// <summary>
        /// Mirrors EmailLogs_ButtonClick, but the timer runs OnClrCallBack instead.
        /// </summary>
        private void ClearLogs_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (MsgWindow == null)
                MsgWindow = new StatusMsgWindow();
            MsgWindow.Height = (double)BaseObject.CentralScrenHeight;
            MsgWindow.Width = (double)BaseObject.CentralScreenWidth;
            MsgWindow.Left = ScreenData.X(currentScreennumber) + ((double)(ScreenData.W(currentScreennumber) / 2) - this.Width / 2);
            MsgWindow.Top = ScreenData.Y(currentScreennumber) + ((double)(ScreenData.H(currentScreennumber) / 2) - this.Height / 2);
            MsgWindow.Activate();
            MsgWindow.Show();
            MsgWindow.Topmost = true;
            MsgWindow.label.Content = "Please Wait Clearing Old LogFiles";
            MsgWindow.labelA.Content = "";
            Clrtimer = new System.Threading.Timer(
                    new TimerCallback((_) =>
                    {

                        OnClrCallBack();

                    }), null, 10, 0);
        }
        /// <summary>
        /// Runs on the timer thread and deletes each top-level T*.log in the log folder. It posts a
        /// code-3 progress line and pauses 1 second per step so each line can be read.
        /// </summary>
        private void OnClrCallBack()
        {


            try
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 3, string.Format("Looking For Old LogFiles"));
                Thread.Sleep(1000);
                // If the folder is missing, GetFiles throws, and the outer catch shows code 2 for
                // 4 seconds before closing the window.
                foreach (string f in Directory.GetFiles(ProgramCDC8Path, "T*.log", SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        // An IOException, such as a locked file, skips only that file and the loop
                        // continues. Other exceptions, such as access denied, leave the loop and
                        // reach the outer catch.
                        File.Delete(f);
                        // A "Deleting" line is shown only after the delete has succeeded.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new UpdateUIDelegate(UpdateMsgUI), MsgWindow, 3, string.Format("Deleting {0}", f));
                        Thread.Sleep(1000);
                    }
                    catch (IOException)
                    {
                        Console.WriteLine("");
                    }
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

        /// <summary>
        /// Hands the request to the main menu's USB data view.
        /// </summary>
        private void ViewUSB_Data_ButtonClick(object sender, RoutedEventArgs e)
        {
            MyCentreDm.MainMenu.ViewUSBData_ButtonClick();
        }
        /// <summary>
        /// Hands the request to the main menu's rack data view.
        /// </summary>
        private void Rack_Data_ButtonClick(object sender, RoutedEventArgs e)
        {
            MyCentreDm.MainMenu.RackData_ButtonClick();
        }
        /// <summary>
        /// Swaps (TM), (R) and (C) markers in either case for symbols and shrinks runs of spaces.
        /// For example, "X(R)    Y(TM)" becomes "X® Y™". Info is overwritten on each processor
        /// instance, so only the last one's name, caption and socket are returned.
        /// </summary>
        public static string GetProcessorInformation()
        {
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();
            String Info = string.Empty;
            foreach (ManagementObject mo in moc)
            {

                string name = (string)mo["Name"];
                name = name.Replace("(TM)", "™").Replace("(tm)", "™").Replace("(R)", "®").Replace("(r)", "®").Replace("(C)", "©").Replace("(c)", "©").Replace("    ", " ").Replace("  ", " ");

                Info = name + ", " + (string)mo["Caption"] + ", " + (string)mo["SocketDesignation"];

            }
            return Info;
        }
        /// <summary>
        /// Returns the Name of the last Win32_ComputerSystem instance, or an empty string if there
        /// are none.
        /// </summary>
        public static string GetComputerName()
        {
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            String info = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                info = (string)mo["Name"];
            }

            return info;
        }
        /// <summary>
        /// Returns the first base board Manufacturer that can be read. A failed read, such as a
        /// null value, moves on to the next instance, and the fixed fallback text is returned if
        /// none works.
        /// </summary>
        public static string GetBoardMaker()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BaseBoard");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Manufacturer").ToString();
                }
                catch
                {
                }
            }

            return "Board Maker: Unknown";
        }
        /// <summary>
        /// Same first-readable-instance pattern as GetBoardMaker, reading the base board Product.
        /// </summary>
        public static string GetBoardProductId()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BaseBoard");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Product").ToString();
                }
                catch
                {
                }
            }

            return "Product: Unknown";
        }
        /// <summary>
        /// Same pattern, returning the first CD-ROM drive letter.
        /// </summary>
        public static string GetCdRomDrive()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_CDROMDrive");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Drive").ToString();
                }
                catch
                {
                }
            }

            return "CD ROM Drive Letter: Unknown";
        }
        /// <summary>
        /// Same pattern, reading the BIOS Manufacturer.
        /// </summary>
        public static string GetBIOSmaker()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BIOS");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Manufacturer").ToString();
                }
                catch
                {
                }
            }

            return "BIOS Maker: Unknown";
        }
        /// <summary>
        /// Reads processorID from the first processor only. A null value throws out of this method
        /// and is not caught here.
        /// </summary>
        public static string GetProcessorId()
        {
            ManagementClass mc = new ManagementClass("win32_processor");
            ManagementObjectCollection moc = mc.GetInstances();
            String Id = string.Empty;
            foreach (ManagementObject mo in moc)
            {

                Id = mo.Properties["processorID"].Value.ToString();
                break;
            }
            return Id;
        }
        /// <summary>
        /// Joins the VolumeSerialNumber of every logical disk with no separator, turning nulls into
        /// empty strings. For example, "AB12" and "CD34" give "AB12CD34".
        /// </summary>
        public static string GetHDDSerialNo()
        {
            ManagementClass mangnmt = new ManagementClass("Win32_LogicalDisk");
            ManagementObjectCollection mcol = mangnmt.GetInstances();
            String result = "";
            foreach (ManagementObject strt in mcol)
            {
                result += Convert.ToString(strt["VolumeSerialNumber"]);
            }
            return result;
        }
        /// <summary>
        /// Takes the MAC of the first adapter with IPEnabled true and removes the colons, so
        /// "00:11:22:33:44:55" becomes "001122334455". Every adapter object is disposed, including
        /// those after the match.
        /// </summary>
        public static string GetMACAddress()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            String MACAddress = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == string.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true) MACAddress = mo["MacAddress"].ToString();
                }
                mo.Dispose();
            }
            MACAddress = MACAddress.Replace(":", "");
            return MACAddress;
        }
        /// <summary>
        /// Same first-readable-instance pattern, reading the BIOS SerialNumber.
        /// </summary>
        public static string GetBIOSserNo()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BIOS");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("SerialNumber").ToString();
                }
                catch
                {
                }
            }

            return "BIOS Serial Number: Unknown";
        }
        /// <summary>
        /// Same pattern, reading the BIOS Caption.
        /// </summary>
        public static string GetBIOScaption()
        {


            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BIOS");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Caption").ToString();
                }
                catch
                {
                }
            }

            return "BIOS Caption: Unknown";
        }
        /// <summary>
        /// Same pattern, returning the first Win32_UserAccount Name.
        /// </summary>
        public static string GetAccountName()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_UserAccount");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("Name").ToString();
                }
                catch
                {
                }
            }

            return "User Account Name: Unknown";
        }
        public static string GetPhysicalMemory()
        {
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery = new ObjectQuery("SELECT Capacity FROM Win32_PhysicalMemory");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery);
            ManagementObjectCollection oCollection = oSearcher.Get();

            long MemSize = 0;
            long mCap = 0;

            // In case more than one Memory sticks are installed
            foreach (ManagementObject obj in oCollection)
            {
                // Capacity is in bytes and is summed across all modules before the MB conversion
                // below.
                mCap = Convert.ToInt64(obj["Capacity"]);
                MemSize += mCap;
            }

            // Integer division twice by 1024 gives whole MB. For example, two 8589934592-byte
            // modules total 17179869184 bytes, which is 16384MB.
            MemSize = (MemSize / 1024) / 1024;
            return MemSize.ToString() + "MB";
        }
        /// <summary>
        /// Returns the MemoryDevices count of the last physical memory array, or "0" if WMI reports
        /// none.
        /// </summary>
        public static string GetNoRamSlots()
        {
            int MemSlots = 0;
            ManagementScope oMs = new ManagementScope();
            ObjectQuery oQuery2 = new ObjectQuery("SELECT MemoryDevices FROM Win32_PhysicalMemoryArray");
            ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery2);
            ManagementObjectCollection oCollection = oSearcher.Get();
            foreach (ManagementObject obj in oCollection)
            {
                MemSlots = Convert.ToInt32(obj["MemoryDevices"]);
            }
            return MemSlots.ToString();

        }
        /// <summary>
        /// CurrentClockSpeed is in MHz, so multiplying by 0.001 gives GHz: 3400 becomes 3.4. Only
        /// the first processor is read, and the result is null if no processor is returned.
        /// </summary>
        public static double? GetCpuSpeedInGHz()
        {
            double? GHz = null;
            using (ManagementClass mc = new ManagementClass("Win32_Processor"))
            {
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    GHz = 0.001 * (UInt32)mo.Properties["CurrentClockSpeed"].Value;
                    break;
                }
            }
            return GHz;
        }
        /// <summary>
        /// Same first-readable-instance pattern, reading the BIOS CurrentLanguage.
        /// </summary>
        public static string GetCurrentLanguage()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_BIOS");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return share.GetPropertyValue("CurrentLanguage").ToString();
                }
                catch
                {
                }
            }

            return "BIOS Maker: Unknown";
        }
        /// <summary>
        /// Joins the trimmed Caption, the Version and the OSArchitecture with ", " from the first
        /// operating system instance whose values can be read.
        /// </summary>
        public static string GetOSInformation()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

            foreach (ManagementObject share in searcher.Get())
            {
                try
                {
                    return ((string)share["Caption"]).Trim() + ", " + (string)share["Version"] + ", " + (string)share["OSArchitecture"];
                }
                catch
                {
                }
            }

            return "BIOS Maker: Unknown";
        }
        public static string GetCPUManufacturer()
        {
            String cpuMan = string.Empty;
            //create an instance of the Managemnt class with the
            //Win32_Processor class
            ManagementClass mgmt = new ManagementClass("Win32_Processor");
            //create a ManagementObjectCollection to loop through
            ManagementObjectCollection objCol = mgmt.GetInstances();
            //start our loop for all processors found
            foreach (ManagementObject obj in objCol)
            {
                // The whole loop still runs, but only the first non-empty manufacturer is kept.
                if (cpuMan == string.Empty)
                {
                    // only return manufacturer from first CPU
                    cpuMan = obj.Properties["Manufacturer"].Value.ToString();
                }
            }
            return cpuMan;
        }
        public static int GetCPUCurrentClockSpeed()
        {
            int clockSpeed = 0;
            //create an instance of the Managemnt class with the
            //Win32_Processor class
            ManagementClass mgmt = new ManagementClass("Win32_Processor");
            //create a ManagementObjectCollection to loop through
            ManagementObjectCollection objCol = mgmt.GetInstances();
            //start our loop for all processors found
            foreach (ManagementObject obj in objCol)
            {
                // The first non-zero speed is kept, so a processor reporting 0 is passed over in
                // favour of the next one.
                if (clockSpeed == 0)
                {
                    //only return cpu clock speed from first CPU
                    clockSpeed = Convert.ToInt32(obj.Properties["CurrentClockSpeed"].Value.ToString());
                }
            }
            return clockSpeed;
        }
        /// <summary>
        /// Uses the same first-IP-enabled-adapter scan as GetMACAddress, converts that adapter's
        /// DefaultIPGateway value with ToString, and removes colons.
        /// </summary>
        public static string GetDefaultIPGateway()
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            String defaultipgateway = string.Empty;
            foreach (ManagementObject mo in moc)
            {
                if (defaultipgateway == string.Empty)
                {
                    if ((bool)mo["IPEnabled"] == true) defaultipgateway = mo["DefaultIPGateway"].ToString();
                }
                mo.Dispose();
            }
            defaultipgateway = defaultipgateway.Replace(":", "");
            return defaultipgateway;
        }

        /// <summary>
        /// Works as a toggle. If a process with that name is running, every matching instance is
        /// killed and nothing is started. Otherwise the program is launched from its fixed install
        /// path, and a failed start is only written to the console.
        /// </summary>
        private void WavesCentral_ButtonClick(object sender, RoutedEventArgs e)
        {
            bool isOpen = false;
            Process[] pname = Process.GetProcesses();
            foreach (Process p in pname)
            {
                if (p.ProcessName == "Waves Central")
                {
                    isOpen = true;
                    p.Kill();
                }
            }

            if (!isOpen)
            {
                ProcessStartInfo PSI = new ProcessStartInfo();
                PSI.CreateNoWindow = false;
                PSI.UseShellExecute = false;
                PSI.FileName = @"C:\Program Files (x86)\Waves Central\Waves Central.exe";
                PSI.WindowStyle = ProcessWindowStyle.Hidden;
                try
                {
                    Process.Start(PSI);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// The flag is flipped before the process is killed or started. If either step throws, the
        /// exception is swallowed and the flag stays flipped.
        /// </summary>
        private void ShowKeyboard_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (OnScreenKeyBoard == true)
                {
                    OnScreenKeyBoard = false;

                    Process[] lProcessArray = Process.GetProcesses();

                    foreach (Process p in lProcessArray)
                    {
                        // Kills every running instance named osk, not only one started by this
                        // button.
                        if (p.ProcessName == "osk")
                            p.Kill();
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
