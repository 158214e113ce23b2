/*
 * Part of the launcher's main WPF window. It holds static handles for the audio and surface
 * processes and static USB controller objects, one per surface board. It also implements the fader
 * calibration panel. Calibrating a bay first writes a default calibration XML file for that bay if
 * none exists, then asks that bay's USB controllers to calibrate. Setting zero takes two clicks:
 * the first reveals a confirm button with a prompt, and the second sends the zero command and
 * hides that button again. The rest is helpers: disposing the process objects, listing network
 * adapter MAC addresses, renaming a registry value, and Win32 window-function imports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Galritra;
using Galritra.Objects;
using Ionic.Zip;
using Microsoft.Win32;



using ZipFile = Ionic.Zip.ZipFile;

namespace ConsoleLauncher
{
    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Used as the element names for each fader in the calibration XML, indexed from 0 to
        /// FaderCount-1. It must therefore hold at least 16 entries for the left and right bays,
        /// and each entry must be a valid XML name or the writer throws.
        /// </summary>
        public string[] LayerFaderNames;

        private bool SetMaster;
        private Thread SoftwareFtpThread;

        public readonly DispatcherTimer WindowDisableTimer;

        public readonly DispatcherTimer CheckSurfaceTimer;
        int CentreCheck;
        string NewSoftwareFile;
        private UInt16 UpdateFlag;
        public ConsoleTypeWindow SelectConsoleTypeWindow;

        public InvalidSetupWindow ErrorMessageInvalidWindow;

        const string STR_ColdStart = "Cold Starting";
        const string STR_WarmStart = "Warm Starting";
        const string STR_LoaderColdStartMode = "LoaderColdStartMode";
        public const string STR_RunningSam = "Running Sam";
        public const string STR_NoSam = "No Sam";
        public const string STR_YesSam = "Yes Sam";
        private const string STR_DirectConsoleMode = "Direct Rack Control Mode";
        private const string STR_MasterHeadAmpMode = "Master Head Amp Gain Control Mode";
        private const string STR_SlaveHeadAmpMode = "Slave Head Amp Gain Control Mode";
        private static string STR_CDC_;
        private static string STR_CDC_Slash;
        private static string STR_Slash_CDC;
        private const string AudioProcessPath = @"CDC8\Etype_AudioRack.exe";
        private const string CentreSurfaceProcessPath = @"CDC8\Etype_CentreSurface.exe";
        private const string AutoSurfaceProcessPath = @"CDC8\Etype_AutoSurface.exe";
        private readonly String ConsoleServerString;
        private readonly string ConsoleTypeString;

        public static Process CdcUpGrader;
        private const string MainSurfaceProcessPath = @"CDC8\Etype_MainSurface.exe";
        private const string SamSurfaceProcessPath = @"CDC8\Sam\Etype_SamSurface.exe";
        private uint firmwareavailable = 0;

        public static Window m_CalWindow;
        private CultureInfo GB_CultInfo;
        private CultureInfo US_CultInfo;

        private const string WavesDriveName = @"GALRITRA_WAVES";

        /// <summary>
        /// These GUIDs are parsed from RegKey string constants when the type is first used. A
        /// constant that is not in GUID format makes the static initializer throw a
        /// TypeInitializationException.
        /// </summary>
        private static Guid FaderGuid = new Guid( RegKey.Fader_Surface );
        /// <summary>
        /// nameof yields the field's own identifier, so this field holds
        /// "LeftFaderSurfaceUsbThreadString", and each sibling thread-name field likewise holds its
        /// own name.
        /// </summary>
        public static string LeftFaderSurfaceUsbThreadString = nameof( LeftFaderSurfaceUsbThreadString );

        private static Guid RightFaderGuid = new Guid( RegKey.RightFader_Surface );
        public static string RightFaderSurfaceUsbThreadString = nameof( RightFaderSurfaceUsbThreadString );

        private static Guid EncoderGuid = new Guid( RegKey.Encoder_Surface );
        public static string EncoderSurfaceUsbThreadString = nameof( EncoderSurfaceUsbThreadString );

        private static Guid MasterGuid = new Guid( RegKey.Master_Surface );
        public static string CentreSurfaceUsbThreadString = nameof( CentreSurfaceUsbThreadString );

        private static Guid IORackUsbGiud = new Guid( RegKey.IO_Backplane );
        public static string IORackUsbThreadString = nameof( IORackUsbThreadString );

        private static Guid PwrSwGuid = new Guid( RegKey.PwrSw_Surface );
        public static string PwrSwUsbThreadString = nameof( PwrSwUsbThreadString );

        private static Guid WavesIOSurfaceUsbGiud = new Guid( RegKey.WavesIOSurface );
        public static string WavesIOSurfaceUsbThreadString = nameof( WavesIOSurfaceUsbThreadString );

        public static Guid Connected_PowerBoard_Guid = new Guid( RegKey.Connected_PowerBoard );
        public static string PwrDispUsbThreadString = nameof( PwrDispUsbThreadString );

        private static Guid LeftUserLayerGuid = new Guid( RegKey.LeftUser );
        public static string LeftUserLayerrSurfaceUsbThreadString = nameof( LeftUserLayerrSurfaceUsbThreadString );

        private static Guid RightUserLayerGuid = new Guid( RegKey.RightUser );
        public static string RightUserLayerrSurfaceUsbThreadString = nameof( RightUserLayerrSurfaceUsbThreadString );




        /// <summary>
        /// Static, so one set is shared by every MainWindow instance. The calibration and zero
        /// handlers below call into these, so they must be assigned before those buttons are used.
        /// </summary>
        public static UsbControl FaderUpdate;
        public static UsbControl RightFaderUpdate;
        public static UsbControl encoderupdate;
        public static UsbControl masterupdate;
        public static UsbControl backplainupdate;
        public static UsbControl PwrSwUpdate;
        public static UsbControl PwrDistributionUpdate;
        public static UsbControl WavesIOUpdate;
        public static UsbControl RLeftFaderUpdate;
        public static UsbControl RRightFaderUpdate;
        public static UsbControl Rencoderupdate;
        public static UsbControl LeftUserDefUpdate;
        public static UsbControl RightUserDefUpdate;
        public bool RuningSamFlag;

        public static Thread thread;
        public static Thread launcherthread;

        /// <summary>
        /// Writes a fresh calibration table for FaderCount faders, each filled from the same
        /// default Table_10dBs data.
        /// </summary>
        private void CreateFaderCalFile( string FaderCalFileName , Int32 FaderCount )
        {
            // Nothing is written if the file already exists, so an existing calibration for the
            // bay is never replaced by the defaults.
            if ( !File.Exists( FaderCalFileName ) )
            {
                var faderDataTable = new FaderCalData.faderDataTable();
                var count = FaderCount;
                var xmlWriterSettings = new System.Xml.XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
                var xmlWriter = System.Xml.XmlWriter.Create( FaderCalFileName, xmlWriterSettings );
                xmlWriter.WriteStartElement( "FaderCalTable" );
                // The layout is a FaderCalTable root with one child per fader, each holding
                // getTableSize() TableEntry elements. For example, the middle bay with 4 faders
                // gets 4 children, each with the full set of entries.
                for ( var faderId = 0; faderId < count; faderId++ )
                {
                    xmlWriter.WriteStartElement( LayerFaderNames[faderId] );
                    for ( var entry = 0; entry < faderDataTable.getTableSize(); entry++ )
                    {
                        xmlWriter.WriteStartElement( "TableEntry" );
                        // Column 0 of each table row is stored as Bits and column 1 as Gain, so
                        // each entry pairs a raw value with its gain.
                        xmlWriter.WriteElementString( "Bits", faderDataTable.Table_10dBs[entry, 0].ToString() );
                        xmlWriter.WriteElementString( "Gain", faderDataTable.Table_10dBs[entry, 1].ToString() );
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                // WriteEndDocument closes any element still open. Close then flushes and releases
                // the file so the calibration code can read it.
                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();
                xmlWriter.Close();
            }
        }




        /// <summary>
        /// Left bay: ensures a 16-fader calibration file exists, then triggers calibration with
        /// argument 0 on both left-bay fader controllers.
        /// </summary>
        private void LeftConsoleCalib_Click(object sender, RoutedEventArgs e)
        {
            BayName = "LeftBay";
            var dInfo = new DirectoryInfo( Environment.SystemDirectory);
            // The file goes under the root of the system drive. With a system directory of
            // C:\Windows\System32 this gives C:\Galritra\FaderCal_LeftBay.xml. The Galritra folder
            // must already exist, because XmlWriter.Create does not create directories.
            var faderCalPath = Path.Combine( dInfo.Root.Name, @"Galritra\FaderCal_" + BayName + ".xml");
            CreateFaderCalFile( faderCalPath, 16 );
            //Adjust and Calibrate Faders and Encoders
            FaderUpdate?.UpdateCalibration( 0 );
            // This runs after the file is created, so the default table is already on disk before
            // calibration starts.
            RightFaderUpdate.UpdateCalibration( 0 );
            LeftItemText.Text = @"Top and Bottom Calibrated!";
        }

        /// <summary>
        /// Mirrors the left bay, but uses the RightBay file name and the two R-prefixed fader
        /// controllers.
        /// </summary>
        private void RightConsoleCalib_Click( object sender, RoutedEventArgs e )
        {
            BayName = "RightBay";
            var dInfo = new DirectoryInfo( Environment.SystemDirectory);
            var faderCalPath = Path.Combine( dInfo.Root.Name, @"Galritra\FaderCal_" + BayName + ".xml");
            CreateFaderCalFile( faderCalPath, 16 );
            RLeftFaderUpdate.UpdateCalibration( 0 );
            RRightFaderUpdate.UpdateCalibration( 0 );
            //Adjust and Calibrate Faders and Encoders
            RightItemText.Text = @"Top and Bottom Calibrated!";
        }

        /// <summary>
        /// Middle bay: the file has 4 faders instead of 16, and only the master controller is
        /// calibrated.
        /// </summary>
        private void CentreConsoleCalib_Click( object sender, RoutedEventArgs e )
        {
            BayName = "MiddleBay";
            var dInfo = new DirectoryInfo( Environment.SystemDirectory );
            var faderCalPath = Path.Combine( dInfo.Root.Name, @"Galritra\FaderCal_" + BayName + ".xml" );
            CreateFaderCalFile( faderCalPath , 4);
            //Adjust and Calibrate Faders and Encoders
            masterupdate.UpdateCalibration( 0 );
            MasterItemText.Text = @"Top and Bottom Calibrated!";
        }

        /// <summary>
        /// Clearing CalibrationWindow and restarting WindowDisableTimer hands control back to the
        /// timer-driven window logic. Hidden, unlike Collapsed, keeps the grid's layout space.
        /// </summary>
        private void Close_Click( object sender, RoutedEventArgs e)
        {
            CalibrationWindow = null;
            WindowDisableTimer.Start();
            CalibGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only reveals the confirm button and shows a prompt; the zero command itself is sent by
        /// mastersetzero_Click.
        /// </summary>
        private void SetMasterFaders( object sender, RoutedEventArgs e )
        {
            SetMasterZero.Visibility = Visibility.Visible;
            MasterItemText.Text = @"Move Master Faders to Zero";
        }

        /// <summary>
        /// First step of left-bay zeroing; Lftsetzero_Click does the work once the faders are at
        /// zero.
        /// </summary>
        private void LeftConsoleZero_Click( object sender, RoutedEventArgs e )
        {
            SetLeftZero.Visibility = Visibility.Visible;
            LeftItemText.Text = @"Move all Left Console Faders to Zero";
        }

        private void RightConsoleZero_Click( object sender, RoutedEventArgs e )
        {
            SetRightZero.Visibility = Visibility.Visible;
            RightItemText.Text = @"Move all Right Console Faders to Zero";
        }

        /// <summary>
        /// Both left-bay fader controllers record zero together, then the confirm button is hidden
        /// so it takes another prompt click to repeat.
        /// </summary>
        private void Lftsetzero_Click( object sender, RoutedEventArgs e )
        {
            FaderUpdate.UpdateZeroCalibration();
            RightFaderUpdate.UpdateZeroCalibration();

            LeftItemText.Text = @"Zero Set!"; SetLeftZero.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Right-bay counterpart of Lftsetzero_Click, using the two R-prefixed controllers.
        /// </summary>
        private void rightsetzero_Click( object sender, RoutedEventArgs e )
        {
            RLeftFaderUpdate.UpdateZeroCalibration();
            RRightFaderUpdate.UpdateZeroCalibration();
            RightItemText.Text = @"Zero Set!";
            SetRightZero.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Records zero on the master controller alone, since the middle bay has a single
        /// controller.
        /// </summary>
        private void mastersetzero_Click( object sender, RoutedEventArgs e )
        {
            masterupdate.UpdateZeroCalibration();
            MasterItemText.Text = @"Zero Set!"; SetMasterZero.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Does the same as SetMasterFaders, differing only in the prompt wording.
        /// </summary>
        private void MasterConsoleZero_Click( object sender, RoutedEventArgs e )
        {
            SetMasterZero.Visibility = Visibility.Visible;
            MasterItemText.Text = @"Move all Master Faders to Zero";
        }

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern: the managed cleanup runs once, and SuppressFinalize stops the
        /// finalizer from running it again.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// With disposing false, as called from the finalizer, nothing is touched, because the
        /// referenced Process objects may already have been finalized. The fields are static, so
        /// disposing one window clears them for every instance.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // Process.Dispose releases the handle held by the Process object; it does not stop
                // the running program. Setting the field to null makes a second Dispose call skip
                // it.
                if ( CdcUpGrader != null )
                {
                    CdcUpGrader.Dispose();
                    CdcUpGrader = null;
                }

                if ( AudioProcess != null )
                {
                    AudioProcess.Dispose();
                    AudioProcess = null;
                }

                if ( CentreSurfaceProcess != null )
                {
                    CentreSurfaceProcess.Dispose();
                    CentreSurfaceProcess = null;
                }

                if ( LeftSurfaceProcess != null )
                {
                    LeftSurfaceProcess.Dispose();
                    LeftSurfaceProcess = null;
                }

                if ( RemoteSurfaceProcess != null )
                {
                    RemoteSurfaceProcess.Dispose();
                    RemoteSurfaceProcess = null;
                }

                if ( AutoSurfaceProcess != null )
                {
                    AutoSurfaceProcess.Dispose();
                    AutoSurfaceProcess = null;
                }

                if ( RightSurfaceProcess != null )
                {
                    RightSurfaceProcess.Dispose();
                    RightSurfaceProcess = null;
                }
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and releases nothing because it passes false.
        /// </summary>
        ~MainWindow()
        {
            Dispose( false );
        }

        #endregion

        /// <summary>
        /// Gets the phyiscal addresses of all NIC's
        /// </summary>
        /// <returns>Array of MAC addresses of host machine</returns>
        public static string[] GetPhysicalAddresses()
        {
            // Only adapters whose first 16 characters equal those of "Local Area Connection" are
            // kept. That means "Local Area Connection 2" matches, while shorter names or names
            // such as "Ethernet" do not.
            List<string> AddressArray = new List<string>();

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                // The length check excludes names shorter than 16 characters. Otherwise a short
                // name could be compared over fewer characters than the prefix.
                if (adapter.Name.Length >= 16 && string.Compare(adapter.Name, 0, "Local Area Connection", 0, 16) == 0)
                {
                    byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();

                    // Adapters with an empty physical address, such as some virtual ones, are
                    // skipped rather than adding an empty string.
                    if ((bytes != null) && (bytes.Length > 0))
                    {
                        StringBuilder builder = new StringBuilder();

                        for (int ii = 0; ii < bytes.Length; ii++)
                        {
                            // Each byte becomes two uppercase hex digits with a dash between
                            // bytes. For example, bytes 00 1A 2B 3C 4D 5E give
                            // "00-1A-2B-3C-4D-5E".
                            builder.Append(bytes[ii].ToString("X2"));

                            if (ii != (bytes.Length - 1))
                            {
                                builder.Append(@"-");
                            }
                        }

                        AddressArray.Add(builder.ToString());
                    }
                }
            }

            return AddressArray.ToArray();
        }


        /// <summary>
        /// Sets up the Audio Arrays so as to help route out audio.
        /// </summary>
        private void InitAudioArrays()
        {
            var console = BaseObject.GetConsoleSize();
        }

        /// <summary>
        /// Method to adjust registry key values according to new Galritra key values.
        /// </summary>
        /// <param name="RegKey"></param>
        /// <param name="BeforeName"></param>
        /// <param name="NewName"></param>
        /// <param name="NewValue"></param>
        private void AdjustKeyValues( string RegKey, string BeforeName, string NewName, string NewValue = null )
        {
            RegistryKey OurKey;

            OurKey = Registry.CurrentUser.OpenSubKey( RegKey, true ); // open key

            if ( OurKey != null )
            {
                // The stored data must be a string, or the cast throws. If BeforeName is absent,
                // Value is null, and SetValue then throws ArgumentNullException unless NewValue
                // was supplied.
                string Value = (string)OurKey.GetValue( BeforeName );
                if ( NewValue != null ) { Value = NewValue; }
                OurKey.SetValue( NewName, Value );

                // Passing false means a missing BeforeName raises no error. Because this runs
                // after SetValue, calling with NewName equal to BeforeName ends with the value
                // deleted.
                OurKey.DeleteValue( BeforeName, false ); // delete unnecessary key 
            }
        }

        private const string VistaStartMenuCaption = "Start";

        /// <summary>
        ///  Declare all of the PInvoked external functions
        /// </summary>
        [DllImport( "user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall )]
        private static extern bool EnumThreadWindows( int threadId, EnumThreadProc pfnEnum, IntPtr lParam );

        // Delegate to filter which windows to include 
        /// <summary> Delegate definition for EnumThreadWindows callback</summary>
        private delegate Boolean EnumThreadProc( IntPtr hwnd, IntPtr lParam );

        /// <summary>
        /// Copies a window's title into the supplied buffer, up to count characters, and returns
        /// the length copied.
        /// </summary>
        [DllImport( "user32.dll" )]
        private static extern Int32 GetWindowText( IntPtr hWnd, StringBuilder text, Int32 count );

        /// <summary>
        /// Returns IntPtr.Zero when no top-level window matches the class and title; null for
        /// either argument matches any.
        /// </summary>
        [DllImport( "user32.dll", SetLastError = true )]
        private static extern IntPtr FindWindow( string lpClassName, string lpWindowName );

        [DllImport( "user32.dll", SetLastError = true )]
        private static extern IntPtr FindWindowEx( IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle );

        /// <summary>
        /// Returns the window's creating thread and outputs its process id, which lets a window be
        /// matched to a launched Process.
        /// </summary>
        [DllImport( "user32.dll" )]
        private static extern uint GetWindowThreadProcessId( IntPtr hwnd, out int lpdwProcessId );

        [DllImport( "user32.dll" )]
        private static extern int ShowWindow( IntPtr hwnd, Int32 nCmdShow );

        // Constants
        private const int SW_HIDE = 0;
        /// <summary>
        /// nCmdShow values for ShowWindow: 0 hides the window and 5 shows it in its current size
        /// and position.
        /// </summary>
        private const int SW_SHOW = 5;
        /// <summary>
        /// Static handles for the launched programs, shared by all instances and released in
        /// Dispose(bool).
        /// </summary>
        private static Process AudioProcess;
        private static Process CentreSurfaceProcess;
        private static Process LeftSurfaceProcess;
        private static Process RemoteSurfaceProcess;
        private static Process AutoSurfaceProcess;
        private static Process RightSurfaceProcess;
        private static Process SamSurfaceProcess;

        const string FaderBoardGUID = "58D07210-27C1-11DD-BD0B-0800200C9a84";
        /// <summary>
        /// Read once from the application settings when the type is initialised, so later changes
        /// to that setting need a restart to take effect.
        /// </summary>
        private static readonly string ET_AddressData = Properties.Settings.Default.ET_CallHome;
        const string ET_NameData = @"<ftp-user>";
        const string ET_PasswordData = @"<ftp-password>";
        private Boolean NotFound = false;
        public UpdateUsbtextbox GuiUpdate;
        public WavesFirmwareUpdater UpdateWaves;
    }
}
