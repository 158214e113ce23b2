/*
 * Connects to one USB surface board through WinUSB and passes what it reads to the surface device
 * manager. SurfaceUsbClient holds the board name, interface GUID and pipe ids. After setSurfaceDM,
 * RunUsbComms builds a UsbComms for them, picks which enumerated device to open from the server id
 * and board name, and starts a thread on UsbComms.GoRecieveThread. That thread enumerates devices
 * by GUID, opens the chosen one, sets pipe policies, sends a fixed ID request and then reads
 * 64-byte blocks, splitting each into UsbMessageDecode messages decoded against the device
 * manager. Disposing either class sets the flag the thread polls, other callers send through
 * WriteUsbData while a device is open, and fader calibration values go from a static table array
 * into a per-bay XML file.
 */
using Galritra;

namespace Galritra
{
    using System;
    using System.Linq;

    /// <summary>
    /// Owns one UsbComms and its receive thread per board. setSurfaceDM must be called before
    /// RunUsbComms, because RunUsbComms reads the device manager's server id.
    /// </summary>
    public sealed class SurfaceUsbClient : IDisposable
    {
        /// <summary>
        /// Null until RunUsbComms creates it, so the null-conditional calls in this class do
        /// nothing before then.
        /// </summary>
        public UsbComms SurfaceUsbTD;
        private string m_BoardName;
        private Objects.DeviceManager m_SurfaceDM;
        private string m_Threadname;
        private Guid m_UsbBoardID;
        /// <summary>
        /// Started by RunUsbComms and never joined here; it ends on its own once GoRecieveThread
        /// sees the disposed flag.
        /// </summary>
        private System.Threading.Thread SurfaceRxThread;
        private byte ReadPipe;
        private byte WritePipe;

        /// <summary>
        /// Only signals the UsbComms loop to stop and returns at once. The thread closes the device
        /// itself after its next check of the flag. Before RunUsbComms this does nothing.
        /// </summary>
        public void Dispose()
        {
            SurfaceUsbTD?.Dispose();
        }

        /// <summary>
        /// The default read pipe 130 is 0x82 (PipeID.ReadPipe2) and write pipe 1 is
        /// PipeID.WritePipe1, the same defaults UsbComms uses. Nothing is opened here, and
        /// ThreadName should be set before RunUsbComms, which names the thread from it.
        /// </summary>
        public SurfaceUsbClient(string boardName, Guid boardId, byte ReadPipeID = 130, byte WritePipeID = 1)
        {
            BoardName = boardName;
            UsbBoardID = boardId;
            ReadPipe = ReadPipeID;
            WritePipe = WritePipeID;
        }

        public string BoardName
        {
            get
            {
                return m_BoardName;
            }
            set
            {
                m_BoardName = value;
            }
        }

        public string ThreadName
        {
            get
            {
                return m_Threadname;
            }
            set
            {
                m_Threadname = value;
            }
        }

        public Guid UsbBoardID
        {
            get
            {
                return m_UsbBoardID;
            }
            set
            {
                m_UsbBoardID = value;
            }
        }

        public Objects.DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        /// <summary>
        /// Sends the fixed three-byte ID request through WriteUsbData. With no UsbComms yet the
        /// null-conditional call yields null and nothing is sent. With no open device WriteUsbData
        /// writes nothing and still reports true.
        /// </summary>
        public void BoardIDRequest()
        {
            var dataBlock = new byte[3];
            dataBlock[0] = (byte)0x43;
            dataBlock[1] = (byte)0x03;
            dataBlock[2] = (byte)0x56;
            var bresult = SurfaceUsbTD?.WriteUsbData(dataBlock);
            if (bresult == false)
            {
                var error = System.Runtime.InteropServices.Marshal.GetLastWin32Error().ToString();
            }
        }

