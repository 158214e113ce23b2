/*
 * Drives one USB-connected console board and decodes what it sends back. OnLoaded tries to
 * connect. On success a 1 ms dispatcher timer polls 64-byte reads and a board ID request goes out;
 * on failure a 1 s timer retries until ConnectionTimer_Tick connects, and repeated read failures
 * hand control back to that retry timer. Each read buffer is split by a chain of MessageDecoder
 * instances, and each packet is then decoded in turn. Decoding writes to the attached TextBox,
 * sets the static FpgaProgramReady flag, stores firmware text in the current-user registry, and
 * fills the static FaderCalibrationArray, which FaderCalibrationTable merges into an XML file
 * guarded by one static mutex.
 */
namespace ConsoleLauncher
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Xml;

    using Galritra.Objects;

    using Microsoft.Win32;

    /// <summary>
    /// USB board parameters and functions
    /// </summary>
    public class UsbControl : MainWindow, IDisposable
    {
        /// <summary>
        /// Set by TextBoxUpdate when the power-switch board sends a message containing RESTART;
        /// nothing in this class clears it again.
        /// </summary>
        public bool WarnResetStatus { get; set; }

        /// <summary>
        /// Reset workaround timer
        /// </summary>
        public StopTimers StopUsb;

        /// <summary>
        /// Set when the board reports that it is ready for FPGA programming
        /// </summary>
        public static bool FpgaProgramReady = false;

        /// <summary>
        /// Calibration table for fader conversions
        /// </summary>
        public static FaderCalibrationTable[] FaderCalibrationArray = new FaderCalibrationTable[16];

        /// <summary>
        /// Instance index passed to initialiseUSB on every connect attempt and to each
        /// MessageDecoder. The fader calibration decode also passes it to SetDeviceServer, where
        /// instance 0 or 1 selects the left and right cases.
        /// </summary>
        public uint usbInstance;

        /// <summary>
        /// Holds the name of the board during the constructor call
        /// </summary>
        private string m_BoardName;

        /// <summary>
        /// Console type code handed to FaderCalibrationTable.SetDeviceServer, where only the values
        /// 7, 8 and 9 choose a server name.
        /// </summary>
        private ushort m_LaunchConsoleType;

        private string m_DeviceServerID;

        /// <summary>
        /// Gets or sets the name of the board during the constructor call
        /// </summary>
        /// <value>The name of the board.</value>
        public string BoardName
        {
            get
            {
                return this.m_BoardName;
            }

            set
            {
                this.m_BoardName = value;
            }
        }

        public ushort LaunchConsoleType
        {
            get
            {
                return this.m_LaunchConsoleType;
            }

            set
            {
                this.m_LaunchConsoleType = value;
            }
        }

        /// <summary>
        /// Holds the BoardID during the constructor call
        /// </summary>
        private Guid UsbGuid;

        /// <summary>
        /// Usb connection re-try timer
        /// </summary>
        private DispatcherTimer ConnectionTimer = new DispatcherTimer();

        /// <summary>
        /// Usb read timer
        /// </summary>
        private DispatcherTimer UpdateTimer = new DispatcherTimer();

        /// <summary>
        /// True from PauseTimers until RestartTimers, so RestartTimers only resumes polling that
        /// PauseTimers stopped.
        /// </summary>
        private bool TimersHalted;

        /// <summary>
        /// Window told about reconnects through CallbackfromUSB; stays null unless SetupParent is
        /// called, and then that notification is skipped.
        /// </summary>
        private MainWindow MyParent;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbControl"/> class.
        /// </summary>
        /// <param name="boardName">Name of the USB board</param>
        /// <param name="boardId">Visual Studio Generated ID</param>
        public UsbControl(string boardName, Guid boardId)
        {
            this.UsbGuid = boardId;
            this.BoardName = boardName;

            // Only the comms object is created here, with fixed read and write pipe IDs; no
            // connection is tried until OnLoaded.
            this.UsbComms = new LauncherUsbCDC6Comms(130, 1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsbControl"/> class.
        /// </summary>
        /// <param name="boardName">Name of the USB board</param>
        /// <param name="boardId">Visual Studio Generated ID</param>
        public UsbControl(string boardName, Guid boardId, byte ReadPipeID, byte WritePipeID)
        {
            this.UsbGuid = boardId;
            this.BoardName = boardName;

            // As above but with caller-chosen pipe IDs; OnLoaded still makes the first connection
            // attempt.
            this.UsbComms = new LauncherUsbCDC6Comms(ReadPipeID, WritePipeID);
        }

        /// <summary>
        /// The parent set here is only called back on reconnects made by ConnectionTimer_Tick; a
        /// connection made directly in OnLoaded does not notify it.
        /// </summary>
        public void SetupParent(MainWindow Parent)
        {
            this.MyParent = Parent;
        }

        public string DeviceServerID
        {
            get
            {
                return this.m_DeviceServerID;
            }

            set
            {
                this.m_DeviceServerID = value;
            }
        }

        /// <summary>
        /// Gets or sets the USB usb text box.
        /// </summary>
        /// <value>The usb text box.</value>
        public TextBox UsbTextBox { get; set; }

        /// <summary>
        /// Gets or sets the update button.
        /// </summary>
        /// <value>The update button.</value>
        public Button UpdateButton { get; set; }

        /// <summary>
        /// Update the controls attached textbox
        /// </summary>
        /// <param name="Message">The message to be posted</param>
        /// <param name="boardName">Name of the board</param>
        public void TextBoxUpdate(string Message, string boardName)
        {
            // The name is only checked for null; any non-null name writes to this control's own
            // text box.
            if (boardName != null)
            {
                this.UsbTextBox.AppendText(Message);
                // For every console type except ACP_MTR02, a message from the power-switch board
                // containing "RESTART" raises WarnResetStatus. The name match ignores case because
                // both sides go through ToLower.
                if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.ACP_MTR02)
                {
                    if ((boardName.ToLower() == MainWindow.PwrSwUsbThreadString.ToLower()) && Message.Contains("RESTART"))
                    {
                        this.WarnResetStatus = true;
                    }
                }
            }
        }

        /// <summary>
        /// Update the Buttons attached to the controls
        /// </summary>
        /// <param name="boardName">Name of the board</param>
        /// <param name="enable">Enable the button T/F</param>
        public void ButtonUpdate(string boardName, bool enable)
        {
            // The name only gates on null. The single attached button is enabled while a board is
            // connected, and disabled while searching or after repeated read failures.
            if (boardName != null)
            {
                this.UpdateButton.IsEnabled = enable;
            }
        }

        /// <summary>
        /// Clears the controls attached textbox
        /// </summary>
        /// <param name="boardName">Name of the board</param>
        public void ClearText(string boardName)
        {
            if (boardName != null)
            {
                this.UsbTextBox.Clear();
            }
        }

        /// <summary>
        /// Returns the shared static array itself, so changes made through the result are seen by
        /// every UsbControl and FaderCalibrationTable.
        /// </summary>
        public static FaderCalibrationTable[] fadercalib()
        {
            return FaderCalibrationArray;
        }

        /// <summary>
        /// Called when [loaded].
        /// </summary>
        public void OnLoaded()
        {
            // Call once per instance: each call adds another Tick handler to both timers, so a
            // second call would run each handler twice per tick. The failure count starts from
            // zero here.
            this.FailTimer = 0;

            // Setup Timers and Event Handlers
            this.UpdateTimer.Tick += new EventHandler(this.UpdateTimer_Tick);
            // A 1 ms interval makes the read timer poll as often as the dispatcher allows; the
            // connection timer below retries once per second.
            this.UpdateTimer.Interval = TimeSpan.FromMilliseconds(1);
            this.ConnectionTimer.Tick += new EventHandler(this.ConnectionTimer_Tick);
            this.ConnectionTimer.Interval = TimeSpan.FromMilliseconds(1000);

            if (UsbComms != null)
            {
                // With Guid.Empty neither timer starts, so the board stays idle and the text box
                // gets no message.
                if (this.UsbGuid != new Guid("00000000-0000-0000-0000-000000000000"))
                {
                    // Try to connect to the board and start the timers
                    if (UsbComms.initialiseUSB(this.UsbGuid, usbInstance))
                    {
                        // Connected at once: the button is enabled, polling starts and a board ID
                        // request is sent. The parent is not notified on this path.
                        this.ButtonUpdate(this.BoardName, true);
                        this.TextBoxUpdate(string.Format("Usb Device Found :->" + "\r" + "[{0}]" + "\r", this.BoardName), this.BoardName);
                        this.UpdateTimer.Start();
                        this.BoardIDRequest();
                    }
                    else
                    {
                        // Not found: the button stays disabled and the retry timer takes over
                        // until ConnectionTimer_Tick connects.
                        this.ButtonUpdate(this.BoardName, false);
                        this.TextBoxUpdate(string.Format("Searching for...." + "\r" + "[{0}]" + "\r", this.BoardName), this.BoardName);
                        this.ConnectionTimer.Start();
                    }
                }
            }
            else
            {
                // Reached only when UsbComms is null, which after either constructor happens once
                // Dispose has run or a caller has cleared the public field.
                Console.WriteLine("No USB Comms set yet");
            }
        }

        /// <summary>
        /// Stop Usb timers to avoid lockups
        /// </summary>
        public void PauseTimers()
        {
            // Stops both timers, but RestartTimers resumes only the read timer. If the board was
            // disconnected at pause time, the retry timer comes back only when a read returns 0 or
            // fails repeatedly.
            this.ConnectionTimer.Stop();
            this.UpdateTimer.Stop();
            this.TimersHalted = true;
        }

        /// <summary>
        /// Only restarts timers if they had been paused
        /// </summary>
        public void RestartTimers()
        {
            // The guard keeps a call without a prior pause from starting the read timer.
            if (this.TimersHalted)
            {
                this.UpdateTimer.Start();
                this.TimersHalted = false;
            }
        }

        /// <summary>
        /// Implement IDisposable.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">set true if disposing</param>
        protected void Dispose(bool disposing)
        {
            // Only explicit disposal releases anything; the finalizer path calls Dispose(false),
            // which does nothing.
            if (disposing)
            {
                if (this.UsbComms != null)
                {
                    // The comms object is disposed first and the field is nulled, so a tick that
                    // still fires finds UsbComms null: reads yield null and are skipped, and
                    // retries make no attempt.
                    this.UsbComms.Dispose();
                    this.UsbComms = null;
                }

                // The timers are stopped by a delegate queued on this object's dispatcher at Send
                // priority instead of directly; StopUsb keeps a reference to that delegate.
                this.StopUsb = new StopTimers(() =>
                {
                    this.ConnectionTimer.Stop();
                    this.UpdateTimer.Stop();
                }
                );

                // Workaround for Dispatcher stop lockup.
                this.Dispatcher.BeginInvoke(
                DispatcherPriority.Send, this.StopUsb);
            }
        }

        ~UsbControl()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Public and replaceable; every UsbControl method that uses it checks it for null first,
        /// which is how disposal stops all traffic.
        /// </summary>
        public LauncherUsbCDC6Comms UsbComms;

        /// <summary>
        /// Every outgoing request is three or four bytes and its second byte equals the total
        /// packet length, the same header-length-payload layout MessageDecoder reads back. The
        /// write result is ignored here.
        /// </summary>
        public void IOBoardRequest()
        {
            byte[] buffer = new byte[3];
            buffer[0] = 0x43;
            buffer[1] = 0x03;
            buffer[2] = 0x49;

            this.UsbComms?.WriteUsbData(buffer);
        }

        /// <summary>
        /// Decode the received data from the USB packet
        /// </summary>
        /// <param name="message">Byte array of received data</param>
        private void ProcessMessage(byte[] message)
        {
            ArrayList MessageArrayList = new ArrayList();

            // Each decoder parses the first packet of what it gets and keeps the bytes after it;
            // the loop feeds those to the next decoder. It ends at the first decoder that flags an
            // error, which includes one handed null because nothing followed. Example: a buffer
            // holding a 5-byte packet, then a 4-byte packet, then zeros gives two decoders, and
            // the third gets null.
            MessageDecoder Decoder = new MessageDecoder(message, this, usbInstance);
            while (Decoder.MessageError == false)
            {
                MessageArrayList.Add(Decoder);
                Decoder = new MessageDecoder(Decoder.SplitMessage(), this, usbInstance);
            }

            // All packets are split before any is decoded. A packet that fails to parse ends the
            // chain and drops everything after it, but the packets before it are still decoded.
            foreach (MessageDecoder DecodeMessage in MessageArrayList)
            {
                DecodeMessage.Decode(this.BoardName, this);
            }
        }

        /// <summary>
        /// Usb update timer tick event handler
        /// </summary>
        /// <param name="sender">standard parameter but not used</param>
        /// <param name="e">standard parameter but not used</param>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // A fresh buffer per tick, so every byte past the received data is zero;
                // MessageDecoder treats a zero header or length byte as the end of the packets.
                byte[] receiveBuffer = new byte[BufferSettings.read];
                {
                    // Null once UsbComms has been cleared, and then the tick only refreshes
                    // commands. Only result codes 0, 1 and 2 are handled; any other value is
                    // ignored.
                    int? ReadResult = this.UsbComms?.ReadUsbData(receiveBuffer);
                    if (ReadResult != null)
                    {
                        switch (ReadResult)
                        {
                            // Reading has stopped, so control passes back to the 1 s retry timer.
                            case 0:
                                // reading thread not running
                                this.ConnectionTimer.Start();
                                this.UpdateTimer.Stop();
                                break;

                            case 1:
                                // Error reading Data
                                if (this.FailTimer == 5)
                                {
                                    this.ClearText(this.BoardName);
                                    this.ButtonUpdate(this.BoardName, false);
                                    this.TextBoxUpdate("Read Failed! Retrying Connection...\r", this.BoardName);
                                    this.FailTimer = 0;
                                    this.ConnectionTimer.Start();
                                    this.UpdateTimer.Stop();
                                }
                                else
                                {
                                    this.FailTimer++;
                                }

                                break;

                            case 2:
                                // All OK YAY!
                                this.ProcessMessage(receiveBuffer);
                                break;
                        }
                    }
                }

                // Makes WPF re-query CanExecute on its commands, so bound controls follow the
                // connection state.
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                // Any exception in the tick is only written to the console, and the timer keeps
                // running.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Read errors since the last reset; see the case 1 branch of UpdateTimer_Tick.
        /// </summary>
        private int FailTimer;

        /// <summary>
        /// Usb Connection timer tick event handler
        /// </summary>
        /// <param name="sender">standard parameter but not used</param>
        /// <param name="e">standard parameter but not used</param>
        private void ConnectionTimer_Tick(object sender, EventArgs e)
        {
            // Each tick is one connection attempt. On failure nothing changes and the timer fires
            // again a second later.
            if (this.UsbComms != null)
            {
                if (this.UsbComms.initialiseUSB(this.UsbGuid, usbInstance))
                {
                    this.ClearText(this.BoardName);
                    this.ButtonUpdate(this.BoardName, true);
                    this.TextBoxUpdate(string.Format("Usb Device Found [{0}]" + "\r", this.BoardName), this.BoardName);
                    if (this.MyParent != null)
                    {
                        this.MyParent.CallbackfromUSB(this);
                    }

                    // Polling starts and the ID request goes out before retries stop, so the first
                    // reply is read by the new polling loop.
                    this.UpdateTimer.Start();
                    this.BoardIDRequest();
                    this.ConnectionTimer.Stop();
                }
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Send board ID request
        /// </summary>
        private void BoardIDRequest()
        {
            byte[] requestBuffer = new byte[3];
            requestBuffer[0] = 0x43;
            requestBuffer[1] = 0x03;
            requestBuffer[2] = 0x56;

            // With UsbComms null, null == false is false, so only a write that actually failed is
            // reported. The report is the last Win32 error code as a number, appended to
            // Statustext.
            if (UsbComms?.WriteUsbData(requestBuffer) == false)
            {
                string errorDescription = Marshal.GetLastWin32Error().ToString();
                this.Statustext.AppendText(errorDescription);
            }
        }

        /// <summary>
        /// Send Board reset request (For reload software)
        /// </summary>
        public void BoardResetRequest()
        {
            // A different first byte from the other requests; the write result is not checked.
            byte[] requestBuffer = new byte[3];
            requestBuffer[0] = 0x52;
            requestBuffer[1] = 0x03;
            requestBuffer[2] = 0x46;

            this.UsbComms?.WriteUsbData(requestBuffer);
        }

        /// <summary>
        /// The fourth byte carries the caller's position, which is why the length byte is 4 here
        /// instead of 3.
        /// </summary>
        public void UpdateCalibration(byte position)
        {
            byte[] requestBuffer = new byte[4];
            requestBuffer[0] = 0x43;
            requestBuffer[1] = 0x4;
            requestBuffer[2] = 0x43;
            requestBuffer[3] = position;

            this.UsbComms?.WriteUsbData(requestBuffer);
        }

        /// <summary>
        /// A three-byte request laid out like BoardIDRequest; unlike that method, a failed write is
        /// not reported.
        /// </summary>
        public void UpdateZeroCalibration()
        {
            byte[] requestBuffer = new byte[3];
            requestBuffer[0] = 0x43;
            requestBuffer[1] = 0x03;
            requestBuffer[2] = 0x5A;
            this.UsbComms?.WriteUsbData(requestBuffer);
        }

        /// <summary>
        /// One instance per fader, created by the 'c'/'f' decode. It holds the two received values,
        /// picks a server name and merges the values into the shared XML file.
        /// </summary>
        public class FaderCalibrationTable
        {
            private XmlWriter Xmlwriter;
            /// <summary>
            /// Slot 0 is filled only when the calibration file is missing; its Table_10dBs rows and
            /// getTableSize supply the default Bits/Gain pairs written for every fader section.
            /// </summary>
            public FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[1];
            private string DeviceServer;

            private int fadernumber;
            /// <summary>
            /// Indexed by fader number (0 to 16) and column: 0 holds the first received value
            /// (Bits) and 1 the second (Gain). Each instance only fills the row of its own fader.
            /// </summary>
            public float[,] Table = new float[17, 2];

            public FaderCalibrationTable()
            {
            }

            /// <summary>
            /// One mutex for all instances, so only one SetupCalibration at a time reads or
            /// rewrites the calibration file. It is unnamed, so it only coordinates within this
            /// process.
            /// </summary>
            static Mutex mutex = new Mutex();

            /// <summary>
            /// Element names for the 16 fader sections of the XML file, written in this order when
            /// the file is created.
            /// </summary>
            public static string[] LayerFaderNames = new string[]
            {
                "Fader_01",
                "Fader_02",
                "Fader_03",
                "Fader_04",
                "Fader_05",
                "Fader_06",
                "Fader_07",
                "Fader_08",
                "Fader_09",
                "Fader_10",
                "Fader_11",
                "Fader_12",
                "Fader_13",
                "Fader_14",
                "Fader_15",
                "Fader_16"
            };

            /// <summary>
            /// Only console types 7, 8 and 9 are handled; any other type, or a board/instance pair
            /// that no test matches, leaves DeviceServer null. For types 8 and 9 the centre board
            /// gets the centre name whatever its instance; type 7 has no centre case.
            /// </summary>
            public void SetDeviceServer(string boardName, uint usbinstance, ushort ConsoleType)
            {
                switch (ConsoleType)
                {
                    case 8:
                        if(boardName == MainWindow.LeftFaderSurfaceUsbThreadString & usbinstance == 0)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }
                        else if(boardName == MainWindow.RightFaderSurfaceUsbThreadString & usbinstance == 1)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }

                        if (boardName == MainWindow.CentreSurfaceUsbThreadString)
                        {
                            DeviceServer = "MasterConsoleCentreServeID";
                        }
                        break;
                    case 7:
                        if (boardName == MainWindow.LeftFaderSurfaceUsbThreadString & usbinstance == 0)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }
                        else if (boardName == MainWindow.RightFaderSurfaceUsbThreadString & usbinstance == 1)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }
                        break;
                    case 9:
                        if (boardName == MainWindow.LeftFaderSurfaceUsbThreadString & usbinstance == 0)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }
                        else if (boardName == MainWindow.RightFaderSurfaceUsbThreadString & usbinstance == 1)
                        {
                            DeviceServer = "MasterConsoleLeftServeID";
                        }

                        if (boardName == MainWindow.CentreSurfaceUsbThreadString)
                        {
                            DeviceServer = "MasterConsoleCentreServeID";
                        }
                        break;
                }
            }

            /// <summary>
            /// No bounds checks: fader must be 0 to 16 and gain must hold at least two values.
            /// Decode passes fader numbers 0 to 15.
            /// </summary>
            public void SetCalibData(int fader, float[] gain)
            {
                Table[fader, 0] = gain[0];
                Table[fader, 1] = gain[1];
            }

            public void SetupCalibration(int fader, string boardName, bool Scale10, UsbControl UsbComms, string CalName)
            {
                // Waits indefinitely. The release at the end is still reached on failure, because
                // every exception inside the try is caught first.
                mutex.WaitOne();
                try
                {
                    DirectoryInfo Pathinfo = new DirectoryInfo(Environment.SystemDirectory);
                    // The file sits at the root of the system drive, for example
                    // C:\Galritra\FaderCal_<CalName>.xml when the system directory is
                    // C:\Windows\system32. There is one file per CalName, shared by every board
                    // that uses it.
                    string File = Path.Combine(Pathinfo.Root.Name, @"Galritra\FaderCal_" + CalName + ".xml");

                    // A default file is created only when none exists; an existing file is never
                    // rebuilt, even if its layout differs.
                    if (!System.IO.File.Exists(File))
                    {
                        if (boardName == MainWindow.CentreSurfaceUsbThreadString)
                        {
                            this.fadernumber = 4;
                        }
                        else
                        {
                            this.fadernumber = 16;
                        }

                        // The new file always gets all 16 fader sections, whatever the board, each
                        // holding getTableSize default entries from Table_10dBs. The entries are
                        // written with invariant culture, so decimal points do not depend on the
                        // system locale.
                        this.FaderTableArray[0] = new FaderCalData.faderDataTable();
                        XmlWriterSettings settings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
                        this.Xmlwriter = XmlWriter.Create(File, settings);

                        this.Xmlwriter.WriteStartElement("FaderCalTable");

                        for (int FadIndex = 0; FadIndex < 16; FadIndex++)
                        {
                            this.Xmlwriter.WriteStartElement(LayerFaderNames[FadIndex]); // Fader Entries
                            for (int EntryIndex = 0; EntryIndex < this.FaderTableArray[0].getTableSize(); EntryIndex++)
                            {
                                this.Xmlwriter.WriteStartElement("TableEntry"); // Fader Entries
                                this.Xmlwriter.WriteElementString("Bits", this.FaderTableArray[0].Table_10dBs[EntryIndex, 0].ToString(CultureInfo.InvariantCulture));
                                this.Xmlwriter.WriteElementString("Gain", this.FaderTableArray[0].Table_10dBs[EntryIndex, 1].ToString(CultureInfo.InvariantCulture));
                                this.Xmlwriter.WriteEndElement(); // End of TableEntry
                            }

                            this.Xmlwriter.WriteEndElement(); // End of Fader_Entries
                        }

                        this.Xmlwriter.WriteEndElement(); // End Of FaderCalTable
                        this.Xmlwriter.WriteEndDocument();
                        this.Xmlwriter.Flush();
                        // Closing releases the file handle before XmlDocument opens the same file
                        // below.
                        this.Xmlwriter.Close();
                    }

                    FaderCalibrationTable[] FaderCalibArray = new FaderCalibrationTable[16];
                    // The result is the shared static array, so FaderCalibArray[fader] is the
                    // instance that Decode filled just before calling this method.
                    FaderCalibArray = fadercalib();

                    XmlDocument doc = new XmlDocument();

                    try
                    {
                        // If loading fails, the error goes to the text box and the empty document
                        // is used. The Bits lookup below then finds no nodes, the indexer returns
                        // null, and the resulting exception lands in the outer handler, leaving
                        // the file unchanged.
                        doc.Load(File);
                    }
                    catch (Exception ex)
                    {
                        UsbComms?.UsbTextBox.AppendText(string.Format("Exception {0} on {1}", ex, boardName));
                    }

                    // Every Bits element in document order across all fader sections, so a node's
                    // index is its section number times the entries per section, plus its entry
                    // number.
                    XmlNodeList nodeList = doc.GetElementsByTagName("Bits");

                    int position = 0;
                    // When the first value equals 2000, only the gain is stored, into Bits node
                    // fader*11+2 (fader 3 gives node 35). Otherwise the first value goes to node
                    // fader*11 and the gain to node fader*11+10 (fader 3 gives nodes 33 and 43).
                    // Both branches count 11 entries per fader section, and every pass of the loop
                    // writes the same nodes.
                    if (FaderCalibArray[fader].Table[fader, 0] == 2000)
                    {
                        for (int counter1 = 0; counter1 < 8; counter1++)
                        {
                            position = (fader * 11);
                            position = position + 2;
                            nodeList[position].InnerXml = (FaderCalibArray[fader].Table[fader, 1].ToString());
                            position += 9;
                        }
                    }
                    else
                    {
                        for (int counter1 = 0; counter1 < 8; counter1++)
                        {
                            position = (fader * 11);
                            nodeList[position].InnerXml = (FaderCalibArray[fader].Table[fader, 0].ToString());
                            position += 10;
                            nodeList[position].InnerXml = (FaderCalibArray[fader].Table[fader, 1].ToString());
                            position++;
                        }
                    }

                    // The whole file is rewritten while the mutex is still held.
                    doc.Save(File);
                }
                catch (Exception ex)
                {
                    // Any failure while creating, loading or editing the file is reported to the
                    // text box with the board name and then dropped.
                    UsbComms?.UsbTextBox.AppendText(string.Format("Exception {0} on {1}", ex, boardName));
                }
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Timers
        /// </summary>
        public delegate void StopTimers();

        /// <summary>
        /// Usb message decoder class
        /// </summary>
        private class MessageDecoder
        {
            /// <summary>
            /// False only when the constructor parsed a complete packet; ProcessMessage stops
            /// chaining at the first true.
            /// </summary>
            public bool MessageError;

            /// <summary>
            /// count of bytes in the message
            /// </summary>
            private byte bytecount;

            /// <summary>
            /// The packet payload, without the header and length bytes.
            /// </summary>
            private byte[] data;
            /// <summary>
            /// First packet byte; it selects the branch in Decode.
            /// </summary>
            private byte header;
            private UsbControl m_UsbComms;
            /// <summary>
            /// Overwritten by the constructor; used as the number in the registry value name
            /// written for version replies.
            /// </summary>
            private uint m_usbInstance = 1;

            /// <summary>
            /// Bytes after this packet, or null when the packet ends the buffer or is followed by a
            /// zero byte.
            /// </summary>
            private byte[] ReturnData;

            public MessageDecoder(byte[] message, UsbControl UsbComms, uint usbInstance)
            {
                this.m_UsbComms = UsbComms;
                this.m_usbInstance = usbInstance;

                if (message == null)
                {
                    this.MessageError = true;
                    return;
                }

                if (message.Length < 2)
                {
                    this.MessageError = true;
                    return;
                }

                if (message.Length >= 2)
                {
                    // A zero header or zero length byte marks the end of the data in the
                    // zero-filled read buffer, so parsing stops there.
                    if ((message == null) || (message[0] == 0x00) || (message[1] == 0x00))
                    {
                        this.MessageError = true;
                        return;
                    }
                }

                this.header = message[0];
                // The length byte counts the two header bytes too: for a packet starting 63 05,
                // bytecount becomes 3 and data gets bytes 2 to 4. A length byte of 1 wraps to 255
                // in the byte cast, so the copy below runs past the buffer and throws, which flags
                // an error; so does any length longer than the buffer.
                this.bytecount = (byte)(message[1] - 2);

                try
                {
                    this.data = new byte[this.bytecount];
                    Array.Copy(message, 2, this.data, 0, this.bytecount);
                }
                catch (Exception ex)
                {
                    this.MessageError = true;
                    this.m_UsbComms?.TextBoxUpdate(string.Format("{0}" + "\r" + "ERROR: Invalid USB message." + "\r", ex), this.m_UsbComms?.BoardName);
                    return;
                }

                // This is to strore remaining messages if any
                this.bytecount += 2;
                try
                {
                    // bytecount is again the full packet length, which is the offset of the next
                    // packet. The remainder is kept only if the next byte is nonzero. Example: a
                    // 5-byte packet in a 64-byte buffer with a nonzero sixth byte leaves 59 bytes
                    // for the next decoder.
                    if (this.bytecount < message.Length && message[this.bytecount] != 0x00)
                    {
                        this.ReturnData = new byte[message.Length - (this.bytecount)];
                        Array.Copy(message, this.bytecount, this.ReturnData, 0, message.Length - this.bytecount);
                    }
                }
                catch (Exception ex)
                {
                    this.MessageError = true;
                    this.m_UsbComms?.TextBoxUpdate(string.Format("{0}" + "\r" + "ERROR: Invalid USB message." + "\r", ex), this.m_UsbComms?.BoardName);
                    return;
                }

                this.MessageError = false;
            }

            /// <summary>
            /// Debug format codes, taken from the first payload byte of a 'd' packet.
            /// </summary>
            private enum UsbDebugFormat
            {
                STRING_ONLY = 0,
                VAL_ONLY,
                STRING_VAL,
                VAL_STRING,
                STRING_BIN,
                STRING_BIN16,
                STRING_BIN8,
                STRING_BUF
            };

            public void Decode(string BoardName, UsbControl USBComms)
            {
                try
                {
                    // Only the 'c', 'd' and 'v' headers are handled; packets with other headers
                    // are discarded.
                    switch ((char)this.header) // extract the message type from the packet
                    {
                        case 'c': // 'c' = 0x63
                            int bcount;
                            this.bytecount -= 2; // decrement the byte count by 2 because we don't need the header or count
                            bcount = 0; // start message data from the first 'real' byte
                            try
                            {
                                // The first payload byte picks the subtype; any subtype not listed
                                // does nothing.
                                switch ((char)this.data[bcount++]) // extract the 'c' message 'sub type'
                                {
                                    // 10dB CALIBRATION
                                    case 'f':
                                        byte[] Uintbuffer = new byte[4];
                                        float[] FloatBuffer = new float[2];
                                        // bytecount now counts the bytes after the subtype. Each
                                        // pass takes a 5-byte record: fader number, then two
                                        // 16-bit values sent low byte first. Example: 03 10 27 E8
                                        // 03 gives fader 3, 10000 and 1000. A trailing partial
                                        // record is ignored.
                                        this.bytecount--;
                                        while (this.bytecount >= 5)
                                        {
                                            try
                                            {
                                                int FaderNum = this.data[bcount++];
                                                Uintbuffer[0] = this.data[bcount++]; //Bits Lower Bit
                                                Uintbuffer[1] = this.data[bcount++]; //Bits Upper Bit
                                                Uintbuffer[2] = this.data[bcount++]; //Gain Lower Bit
                                                Uintbuffer[3] = this.data[bcount++]; //Gain Upper Bit
                                                FloatBuffer[0] = ((Uintbuffer[1] << 8) | Uintbuffer[0]);
                                                FloatBuffer[1] = ((Uintbuffer[3] << 8) | Uintbuffer[2]);
                                                // Only fader numbers 0 to 7 are accepted. The left
                                                // and centre boards store at that index, and the
                                                // right board adds 8, so its faders take slots 8 to
                                                // 15 of the shared array and rows 8 to 15 of the
                                                // table. Boards with other names are skipped without
                                                // a message.
                                                if (FaderNum < 8 & FaderNum >= 0)
                                                {
                                                    if (BoardName == MainWindow.LeftFaderSurfaceUsbThreadString)
                                                    {
                                                        FaderCalibrationArray[FaderNum] = new FaderCalibrationTable();
                                                        // Each record replaces its array slot with a new
                                                        // instance, stores the values and merges them into
                                                        // the file named from BayName; all of this runs
                                                        // synchronously for each record.
                                                        FaderCalibrationArray[FaderNum].SetDeviceServer(BoardName, m_UsbComms.usbInstance, m_UsbComms.LaunchConsoleType);
                                                        FaderCalibrationArray[FaderNum].SetCalibData(FaderNum, FloatBuffer);
                                                        FaderCalibrationArray[FaderNum].SetupCalibration(FaderNum, BoardName, true, USBComms, MainWindow.BayName);
                                                    }
                                                    else if (BoardName == MainWindow.RightFaderSurfaceUsbThreadString)
                                                    {
                                                        FaderCalibrationArray[(FaderNum + 8)] = new FaderCalibrationTable();
                                                        FaderCalibrationArray[(FaderNum + 8)].SetDeviceServer(BoardName, m_UsbComms.usbInstance, m_UsbComms.LaunchConsoleType);
                                                        FaderCalibrationArray[(FaderNum + 8)].SetCalibData(FaderNum + 8, FloatBuffer);
                                                        FaderCalibrationArray[(FaderNum + 8)].SetupCalibration(FaderNum + 8, BoardName, true, USBComms, MainWindow.BayName);
                                                    }
                                                    else if (BoardName == MainWindow.CentreSurfaceUsbThreadString)
                                                    {
                                                        FaderCalibrationArray[FaderNum] = new FaderCalibrationTable();
                                                        FaderCalibrationArray[FaderNum].SetDeviceServer(BoardName, m_UsbComms.usbInstance, m_UsbComms.LaunchConsoleType);
                                                        FaderCalibrationArray[FaderNum].SetCalibData(FaderNum, FloatBuffer);
                                                        FaderCalibrationArray[FaderNum].SetupCalibration(FaderNum, BoardName, true, USBComms, MainWindow.BayName);
                                                    }
                                                }
                                                else
                                                {
                                                    USBComms.TextBoxUpdate(string.Format("ERROR! USB gave invalid Fader Number: {0}", FaderNum), BoardName);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                USBComms.TextBoxUpdate(string.Format(ex.ToString()), BoardName);
                                            }

                                            // Runs even when a record threw, so one bad record
                                            // cannot stall the loop.
                                            this.bytecount -= 5;
                                        }

                                        break;
                                    case 'i':
                                        // Three bytes follow: board number, card type and version.
                                        // For board 2, card byte 0x49 and version 3 the text is
                                        // "2: PCB-19066-A03\rInput Card\r". Any other card byte
                                        // keeps the generic "IO" and "Card" labels.
                                        string BoardType = "IO";
                                        string CardType = "Card";
                                        this.bytecount--;
                                        string boardNumber = this.data[bcount++].ToString();
                                        this.bytecount--;
                                        byte cardNumber = this.data[bcount++];
                                        if (cardNumber == 0x49)
                                        {
                                            BoardType = "PCB-19066-A";
                                            CardType = "Input Card";
                                        }
                                        else if (cardNumber == 0x4F)
                                        {
                                            BoardType = "PCB-19065-A";
                                            CardType = "Output Card";
                                        }

                                        this.bytecount--;
                                        string BoardVersion = this.data[bcount++].ToString();
                                        this.bytecount--;
                                        string Output = boardNumber + ": " + BoardType + "0" + BoardVersion + "\r" + CardType + "\r";
                                        USBComms.TextBoxUpdate(Output, BoardName);
                                        break;
                                    case 'p':
                                        // One byte follows; nonzero means ready. The flag is
                                        // static, so it is shared by every board.
                                        if (this.data[bcount] == 0x00)
                                        {
                                            FpgaProgramReady = false;
                                        }
                                        else
                                        {
                                            FpgaProgramReady = true;
                                        }

                                        bcount++;
                                        this.bytecount--;

                                        break;
                                    case 'v':
                                        // *** update the console with the version number ***
                                        this.bytecount--;
                                        // The version text is everything after the subtype byte,
                                        // read as ASCII; newlines become carriage returns for the
                                        // text box.
                                        string VersionString = System.Text.Encoding.ASCII.GetString(this.data, 1, this.bytecount);
                                        VersionString = VersionString.Replace("\n", "\r");
                                        USBComms.TextBoxUpdate(VersionString, BoardName);

                                        try
                                        {
                                            RegistryKey key;

                                            // Opens HKCU\CDC_Hardware, creating it if absent, then
                                            // reopens it writable. The value name joins instance
                                            // and board with two spaces, for example "[1]  <board
                                            // name>", and its data is the version text with line
                                            // breaks turned into commas. A later reply from the
                                            // same board and instance overwrites that value.
                                            if ((key = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true)) == null)
                                            {
                                                key = Registry.CurrentUser.CreateSubKey("CDC_Hardware");
                                            }

                                            if ((key = Registry.CurrentUser.OpenSubKey("CDC_Hardware", true)) != null)
                                            {
                                                string FWInfo = VersionString.Replace("\r", ",");

                                                string ArrayNum = string.Format("[{0}]  {1}", this.m_usbInstance, BoardName);
                                                key.SetValue(ArrayNum, FWInfo);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            USBComms.TextBoxUpdate(ex + "\r" + "ERROR: Invalid USB message." + "\r", BoardName);
                                        }
                                        break;
                                }

                                // Reset after any 'c' subtype has been handled.
                                this.bytecount = 0;
                            }
                            catch (Exception ex)
                            {
                                USBComms.TextBoxUpdate(ex + "\r" + "ERROR: Invalid USB message." + "\r", BoardName);
                            }

                            break;

                        case 'd':
                            int dcount;
                            // For debug packets bytecount becomes the payload length including the
                            // format byte, so text that follows n value bytes starts at index n+1
                            // and runs for bytecount-n-1 bytes.
                            this.bytecount -= 2; // decrement the byte count by 2 because we don't need the header or count
                            dcount = 0; // start message data from the first 'real' byte
                            try
                            {
                                // try and extract the debug type char
                                switch ((UsbDebugFormat)this.data[dcount++])
                                {
                                    case UsbDebugFormat.STRING_ONLY:
                                        // The whole payload, format byte included, is printed as
                                        // ASCII.
                                        Console.WriteLine(string.Format("{0}-> {1}", BoardName, Encoding.ASCII.GetString(this.data)));
                                        break;

                                    case UsbDebugFormat.VAL_ONLY:
                                        // The value is sent low byte first: 01 02 00 00 gives 513.
                                        int val0 = this.data[dcount++];
                                        val0 |= this.data[dcount++] << 8;
                                        val0 |= this.data[dcount++] << 16;
                                        val0 |= this.data[dcount++] << 24;
                                        Console.WriteLine("{0}-> {1}", BoardName, val0);
                                        break;

                                    case UsbDebugFormat.STRING_VAL:
                                        // Here the value is sent high byte first: 00 00 02 01
                                        // gives 513, followed by the text.
                                        int val1 = this.data[dcount++] << 24;
                                        val1 |= this.data[dcount++] << 16;
                                        val1 |= this.data[dcount++] << 8;
                                        val1 |= this.data[dcount++];
                                        Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(this.data, 5, this.bytecount - 5), val1);
                                        break;

                                    case UsbDebugFormat.VAL_STRING:
                                        // Low byte first, as in VAL_ONLY, with the text after the
                                        // four value bytes.
                                        int val2 = this.data[dcount++];
                                        val2 |= this.data[dcount++] << 8;
                                        val2 |= this.data[dcount++] << 16;
                                        val2 |= this.data[dcount++] << 24;
                                        Console.WriteLine("{0}-> {1} {2}", BoardName, val2, Encoding.ASCII.GetString(this.data, 5, this.bytecount - 5));
                                        break;

                                    case UsbDebugFormat.STRING_BIN:
                                        StringInfo sInfoBin = new StringInfo();
                                        string[] bin = new string[4];
                                        // Each of four bytes becomes eight binary digits in two
                                        // groups of four, so 5 gives "0000 0101". The console line
                                        // for this format carries the board name and the text
                                        // after the four bytes.
                                        for (int i = 0; i < 4; ++i)
                                        {
                                            bin[i] = Convert.ToString(this.data[dcount++], 2);
                                            sInfoBin.String = bin[i];
                                            while (sInfoBin.LengthInTextElements < 8)
                                            {
                                                bin[i] = bin[i].Insert(0, "0");
                                                sInfoBin.String = bin[i];
                                            }

                                            bin[i] = bin[i].Insert(4, " ");
                                        }

                                        Console.WriteLine("{0} {1}", BoardName, Encoding.ASCII.GetString(this.data, 5, this.bytecount - 5));

                                        break;

                                    case UsbDebugFormat.STRING_BIN16:
                                        StringInfo sInfoBin16 = new StringInfo();
                                        string[] bin16 = new string[2];
                                        // Two bytes are formatted the same way and printed after
                                        // the text, which starts at index 3.
                                        for (int i = 0; i < 2; ++i)
                                        {
                                            bin16[i] = Convert.ToString(this.data[dcount++], 2);
                                            sInfoBin16.String = bin16[i];
                                            while (sInfoBin16.LengthInTextElements < 8)
                                            {
                                                bin16[i] = bin16[i].Insert(0, "0");
                                                sInfoBin16.String = bin16[i];
                                            }

                                            bin16[i] = bin16[i].Insert(4, " ");
                                        }

                                        Console.WriteLine("{0}-> {1} = {2} {3}", BoardName, Encoding.ASCII.GetString(this.data, 3, this.bytecount - 3), bin16[0], bin16[1]);

                                        break;

                                    case UsbDebugFormat.STRING_BIN8:
                                        StringInfo sInfoBin8 = new StringInfo();
                                        string bin8;
                                        // One byte is formatted as above; the text starts at index
                                        // 2.
                                        bin8 = Convert.ToString(this.data[dcount++], 2);
                                        sInfoBin8.String = bin8;
                                        while (sInfoBin8.LengthInTextElements < 8)
                                        {
                                            bin8 = bin8.Insert(0, "0");
                                            sInfoBin8.String = bin8;
                                        }

                                        bin8 = bin8.Insert(4, " ");
                                        Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(this.data, 2, this.bytecount - 2), bin8);

                                        break;

                                    case UsbDebugFormat.STRING_BUF:
                                        string sBuf = string.Empty;
                                        // A count byte, then that many bytes, each printed as "0x"
                                        // plus lowercase hex with no padding (10 gives "0xa"); the
                                        // text follows them at index buflen+2.
                                        byte buflen = this.data[dcount++];

                                        for (int i = 0; i < buflen; i++)
                                        {
                                            sBuf += "0x";
                                            sBuf += Convert.ToString(this.data[dcount++], 16);
                                            sBuf += " ";
                                        }

                                        Console.WriteLine("{0}-> {1} = {2}", BoardName, Encoding.ASCII.GetString(this.data, buflen + 2, (this.bytecount - (buflen + 2))), sBuf);

                                        break;

                                    default:
                                        // An unknown format code prints the entire payload as
                                        // ASCII.
                                        Console.WriteLine("{0}-> {1}", BoardName, Encoding.ASCII.GetString(this.data));
                                        break;
                                }

                                this.bytecount = 0;
                            }
                            catch (Exception ex)
                            {
                                USBComms.TextBoxUpdate(ex + "\r" + "ERROR: Invalid USB message." + "\r", BoardName);
                            }

                            break;

                        case 'v':
                            this.DecodeExtracted_Msg_v(BoardName);

                            break;

                        default:
                            // *** We didn't recognise that message type! ***
                            // throw the data away!
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions here only reach the console, so one bad packet does not stop the
                    // remaining decoders in ProcessMessage's loop.
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// Scans the payload up to its length for the first 's', 't' or 'v' byte and stops
            /// there; these packets produce no other effect.
            /// </summary>
            private void DecodeExtracted_Msg_v(string BoardName)
            {
                int msgchar;

                this.bytecount -= 2;

                msgchar = 0;

                while (this.bytecount >= 1)
                {
                    if (msgchar < this.data.Length)
                    {
                        switch ((char)this.data[msgchar++])
                        {
                            case 's':
                                this.bytecount = 0;
                                return;

                            case 't':
                                this.bytecount = 0;
                                return;

                            case 'v':
                                this.bytecount = 0;
                                return;
                        }
                    }

                    this.bytecount--;
                }
            }

            /// <summary>
            /// The remainder for the next decoder, or null when this packet ends the data.
            /// </summary>
            public byte[] SplitMessage()
            {
                return this.ReturnData;
            }

            /// <summary>
            /// Mirrors the bit order, so bit 7 of the input ends up in bit 0: 0x01 gives 0x80 and
            /// 0x06 gives 0x60.
            /// </summary>
            public static byte Reverse(byte inByte)
            {
                byte result = 0;

                byte stuff = 0;

                for (stuff = 128; Convert.ToInt32(stuff) > 0; stuff >>= 1)
                {
                    result >>= 1;
                    if ((byte)(inByte & stuff) != 0x00)
                    {
                        result |= 128;
                    }
                }

                return result;
            }
        }

        private static class BufferSettings
        {
            /// <summary>
            /// Read buffer size in bytes; one read can carry several packets as long as their
            /// lengths add up to no more than this.
            /// </summary>
            public const int read = 64;
        }
    }
}
