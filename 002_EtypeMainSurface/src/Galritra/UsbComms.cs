/*
 * Runs the host side of one WinUSB board link. A receive thread finds the board among the devices
 * registered under a GUID, opens it, sends a board ID request and then reads 64-byte blocks. Each
 * block goes to ProcessFaderMessage, which splits it into UsbMessageDecode messages and decodes
 * them against the device manager. Any failure closes the device, and the search starts again.
 * WriteUsbData sends to the open device, HexDump formats bytes as text, and the nested
 * FaderCalibrationTable writes values from the shared static array into a per-bay XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using winusbdotnet;
using System.Threading;
using System.Collections;
using System.IO;
using System.Xml;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using LorroFen;
using System.Diagnostics;


namespace Galritra
{
    public class UsbComms : IDisposable
    {
     
        /// <summary>
        /// Index into the array of devices enumerated for the GUID; the receive loop waits until
        /// more than this many devices exist.
        /// </summary>
        public byte UsbInstance { get; set; } = 0; //the instance we need due to a device registering multipule interfaces
        public enum PipeID : byte
        {
            WritePipe1 = 1,
            WritePipe2 = 2,
            WritePipe3 = 3, 
            /// <summary>
            /// In USB, bit 0x80 marks an IN (device-to-host) endpoint, so 0x82 = 130, the default
            /// read pipe, is ReadPipe2.
            /// </summary>
            ReadPipe1 = 0x80 | 1,
            ReadPipe2 = 0x80 | 2,
            ReadPipe3 = 0x80 | 3

        };
        private byte ReadPipe ;
        private byte WritePipe;

        /// <summary>
        /// Shared by every instance and every bay: the table the decoder fills from the boards'
        /// calibration replies, which SetupCalibration reads.
        /// </summary>
        public static FaderCalibrationTable[] FaderCalibrationArray { get; set; } = UsbMessageDecode.FaderCalibrationArray;
        /// <summary>
        /// Static, so one value is shared by every UsbComms in the process.
        /// </summary>
        private static int CPUNumber;
        private string m_BoardName = null;
        private Objects.DeviceManager m_SurfaceDM = null;
        private Guid InputGuid;
        /// <summary>
        /// The opened device; it is null before connecting and after a failure, and WriteUsbData
        /// checks for that.
        /// </summary>
        private WinUSBDevice UsbDevArray;
        private WinUSBEnumeratedDevice[] devices;
        private Byte[] RxData;

        /// <summary>
        /// Counts every 64-byte read, including ones skipped for a zero first byte;
        /// LastEncoderCount holds the count passed with the previous decode.
        /// </summary>
        private long EncoderCount = 0;
        private long LastEncoderCount = 0;

        public void Dispose()
        {
        }

        public Queue MessageQue = new Queue();
        private ArrayList MessageList = new ArrayList();

        public UsbComms(string boardName, Guid boardId, byte ReadPipeID = 130, byte WritePipeID = 1)
        {
            InputGuid = boardId;

            BoardName = boardName;

            ReadPipe = ReadPipeID;
            WritePipe = WritePipeID;
        }

        public string BoardName
        {
            get { return m_BoardName; }
            set { m_BoardName = value; }
        }


        public static void SetCPUNumber(int num)
        {
            CPUNumber = num;
        }
        public static FaderCalibrationTable[] fadercalib()
        {
            return FaderCalibrationArray;
        }
        public int GetCPUNumber()
        {
            return CPUNumber;
        }

        public Objects.DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        public int RandomNumber(int min, int max)
        {
            var rnd = new Random();
            return rnd.Next(min, max);
        }


        /// <summary>
        /// Main Threaded procedure to locate and establish comms with the DALRIVIK board
        /// Auto reconnect if board removed
        /// </summary>
        public void GoRecieveThread()
        {

            // Once a board is found this stays true, and only the catch resets it, so after a
            // failure the inner search loop runs again.
            bool FoundBoard = false;
            do
            {
                try
                {
                    do
                    {

                        Logger.Write(string.Format("looking for Inst {0} of Usb {1}", UsbInstance, BoardName));

                        devices = WinUSBDevice.EnumerateDevices(InputGuid).ToArray(); //get array of devices found w matching id 

                        if (devices.Length == 0)
                        {
                            Thread.Sleep(2000); /// wait for a while and try again
                            Logger.Write(string.Format("Waiting for USB {0}", BoardName));
                        }


                        else
                        {
                            //we have at least one device
                            if (devices.Length > UsbInstance)
                            {
                                // A board counts as found only when the array holds index
                                // UsbInstance; for example, instance 2 needs at least three
                                // devices.
                                FoundBoard = true;                                
                            }
                            else
                            {
                                Thread.Sleep(2000); /// wait for a while and try again
                                Logger.Write(string.Format("Waiting for Inst {0} USB {1}", UsbInstance, BoardName));
                            }
                        }

                    } while (!FoundBoard);

                    //ok, we found one, connect and handle it

                    Logger.Write(string.Format("Found for Inst {0} USB {1}", UsbInstance, BoardName));
                    if (UsbInstance <= devices.Length)
                    {
                        UsbDevArray = new WinUSBDevice(devices[UsbInstance]);

                        /// *** required or the pipes sleep (not sure why)
                        UsbDevArray.SetPipePolicy(WritePipe, WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                        UsbDevArray.SetPipePolicy(ReadPipe, WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);

                        // AUTO_CLEAR_STALL lets WinUSB clear a stalled pipe itself.
                        // IGNORE_SHORT_PACKETS makes a read complete only after the full requested
                        // length rather than at a short packet.
                        UsbDevArray.SetPipePolicy(ReadPipe, WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);
                        UsbDevArray.SetPipePolicy(WritePipe, WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);

                        UsbDevArray.SetPipePolicy(ReadPipe, WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);
                        UsbDevArray.SetPipePolicy(WritePipe, WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);

                    }

                    // Sent once per connection, after the pipes are set up, since it writes
                    // through UsbDevArray.
                    BoardIDRequest(); // make sure we have connected on the right device

                    while (true)
                    {
                        // Any exception raised in this loop leads to the catch below, which drops
                        // the connection.
                        RxData = UsbDevArray.ReadPipe(ReadPipe, 64);
                        EncoderCount++;
                        // A block whose first byte is 0 is not decoded, though it has still
                        // advanced EncoderCount.
                        if (RxData[0] != 0)
                        {
                            ProcessFaderMessage(RxData, EncoderCount);
                        }
                    }
                }
                catch (Exception E)
                {
                    Console.WriteLine(E);
                    //// LETS KILL IT CLEANLY
                    if (UsbDevArray != null)
                    {
                        // Closing and clearing the device lets the next outer pass enumerate and
                        // open it afresh; the 5-second sleep below spaces out reconnect attempts.
                        UsbDevArray.Close();
                        devices = null;
                    }
                    UsbDevArray = null; //let it go  (can' cast a pointer).
                    FoundBoard = false;
                    Logger.Write(string.Format("Disconnected Device Inst {0} USB {1}", UsbInstance, BoardName));
                    Thread.Sleep(5000); /// wait for a while and try again

                }

            } while (true);


        }
        public void BoardIDRequest()
        {
            // 'C',3,86 is request for the board id response will be 'I' plus 16 bit user defined ID // C 3 86 is sent to the USB baord not the DALRIVIK

            Byte[] IDrequest = new byte[3];
            IDrequest[0] = (byte)'C';
            IDrequest[1] = 3;
            IDrequest[2] = (byte)'V'; //86

           // Throws if no device is open, unlike WriteUsbData, which checks for null first.
           UsbDevArray.WritePipe(WritePipe, IDrequest);




        }
        public void ProcessFaderMessage(byte[] message, long EncoderCount)
        {
            Objects.DeviceManager thisDM = getSurfaceDM();

            // MessageList is an instance field reused on every call, so it is cleared first to
            // keep messages from earlier blocks from being decoded again.
            MessageList.Clear();

            UsbMessageDecode umd = new UsbMessageDecode(message, this);
            // Each decoder parses the head of the buffer, and SplitMessage returns the rest.
            // Collecting stops at the first decoder that reports MessageError, and that decoder is
            // not kept.
            while (!(umd.MessageError))
            {
                MessageList.Add(umd);

                byte[] OtherData = umd.SplitMessage();
                umd = new UsbMessageDecode(OtherData, this);
            }
            foreach (object UMD in MessageList)
            {
                UsbMessageDecode M = (UsbMessageDecode)UMD;
                M.Decode(thisDM, BoardName, EncoderCount, LastEncoderCount);
                // Updated after the first decode, so with EncoderCount 5 and a previous count of
                // 4, the first message in a block gets (5, 4) and every later one gets (5, 5).
                LastEncoderCount = EncoderCount;
            }

        }

        public void setSurfaceDM(Objects.DeviceManager sDM)
        {
            m_SurfaceDM = sDM;
        }





        public bool WriteUsbData(Byte[] dataBuffer)
        {
            try
            {
                // With no open device the data is dropped without notice. Write exceptions are
                // logged rather than rethrown, and the method returns true in every case.
                if (UsbDevArray != null)
                {
                    UsbDevArray.WritePipe(WritePipe, dataBuffer);
                }
            }
            catch (Exception)
            {
                Logger.Write(string.Format("USB Write Error on {0} ", BoardName));
            }


            return true;
        }
        /// <summary>
        /// Formats 16 bytes per line by default: an 8-digit hex offset, then the bytes in hex with
        /// an extra space after each group of eight, then the bytes as characters, with bytes below
        /// 32 shown as '·'.
        /// </summary>
        public static string HexDump(byte[] bytes, int bytesPerLine = 16)
        {
            if (bytes == null) return "<null>";
            int bytesLength = bytes.Length;

            char[] HexChars = "0123456789ABCDEF".ToCharArray();

            int firstHexColumn =
                  8                   // 8 characters for the address
                + 3;                  // 3 spaces

            int firstCharColumn = firstHexColumn
                + bytesPerLine * 3       // - 2 digit for the hexadecimal value and 1 space
                + (bytesPerLine - 1) / 8 // - 1 extra space every 8 characters from the 9th
                + 2;                  // 2 spaces 

            // For 16 bytes per line, the first hex column is 11 and the first char column is 11 +
            // 48 + 1 + 2 = 62. The line length is 62 + 16 + 2 = 80 where NewLine is two
            // characters.
            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)

            // One line buffer is reused. Each pass overwrites the offset and every hex and char
            // slot, and slots past the data are blanked, so the last line carries no leftovers.
            char[] line = (new String(' ', lineLength - Environment.NewLine.Length) + Environment.NewLine).ToCharArray();
            int expectedLines = (bytesLength + bytesPerLine - 1) / bytesPerLine;
            StringBuilder result = new StringBuilder(expectedLines * lineLength);


            for (int i = 0; i < bytesLength; i += bytesPerLine)
            {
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
                    // From the ninth byte on, the hex column moves one extra place, giving the gap
                    // between groups of eight.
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
                        line[charColumn] = (b < 32 ? '·' : (char)b);
                    }
                    hexColumn += 3;
                    charColumn++;
                }
                result.Append(line);
            }
            return result.ToString();
        }


        /// <summary>
        /// Each row of Table holds two calibration values for one fader index, 0 to 16.
        /// </summary>
        public class FaderCalibrationTable
        {
            public float[,] Table = new float[17, 2];

            public FaderCalibrationTable()
            {

            }
            /// <summary>
            /// Needs fader in 0..16 and gain with at least two elements, else it throws
            /// IndexOutOfRangeException.
            /// </summary>
            public void SetCalibData(int fader, float[] gain)
            {
                Table[fader, 0] = gain[0];
                Table[fader, 1] = gain[1];
            }
            /// <summary>
            /// Rewrites one fader's values in the bay's XML file from the shared static array. The
            /// file's Bits elements are taken as eleven per fader, in fader order.
            /// </summary>
            public void SetupCalibration(Objects.DeviceManager dm, int fader)
            {
                try
                {
                    DirectoryInfo WorkingDirectory = new DirectoryInfo(Environment.SystemDirectory);
                    string loc = "No_Name";
                    // Server IDs not listed leave the name as No_Name, which selects
                    // FaderCal_No_Name.xml.
                    switch (dm.DeviceServerID)
                    {
                        case Messages.Message.eServerIDs.Left:
                        case Messages.Message.eServerIDs.PhaseII_Left:
                            loc = "LeftBay";
                            break;
                        case Messages.Message.eServerIDs.Right:
                        case Messages.Message.eServerIDs.PhaseII_Right:
                            loc = "RightBay";
                            break;
                        case Messages.Message.eServerIDs.Center:
                        case Messages.Message.eServerIDs.PhaseII_Center:
                            loc = "MiddleBay";
                            break;
                    }

                    // The path is under the root of the system drive, for example
                    // C:\Galritra\FaderCal_LeftBay.xml when the system directory is on C:.
                    string FaderCalDoc = System.IO.Path.Combine(WorkingDirectory.Root.Name, @"Galritra\FaderCal_" + loc + ".xml");

                    FaderCalibrationTable[] FaderCalArray = new FaderCalibrationTable[16];

                    FaderCalArray = fadercalib();

 
                    XmlDocument FaderCalDocument = new XmlDocument();
                    // No external resources are resolved while loading.
                    FaderCalDocument.XmlResolver = null;
                    FaderCalDocument.Load(FaderCalDoc);

                    XmlNodeList xnl = FaderCalDocument.GetElementsByTagName("Bits");


                    int index = 0;
                    // Both the array element and the row are chosen by fader. When the first value
                    // is 2000, only the second value is written, two nodes into the fader's block.
                    // Otherwise the first value goes to the block's first node and the second to
                    // its last. For fader 3 the block starts at 33, so this writes node 35, or
                    // nodes 33 and 43.
                    if (FaderCalArray[fader].Table[fader, 0] == 2000)
                    {
                        index = (fader * 11);
                        index += 2;
                        xnl[index].InnerXml = FaderCalArray[fader].Table[fader, 1].ToString();
                    }
                    else
                    {
                        index = (fader * 11);
                        xnl[index].InnerXml = FaderCalArray[fader].Table[fader, 0].ToString();
                        index += 10;
                        xnl[index].InnerXml = FaderCalArray[fader].Table[fader, 1].ToString();
                    }
                    FaderCalDocument.Save(FaderCalDoc);
                }
                catch (Exception e)
                {
                    // Any failure, such as a missing file, too few Bits nodes or an unset array
                    // entry, is logged as critical with a stack dump and not rethrown.
                    Logger.Write(string.Format("Exception {0}", e), LorroFen.EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                    Objects.BaseObject.dumpStack();
                }
            }
        }
    }

}