        /// <summary>
        /// Creates the UsbComms, hands it the device manager and sets UsbInstance, which is the
        /// index into the list of devices enumerated for the GUID. Any exception, including one
        /// from a device manager that was never set, is logged and no thread is started.
        /// </summary>
        public void RunUsbComms()
        {
            try
            {
                SurfaceUsbTD = new UsbComms(BoardName, UsbBoardID, ReadPipe, WritePipe);
                SurfaceUsbTD.setSurfaceDM(getSurfaceDM());
                // On a CDC6424RightFader server the right fader board gets index 3, the left fader
                // 2 and the layer 1, and any other name keeps 0. For example, the left fader board
                // opens devices[2], so it waits until at least three devices are enumerated.
                if (getSurfaceDM().DeviceServerID == Messages.Message.eServerIDs.CDC6424RightFader)
                {
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                    {
                        SurfaceUsbTD.UsbInstance = 3;
                    }

                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                    {
                        SurfaceUsbTD.UsbInstance = 2;
                    }

                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424LayerSurfaceUsbThreadString)
                    {
                        SurfaceUsbTD.UsbInstance = 1;
                    }
                }
                else
                {
                    // On any other server only the right fader and right user-defined buttons
                    // boards take index 1; every other board opens the first enumerated device.
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                    {
                        SurfaceUsbTD.UsbInstance = 1;
                    }

                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
                    {
                        SurfaceUsbTD.UsbInstance = 1;
                    }
                }

                // GoRecieveThread returns only after Dispose. This is not a background thread, so
                // it keeps the process alive until Dispose ends it.
                SurfaceRxThread = new System.Threading.Thread(SurfaceUsbTD.GoRecieveThread);
                // The name comes from ThreadName, so if ThreadName was never set the thread is
                // left unnamed.
                SurfaceRxThread.Name = m_Threadname;
                SurfaceRxThread.Priority = System.Threading.ThreadPriority.Normal;
                SurfaceRxThread.Start();
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// Must be called before RunUsbComms. The value is copied into the UsbComms that
        /// RunUsbComms creates, so a later call does not reach a UsbComms that already exists.
        /// </summary>
        public void setSurfaceDM(Objects.DeviceManager sDM)
        {
            m_SurfaceDM = sDM;
        }
    }

    /// <summary>
    /// Runs the receive loop for one board and sends writes to the same device. UsbDevArray is the
    /// open device, and it is set and cleared only inside GoRecieveThread.
    /// </summary>
    public class UsbComms : IDisposable
    {
        /// <summary>
        /// Marked volatile so the receive thread sees a Dispose made on another thread at its next
        /// loop check.
        /// </summary>
        private volatile bool m_Disposed;

        public void Dispose()
        {
            m_Disposed = true;
        }
        public System.Collections.Queue MessageQue = new System.Collections.Queue();
        private System.Collections.ArrayList MessageList = new System.Collections.ArrayList();

        private byte ReadPipe;
        private byte WritePipe;
        /// <summary>
        /// Index into the devices enumerated for InputGuid. SurfaceUsbClient sets it before the
        /// thread starts, and it is read on every search pass.
        /// </summary>
        public byte UsbInstance { get; set; } = 0;
        /// <summary>
        /// Static, so one value is shared by every UsbComms in the process.
        /// </summary>
        private static int CPUNumber = 0;
        private string m_BoardName;
        private Galritra.Objects.DeviceManager m_SurfaceDM;
        private Guid InputGuid;
        private winusbdotnet.WinUSBDevice UsbDevArray = null;
        private winusbdotnet.WinUSBEnumeratedDevice[] devices;
        private byte[] RxData;
        /// <summary>
        /// EncoderCount counts every read block, including skipped ones. LastEncoderCount holds the
        /// count passed as current to the most recently decoded message.
        /// </summary>
        private long EncoderCount = 0;
        private long LastEncoderCount = 0;

        /// <summary>
        /// Read endpoints have the USB direction bit set (0x81 to 0x83); write endpoints do not.
        /// </summary>
        public enum PipeID : byte
        {
            WritePipe1 = 0x01,
            WritePipe2 = 0x02,
            WritePipe3 = 0x03,
            ReadPipe1 = 0x81,
            ReadPipe2 = 0x82,
            ReadPipe3 = 0x83
        }

        /// <summary>
        /// Holds two gains per fader row in a 17-by-2 table. SetCalibData overwrites row fader with
        /// the first two elements of gain, so fader must be 0 to 16 and gain needs at least two
        /// entries.
        /// </summary>
        public class FaderCalibrationTable
        {
            public float[,] Table = new float[17, 2];

            public FaderCalibrationTable()
            {
                // default constructor
            }

            public void SetCalibData(int fader, float[] gain)
            {
                Table[fader, 0] = gain[0];
                Table[fader, 1] = gain[1];
            }

