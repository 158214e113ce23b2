/*
 * Sends an AES port's sample-rate and clock-source bytes to its board over USB as a four-byte
 * command, only when either differs from the last values sent. Callers set the two properties;
 * UpdateStatus compares them with cached copies, writes and logs the command, then caches what was
 * sent.
 */
using System;

namespace Galritra.Objects {
    public class AESDrv : DriverObj {
        private int _BoardID;
        private byte _AESPortNo;
        /// <summary>
        /// Both caches start null, so the first UpdateStatus call always writes, since a null never
        /// equals a byte.
        /// </summary>
        private byte? _currentClockSource = null;
        private byte? _currentSampleRate = null;

        //-----------------------------------
        public AESDrv(DeviceManager dm, int boardID, int portNo) : base(dm) {
            _BoardID = boardID;
            _AESPortNo = (byte)portNo;
            SampleRateByte = 0x02; //44.1 KHz
            ClockSourceByte = 0x01; //Internal
        }

        //-----------------------------------
        public byte ClockSourceByte { get; set; }
        public byte SampleRateByte { get; set; }

        //-----------------------------------
        public override void UpdateStatus(UInt16 sV) {
            if ((_currentSampleRate == SampleRateByte) && (_currentClockSource == ClockSourceByte)) return;
            byte[] dataBuffer = new byte[4];
            dataBuffer[0] = Convert.ToByte('H'); //AES
            dataBuffer[1] = Convert.ToByte(_AESPortNo);
            dataBuffer[2] = SampleRateByte;
            dataBuffer[3] = ClockSourceByte;

            Parent.CallUsbWriteFunction(_BoardID, dataBuffer);
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("AES Command written to USB Byte[4]  0x" + dataBuffer[0].ToString("x2") + ", 0x" + dataBuffer[1].ToString("x2") + ", 0x" + dataBuffer[2].ToString("x2") + ", 0x" + dataBuffer[3].ToString("x2"));

            // Cached only after the write returns, so if the write throws, the next call sends
            // again.
            _currentSampleRate = SampleRateByte;
            _currentClockSource = ClockSourceByte;
        }

    } //AESDrv
} //Namespace
