using System;
using System.Collections;
using System.Linq;
using System.Threading;
using MelriRa;
using LorroFen;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Galritra.Messages;
using Galritra.Objects;


namespace Galritra
{
    /// <summary>
    /// One instance drives one WinUSB board, picked by interface Guid plus UsbInstance, and owns
    /// the blocking receive loop that decodes its reports. Dispose ends the receive loop, which
    /// then closes the device handle.
    /// </summary>
    public class UsbComms :  IDisposable
    {
        /*===============Memeber Variables===========================================*/

        public Queue MessageQue = new Queue();
 

        private System.Collections.ArrayList MessageList = new System.Collections.ArrayList();

        /// <summary>
        /// Bit 7 set in a USB endpoint address marks an IN pipe, so reads use the 0x8n values and
        /// writes the 0x0n values. The constructor arguments replace these defaults.
        /// </summary>
        private byte ReadPipe = (byte)PipeID.ReadPipe2; // 0x82
        private byte WritePipe = (byte)PipeID.WritePipe1; // 0x01;

        /// <summary>
        /// Static, so SetCPUNumber sets one value shared by every instance, and the last call wins.
        /// </summary>
        private static int CPUNumber;
        private string m_BoardName;

        private DeviceManager m_SurfaceDM;
        private Guid InputGuid;

        /// <summary>
        /// Static and shared by all instances. fadercalib returns this same reference, which stays
        /// null until something assigns it.
        /// </summary>
        public static FaderCalibrationTable[] FaderCalibrationArray { get; set; }



        /// <summary>
        /// //Win USB
        /// </summary>
        winusbdotnet.WinUSBDevice UsbDevArray;
        winusbdotnet.WinUSBEnumeratedDevice[] devices;

        private byte[] RxData;
        private long EncoderCount = 0;
        private long LastEncoderCount = 0;

        private volatile bool m_Disposed;

        public void Dispose()
        {
            m_Disposed = true;
        }

        public UsbComms(string boardName, Guid boardId, byte ReadPipeID = (byte) PipeID.ReadPipe2,
            byte WritePipeID = (byte) PipeID.WritePipe1)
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
        /// Class to manage the calibration table
        /// Stores a -6dB gain calibration per fader
        /// </summary>
        public class FaderCalibrationTable
        {

            /// <summary>
            /// The row is the fader index, 0 to 16, and columns 0 and 1 hold the two gain values. A
            /// fader outside 0–16 throws IndexOutOfRangeException.
            /// </summary>
            public float[,] Table = new float[17, 2];