            /// <summary>
            /// Writes one fader's calibration into its bay's XML file. The bay name comes from the
            /// device manager's server id and is No_Name for ids not listed. The values are read
            /// from the static FaderCalibrationArray, using both the element and the table row at
            /// index fader. Any failure, including a missing file or an unset array, is logged as
            /// critical with a stack dump, and the file is then not saved.
            /// </summary>
            public void SetupCalibration(Objects.DeviceManager dm, int fader)
            {
                try
                {
                    var root = new System.IO.DirectoryInfo(Environment.SystemDirectory);
                    string faderSidebay = "No_Name";

                    switch (dm.DeviceServerID)
                    {
                        case Messages.Message.eServerIDs.CDC6424LeftFader:
                        case Messages.Message.eServerIDs.CdcXgaLeftFader:
                            faderSidebay = "LeftBay";
                            break;
                        case Messages.Message.eServerIDs.CDC6424RightFader:
                        case Messages.Message.eServerIDs.CdcXgaRightFader:
                            faderSidebay = "RightBay";
                            break;
                        case Messages.Message.eServerIDs.CDC6424CenterFader:
                        case Messages.Message.eServerIDs.CdcXgaCenterFader:
                            faderSidebay = "MiddleBay";
                            break;
                    }

                    // root.Root.Name is the system drive root. For a system directory of
                    // C:\Windows\system32 the path is C:\Galritra\FaderCal_LeftBay.xml.
                    var foldertocheck = System.IO.Path.Combine(root.Root.Name, @"Galritra\FaderCal_" + faderSidebay + ".xml");
                    FaderCalibrationTable[] fadercal1 = new FaderCalibrationTable[16];
                    fadercal1 = fadercalib();                                   // fetch the fader gain lookup table
                    var configfile = new System.Xml.XmlDocument();
                    configfile.Load(foldertocheck);
                    var nodelist = configfile.GetElementsByTagName("Bits");
                    int index = 0;
                    // Bits elements are addressed with a stride of 11 per fader. When the first
                    // gain is exactly 2000, only the second gain is written, to element
                    // fader*11+2. Otherwise the first gain goes to fader*11 and the second to
                    // fader*11+10. For fader 3 that is element 35, or elements 33 and 43.
                    if (fadercal1[fader].Table[fader, 0] == 2000)
                    {
                        index = fader * 11;
                        index += 2;
                        nodelist[index].InnerXml = fadercal1[fader].Table[fader, 1].ToString();
                    }
                    else
                    {
                        index = fader * 11;
                        nodelist[index].InnerXml = fadercal1[fader].Table[fader, 0].ToString();
                        index += 10;
                        nodelist[index].InnerXml = fadercal1[fader].Table[fader, 1].ToString();
                    }

                    // Rewrites the whole file in place, and is reached only if every earlier step
                    // succeeded.
                    configfile.Save(foldertocheck);
                }
                catch (Exception ex)
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception {0}", ex), LorroFen.EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                    Objects.BaseObject.dumpStack();
                }
            }
        }

        /// <summary>
        /// Shared by all instances and read by SetupCalibration through fadercalib. It must be
        /// filled before SetupCalibration runs, or that call fails and is logged.
        /// </summary>
        public static FaderCalibrationTable[] FaderCalibrationArray { get; set; }

        /// <summary>
        /// Stores the target only; no device is touched until GoRecieveThread runs.
        /// </summary>
        public UsbComms(string boardName, Guid boardId, byte ReadPipeID = 0x82, byte WritePipeID = 0x01)
        {
            InputGuid = boardId;
            BoardName = boardName;
            ReadPipe = ReadPipeID;
            WritePipe = WritePipeID;
        }

        public string BoardName
        {
            get
            {
                return m_BoardName;
            }
            set
            {
                m_BoardName = value;
            }
        }

        public static FaderCalibrationTable[] fadercalib()
        {
            return FaderCalibrationArray;
        }

        public static void SetCPUNumber(int num)
        {
            CPUNumber = num;
        }

        public int GetCPUNumber()
        {
            return CPUNumber;
        }

        public Objects.DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        /// <summary>
        /// Returns a value from min up to but not including max, as Random.Next defines.
        /// </summary>
        public int RandomNumber(int min, int max)
        {
            Random random = new Random();
            return random.Next(min, max);
        }

        /// <summary>
        /// Loops until Dispose. It waits for the device, configures its pipes, sends the ID request, and
        /// then reads until an exception, after which it closes the device and starts searching
        /// again.
        /// </summary>
        public void GoRecieveThread()
        {
            // Stays true after a successful search so the do-loop exits. The catch resets it so
            // that the next pass searches again.
            bool foundFlag = false;
            while (!m_Disposed)
            {
                try
                {
                    // Look for CDC hardware continuosly until device shows up
                    do
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                            string.Format("looking for Inst {0} of Usb {1}", UsbInstance, BoardName));
                        Guid input = InputGuid;
                        // Re-enumerated on every pass, so a board plugged in later is found within
                        // about two seconds.
                        devices = winusbdotnet.WinUSBDevice.EnumerateDevices(input).ToArray();
                        if (devices.Length == 0)
                        {
                            System.Threading.Thread.Sleep(2000);
                            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                                string.Format("Waiting for USB {0}", BoardName));
                        }
                        else
                        {
                            // The board's instance must exist: UsbInstance 2 needs at least three
                            // devices, and otherwise the loop sleeps and retries.
                            if (devices.Length > UsbInstance)
                                foundFlag = true;
                            else
                            {
                                System.Threading.Thread.Sleep(2000);
                                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                                    string.Format("Waiting for Inst {0} USB {1}", UsbInstance, BoardName));
                            }
                        }
                    }
                    while (foundFlag == false && !m_Disposed);