            /// <summary>
            /// gain needs at least two elements. Only the first two are stored.
            /// </summary>
            public void SetCalibData(int fader, float[] gain)
            {
                Table[fader, 0] = gain[0];
                Table[fader, 1] = gain[1];
            }
            /// <summary>
            /// Overwrite fader calibration from Windows calib file
            /// </summary>
            /// <param name="fader"></param>
            public void SetupCalibration(DeviceManager dm, int fader)
            {
                // Copies this fader's values from the shared calibration array into the bay's XML
                // file. Any failure is logged as Critical and swallowed, including a missing file,
                // a null array or too few Bits nodes. Save is the last step, so the file is left
                // as it was.
                try
                {
                     // Only the drive root of the system directory is used. With a system
                     // directory of C:\Windows\System32 the file is
                     // C:\Galritra\FaderCal_LeftBay.xml.
                     DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);

                    // Server IDs not listed below keep this value, giving FaderCal_No_Name.xml.
                    string whichApp="No_Name";
                    switch (dm.DeviceServerID)
                    {
                        case Message.eServerIDs.SURFACE_CDC2424_LEFT:
                        case Message.eServerIDs.SURFACE_CDC6424_LEFT:
                            whichApp = "LeftBay";
                            break;


                        case Message.eServerIDs.SURFACE_CDC2424_RIGHT:
                        case Message.eServerIDs.SURFACE_CDC6424_RIGHT:
                            whichApp = "RightBay";
                            break;

                        case Message.eServerIDs.SURFACE_CDC2424_MID:
                        case Message.eServerIDs.SURFACE_CDC6424_MID:
                            whichApp = "MiddleBay";
                            break;
                    }

                    string filename = Path.Combine (
                    di.Root.Name, "Galritra\\" + "FaderCal_"  + whichApp + ".xml");

                    //...........................................
                    //Create table for CDC2424
                    //...........................................
                    FaderCalibrationTable[] icTable = new FaderCalibrationTable[16];



                    // The table read is element [fader] of the shared static array, and row
                    // [fader] within it. The array needs at least fader + 1 entries, none of them
                    // null.
                    icTable = UsbComms.fadercalib();


                      System.Xml.XmlDocument saveDoc = new System.Xml.XmlDocument();
                    saveDoc.Load(filename);
                    // Bits nodes are found by position only. Fader n owns the eleven nodes
                    // starting at n * 11, so the file must hold them in fader order.
                    System.Xml.XmlNodeList listStages = saveDoc.GetElementsByTagName("Bits");
                    int index = 0;
                    // A first value of exactly 2000 acts as a marker: only the second value is
                    // written, at offset 2. For fader 3 that is node 35.
                    if (icTable[fader].Table[fader, 0] == 2000)
                    {
                        // fix wrong numbers to xml file
                       index = fader*11; //Should give us only the 0.05db value for the hysteresis bit
                       index = index + 2; // add 2 to move to the Low -6dB binary value

                        listStages[index].InnerXml = icTable[fader].Table[fader, 1].ToString();


                    }
                    else
                    {
                        // For fader 3 the first value goes to node 33 and the second to node 43,
                        // the last of its eleven nodes.
                        index = fader*11; // Multiple by 11 to get a value that jumps 10 (from high to low) for each fader
                        listStages[index].InnerXml = icTable[fader].Table[fader, 0].ToString();

                        index = index + 10; // add 10 to move to the Low -6dB binary value



                        listStages[index].InnerXml = icTable[fader].Table[fader, 1].ToString();


                        
                    }
                    saveDoc.Save(filename);
                }
                catch (Exception err)
                {

                    Logger.Write(string.Format("Exception {0}", err), LorroFen.EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
                    Galritra.Objects.BaseObject.dumpStack();
                }
            }
        }

        static public FaderCalibrationTable[] fadercalib()
        {
            return FaderCalibrationArray;
        }
        /// <summary>
        /// Set the static CPU number
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        static public void SetCPUNumber(int num)
        {
           
            CPUNumber = num;

        }

        public int GetCPUNumber()
        {
            return CPUNumber;
        }

        /// <summary>
        /// This method retrieves the external Device Manager property that was set after instantiation.
        /// It is used by the establishComms command to assign the DeviceManager reference, since Ecocomm is not 
        /// instantiated in the DeviceManger object.
        /// </summary>
        /// <returns></returns>
        public DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        /// <summary>
        /// max is exclusive. Each call seeds a new Random from the clock, so calls made close
        /// together can return the same number.
        /// </summary>
        public int RandomNumber(int min, int max)
        {
            Random random = new Random();
            return random.Next(min, max);

        }

        /// <summary>
        /// Zero-based position among the devices enumerated for InputGuid. It is 0 unless set.
        /// </summary>
        public byte UsbInstance { get; set; }