                    // A Dispose during the search leaves the loop without opening a device.
                    if (m_Disposed)
                        break;

                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                        string.Format("Found for Inst {0} USB {1}", UsbInstance, BoardName));

                    // Established connection with CDC hardware
                    if (UsbInstance <= devices.Length)
                    {
                        UsbDevArray = new winusbdotnet.WinUSBDevice((winusbdotnet.WinUSBEnumeratedDevice)devices[UsbInstance]);
                        // Before anything is written or read, both pipes get a 5000 ms transfer
                        // timeout, automatic stall clearing and short-packet ignoring.
                        UsbDevArray.SetPipePolicy((byte)WritePipe, winusbdotnet.WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                        UsbDevArray.SetPipePolicy((byte)ReadPipe, winusbdotnet.WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                        UsbDevArray.SetPipePolicy((byte)ReadPipe, winusbdotnet.WinUsbPipePolicy.AUTO_CLEAR_STALL, 0x01);
                        UsbDevArray.SetPipePolicy((byte)WritePipe, winusbdotnet.WinUsbPipePolicy.AUTO_CLEAR_STALL, 0x01);
                        UsbDevArray.SetPipePolicy((byte)ReadPipe, winusbdotnet.WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 0x01);
                        UsbDevArray.SetPipePolicy((byte)WritePipe, winusbdotnet.WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 0x01);
                    }
                    // Sent once per connection, after the policies are set and before the first
                    // read.
                    BoardIDRequest();

                    while (!m_Disposed)
                    {
                        // Data read from the USB read pipe
                        RxData = UsbDevArray.ReadPipe((byte)ReadPipe, 64);
                        // Counted for every block, including blocks with a zero first byte that
                        // are not decoded, so the count can rise by more than one between decoded
                        // messages.
                        EncoderCount++;
                        // Process message
                        if (RxData[0] != 0x00)
                        {
                            // Decoding runs on this thread, so a slow decode delays the next read.
                            ProcessFaderMessage(RxData, EncoderCount);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in enumerate, open, write or read ends up here. The device is
                    // closed and forgotten, and unless Dispose was called the outer loop then
                    // searches again.
                    Console.WriteLine(ex);
                    if ((UsbDevArray != null))
                    {
                        UsbDevArray.Close();
                        devices = null;
                    }

                    UsbDevArray = null;
                    foundFlag = false;
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
                        string.Format("Disconnected Device Inst {0} USB {1}", UsbInstance, BoardName));
                    // Waiting for 5sec before lookinngg for CDC hardware again
                    System.Threading.Thread.Sleep(5000);
                }
            }

            // Reached only after Dispose; a device that is still open is closed before the thread
            // ends.
            if (UsbDevArray != null)
            {
                UsbDevArray.Close();
                UsbDevArray = null;
            }
        }
        // end of Rx threand

        public void BoardIDRequest()
        {
            // Unlike WriteUsbData, this writes directly and lets any exception escape; inside
            // GoRecieveThread that drops the connection and restarts the search.
            var dataBlock = new byte[3];
            dataBlock[0] = (byte)0x43;
            dataBlock[1] = (byte)0x03;
            dataBlock[2] = (byte)0x56;
            UsbDevArray.WritePipe((byte)WritePipe, dataBlock);
        }

        /// <summary>
        /// Splits one raw read block into messages and decodes each one in order against the device
        /// manager.
        /// </summary>
        public void ProcessFaderMessage(byte[] message, long EncoderCount)
        {
            var sdm = getSurfaceDM();
            // MessageList is reused across calls, so it is emptied first.
            MessageList.Clear();

            // Decode Message to determine if multiple message
            var uMsg = new UsbMessageDecode(message, this);

            // Each decode that succeeds is kept, and the remainder returned by SplitMessage is
            // decoded next. The first decode that reports MessageError ends the loop and is not
            // kept.
            while (!(uMsg.MessageError))
            {
                MessageList.Add(uMsg);
                byte[] data;
                data = uMsg.SplitMessage();
                uMsg = new UsbMessageDecode(data, this);
            }

            // Message list could potentially contain > 1 message
            foreach (UsbMessageDecode usbMessage in this.MessageList)
            {
                // Feed the decoded message down to the hardware layer for sending on to the software layer
                usbMessage.Decode(sdm, this.BoardName, EncoderCount, LastEncoderCount);
                // The first message of a block gets the count of the block before it as its last
                // count, and later messages in the same block get the current count for both
                // values. For example, a two-message block read at count 7 after a message at 5
                // decodes with (7, 5) and then (7, 7).
                LastEncoderCount = EncoderCount;
            }
        }

        public void setSurfaceDM(Objects.DeviceManager sDM)
        {
            this.m_SurfaceDM = sDM;
        }

        /// <summary>
        /// Writes nothing while no device is open, logs a write that throws, and returns true on
        /// every path.
        /// </summary>
        public bool WriteUsbData(byte[] dataBuffer)
        {
            try
            {
                if (this.UsbDevArray != null)
                {
                    this.UsbDevArray.WritePipe(this.WritePipe, dataBuffer);
                }
            }
            catch (Exception)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("USB Write Error on {0} ", this.BoardName));
            }

            return true;
        }

        /// <summary>
        /// Formats bytes as lines holding an 8-digit hex offset, the hex pairs and a character
        /// column. With the default 16 bytes per line, the hex pairs start at column 11, an extra
        /// space follows the eighth pair, the characters start at column 62, and each line is 78
        /// characters plus the newline. Null gives "&lt;null&gt;" and an empty array gives an empty
        /// string.
        /// </summary>
        public static string HexDump(byte[] bytes, int bytesPerLine = 16)
        {
            if (bytes == null)
                return "<null>";
            int bytesLength = bytes.Length;

            char[] HexChars = "0123456789ABCDEF".ToCharArray();

            int firstHexColumn =
                  8                   // 8 characters for the address
                + 3;                  // 3 spaces

            int firstCharColumn = firstHexColumn
                + bytesPerLine * 3       // - 2 digit for the hexadecimal value and 1 space
                + (bytesPerLine - 1) / 8 // - 1 extra space every 8 characters from the 9th
                + 2;                  // 2 spaces 

            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)

                // One line buffer is reused for every row. Each row overwrites the offset, hex and
                // character slots, and a short last row blanks its unused slots.
                char[] line = (new String(' ', lineLength - Environment.NewLine.Length) + Environment.NewLine).ToCharArray();
            int expectedLines = (bytesLength + bytesPerLine - 1) / bytesPerLine;
            System.Text.StringBuilder result = new System.Text.StringBuilder(expectedLines * lineLength);

            for (int i = 0; i < bytesLength; i += bytesPerLine)
            {
                // The offset is written most significant digit first, so offset 32 prints as
                // 00000020.
                line[0] = HexChars[(i >> 28) & 0xF];
                line[1] = HexChars[(i >> 24) & 0xF];
                line[2] = HexChars[(i >> 20) & 0xF];
                line[3] = HexChars[(i >> 16) & 0xF];
                line[4] = HexChars[(i >> 12) & 0xF];
                line[5] = HexChars[(i >> 8) & 0xF];
                line[6] = HexChars[(i >> 4) & 0xF];
                line[7] = HexChars[(i >> 0) & 0xF];

                int hexColumn = firstHexColumn;
                int charColumn = firstCharColumn;

                for (int j = 0; j < bytesPerLine; j++)
                {
                    // Adds one extra space before pairs 8, 16 and so on, matching the
                    // (bytesPerLine - 1) / 8 gaps counted above.
                    if (j > 0 && (j & 7) == 0) hexColumn++;
                    if (i + j >= bytesLength)
                    {
                        line[hexColumn] = ' ';
                        line[hexColumn + 1] = ' ';
                        line[charColumn] = ' ';
                    }
                    else
                    {
                        byte b = bytes[i + j];
                        line[hexColumn] = HexChars[(b >> 4) & 0xF];
                        line[hexColumn + 1] = HexChars[b & 0xF];
                        // Bytes below 32 show as a middle dot; every other byte is cast directly
                        // to char.
                        line[charColumn] = (b < 32 ? '·' : (char)b);
                    }

                    hexColumn += 3;
                    charColumn++;
                }

                result.Append(line);
            }

            return result.ToString();
        }
    }
}