        /// <summary>
        /// This is the endpont of the USB thread.
        /// 
        /// It creates a WinUsbDevice class on the passed Usb Guid, and then loops in an endless
        /// blocking call waiting to read data from the USB.
        /// 
        /// When data is recieved it processes the message
        /// </summary>
        public void GoRecieveThread()
        {

            bool found = false;

            do
            {
                try
                {

                    //Look for the matching HID serial number
                    do
                    {

                        Logger.Write(string.Format("looking for Inst {0} of Usb {1}", (int)UsbInstance, (string) BoardName));
                        // Enumeration repeats every 2 s until at least UsbInstance + 1 matching
                        // devices exist, so UsbInstance 3 waits for four. The device is chosen by
                        // its position in the enumeration.
                        devices = winusbdotnet.WinUSBDevice.EnumerateDevices(InputGuid).ToArray();
                      
                        if (devices.Length == 0 )
                        {
                             Thread.Sleep(2000);

                            Logger.Write(string.Format("Waiting for USB {0}", (string)BoardName));
                            // In a do-while, continue jumps to the condition. found is still
                            // false, so enumeration repeats.
                            continue;
                        }


                        if (devices.Length > UsbInstance)                        
                            found = true;
                        else
                        {
                            Thread.Sleep(2000);

                            Logger.Write(string.Format("Waiting for Inst {0} USB {1}", (int)UsbInstance, (string)BoardName));
                            
                        }

                    } while (found == false && !m_Disposed);

                    if (m_Disposed)
                        break;


                    /*******Found Board - So assign to Device Array ---------------*/

                    Logger.Write(string.Format("Found for Inst {0} USB {1}", (int)UsbInstance, (string)BoardName));

                    if (UsbInstance <= devices.Length)
                    {
                        UsbDevArray = new winusbdotnet.WinUSBDevice(devices[UsbInstance]);

                        // Each transfer is bounded to 5000 ms. AUTO_CLEAR_STALL lets WinUSB clear
                        // a stalled pipe itself.
                        UsbDevArray.SetPipePolicy(WritePipe, winusbdotnet.WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                        UsbDevArray.SetPipePolicy(ReadPipe, winusbdotnet.WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                        UsbDevArray.SetPipePolicy(ReadPipe, winusbdotnet.WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);
                        UsbDevArray.SetPipePolicy(WritePipe, winusbdotnet.WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);
                        // With IGNORE_SHORT_PACKETS, a read completes only when the requested 64
                        // bytes arrive or the 5 s timeout expires.
                        UsbDevArray.SetPipePolicy(ReadPipe, winusbdotnet.WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);
                        UsbDevArray.SetPipePolicy(WritePipe, winusbdotnet.WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);
                    }

                    //Ask for ID
                    BoardIDRequest();




                    /*=========== ENDPOINT ===================*/
                    while (!m_Disposed)
                    {

                        //Blocking!!!...
                        RxData = UsbDevArray.ReadPipe(ReadPipe, 64);
                        //END Blocking

                        EncoderCount += 1;

                        // A report whose first byte is 0 is skipped, but EncoderCount has already
                        // been counted for it.
                        if (RxData[0] != 0)
                        {
                            ProcessFaderMessage(RxData, EncoderCount);
                        }
                    }
                }
                catch (Exception err)
                {
                    Console.WriteLine(err);

                    // Closing before the reference is dropped releases the handle, so the device
                    // can be opened again after re-enumeration.
                    if (UsbDevArray != null)
                    {
                        UsbDevArray.Close();
                        devices = null;
                    }
                    UsbDevArray = null;
                    // Resetting found makes the outer loop repeat. After any exception in the try,
                    // the thread waits 5 s and returns to enumeration. The method returns only after Dispose.
                    found = false;
                    Logger.Write(string.Format("Disconnected Device Inst {0} USB {1}", (int)UsbInstance, (string)BoardName));

                    Thread.Sleep(5000);

                    continue;
                }

            }


            while (true && found == false && !m_Disposed);

            if (UsbDevArray != null)
            {
                UsbDevArray.Close();
                UsbDevArray = null;
            }

    }


        /// <summary>
        /// Send the Board ID Request message
        /// </summary>
        public void BoardIDRequest()
        {
            // Written straight to the pipe with no try, so a failure throws to the caller. From
            // GoRecieveThread, that caller is the reconnect catch.
            byte[] message = new byte[3] { 67, 3, 0x56 };
            UsbDevArray.WritePipe(WritePipe, message);

        }

        /// <summary>
        /// This method takes a USB message and processes it into Galritra messages that it passes
        /// to the fader object.
        /// </summary>
        /// <param name="message"></param>
        public void ProcessFaderMessage(byte[] message, long EncoderCount)
        {
            // Null if setSurfaceDM was never called. It is passed to Decode as it is.
            DeviceManager dm = getSurfaceDM();

            MessageList.Clear();

            UsbMessageDecode FadeMessage = new UsbMessageDecode(message, this);

            // One 64-byte report can carry several messages. Each UsbMessageDecode parses the
            // front, and SplitMessage yields the rest. The first decode that sets MessageError
            // ends the loop and is not kept.
            while (FadeMessage.MessageError == false) //rip through the while
            {              
                MessageList.Add(FadeMessage);

                FadeMessage = new UsbMessageDecode(FadeMessage.SplitMessage(), this);
            }
            
            foreach (UsbMessageDecode Message in MessageList)
            {

                Message.Decode(dm, BoardName, EncoderCount,LastEncoderCount);
                // LastEncoderCount moves to the current count after the first message. In a report
                // with three messages, counts 10 and 9, the first decodes with (10, 9) and the
                // other two with (10, 10).
                LastEncoderCount = EncoderCount;
            }

        }

        /// <summary>
        /// This method sets the external Device Manager property after instantiation.
        /// It is used by the establishComms command to assign the DeviceManager reference, since Ecocomm is not 
        /// instantiated in the DeviceManger object.
        /// </summary>
        /// <returns></returns>
        /// 
        public void setSurfaceDM(DeviceManager sDM)
        {
            m_SurfaceDM = sDM;

        }

        /// <summary>
        /// Returns true in every case. With no device open nothing is sent, and a failed write only
        /// reaches the log.
        /// </summary>
        public bool WriteUsbData(byte[] dataBuffer)
        {

            try
            {
                if (UsbDevArray != null)
                    UsbDevArray.WritePipe(WritePipe, dataBuffer);
            }

            catch (Exception)
            {
                Logger.Write(string.Format("USB Write Error on {0} " , BoardName));
            }



            return true;
        }

        /// <summary>
        /// Output has an 8-digit offset, the hex bytes, then the characters. At 16 bytes per line,
        /// hex starts at column 11 and characters at 11 + 48 + 1 + 2 = 62. A line is then 62 + 16 +
        /// 2 = 80 chars with a CRLF newline. Null gives "&lt;null&gt;" and an empty array gives an
        /// empty string.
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

            int lineLength = firstCharColumn
                + bytesPerLine           // - characters to show the ascii value
                + System.Environment.NewLine.Length; // Carriage return and line feed (should normally be 2)


            /*
             * Algorithm for populating a single line:

the 'i' variable is the index
j = (i % bytesPerLine) will be starting from 0 till bytesPerLine-1. [0, 1, 2, ..., bytesPerLine-1]
hexColumn = firstHexColumn + j*3 + floor(j/8) will be starting from firstHexColumn till firstHexColumn + (bytesPerLine-1)*4 + floor(bytesPerLine/8)
if (j == 0) we know we are starting a new line: we must populate the line with spaces, fill in the address and initialize charColumn to firstCharColumn
charColumn = firstCharColumn + j will be starting from firstCharColumn till firstCharColumn + bytesPerLine-1
             */

            // algorithm explanation above

            char[] fullBlankLine = (new String(' ', lineLength - Environment.NewLine.Length) + Environment.NewLine).ToCharArray(); ;
            StringBuilder result = new StringBuilder((bytesLength / bytesPerLine + 1) * lineLength);

            for (int i = 0; i < bytesLength; i += bytesPerLine)
            {

                // Writes the offset of the line's first byte as 8 hex digits, so offset 32 becomes
                // 00000020.
                fullBlankLine[0] = HexChars[(i >> 28) & 0xF];
                fullBlankLine[1] = HexChars[(i >> 24) & 0xF];
                fullBlankLine[2] = HexChars[(i >> 20) & 0xF];
                fullBlankLine[3] = HexChars[(i >> 16) & 0xF];
                fullBlankLine[4] = HexChars[(i >> 12) & 0xF];
                fullBlankLine[5] = HexChars[(i >> 8) & 0xF];
                fullBlankLine[6] = HexChars[(i >> 4) & 0xF];
                fullBlankLine[7] = HexChars[(i >> 0) & 0xF];

                int hexColumn = firstHexColumn;
                int charColumn = firstCharColumn;

                for (int j = 0; j < bytesPerLine; j++)
                {
                    // Adds one extra space before byte 8, 16, ... of each line, as reserved by the
                    // (bytesPerLine - 1) / 8 term.
                    if (j > 0 && (j & 7) == 0) hexColumn++;
                    // The line buffer is reused. Past the end of the data its cells must be
                    // blanked, or the previous line's bytes would show on the last line.
                    if (i + j >= bytesLength)
                    {
                        fullBlankLine[hexColumn] = ' ';
                        fullBlankLine[hexColumn + 1] = ' ';
                        fullBlankLine[charColumn] = ' ';
                    }
                    else
                    {
                        byte b = bytes[i + j];
                        fullBlankLine[hexColumn] = HexChars[(b >> 4) & 0xF];
                        fullBlankLine[hexColumn + 1] = HexChars[b & 0xF];
                        // Bytes below 32 print as a middle dot. Bytes from 128 up are cast
                        // straight to the char with that code.
                        fullBlankLine[charColumn] = (b < 32 ? '·' : (char)b);
                    }
                    hexColumn += 3;
                    charColumn++;
                }
                result.Append(fullBlankLine);
            }
            return result.ToString();
        }



    }
}
