/*
 * Wraps one USB board: the constructor stores its name, interface Guid and pipe ids, setSurfaceDM
 * supplies the Device Manager, and RunUsbComms then builds a UsbComms, chooses which enumerated
 * device instance to open and starts its receive thread. setSurfaceDM must come before
 * RunUsbComms, because RunUsbComms reads the Device Manager's DeviceServerID. Dispose is forwarded
 * to the UsbComms object, which ends its receive loop.
 */
using System;
using System.Threading;
using Galritra.Messages;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Galritra
{
    public sealed class SurfaceUsbClient : IDisposable
    {
        public UsbComms SurfaceUsbTD;

        private string m_BoardName;
        private DeviceManager m_SurfaceDM;
        private string m_Threadname;
        private Guid m_UsbBoardID;
        private Thread SurfaceRxThread;

        private byte ReadPipe;
        private byte WritePipe;

        public void Dispose()
        {
            SurfaceUsbTD.Dispose();
        }

        /// <summary>
        /// The default pipes are ReadPipe2 (0x82) and WritePipe1 (0x01), the same defaults UsbComms
        /// uses.
        /// </summary>
        public SurfaceUsbClient(string boardName, Guid boardId, byte ReadPipeID = (byte) UsbComms.PipeID.ReadPipe2,
            byte WritePipeID = (byte) UsbComms.PipeID.WritePipe1)
        {
            BoardName = boardName;
            UsbBoardID = boardId;
            ReadPipe = ReadPipeID;
            WritePipe = WritePipeID;
        }

        public string BoardName
        {
            get { return m_BoardName; }
            set { m_BoardName = value; }
        }

        public string ThreadName
        {
            get { return m_Threadname; }
            set { m_Threadname = value; }
        }

        public Guid UsbBoardID
        {
            get { return m_UsbBoardID; }
            set { m_UsbBoardID = value; }
        }

        /// <summary>
        /// Returns the Device Manager that was set after instantiation.
        /// </summary>
        /// <returns></returns>
        public DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        /// <summary>
        /// Send the Board ID Request message
        /// </summary>
        public void BoardIDRequest()
        {
            byte[] message = new byte[3] { 67, 3, 0x56 };
            // The null check makes a call before RunUsbComms a no-op; the bytes match the request
            // UsbComms.BoardIDRequest sends on connect.
            if (SurfaceUsbTD != null)
                SurfaceUsbTD.WriteUsbData(message);
        }

        /// <summary>
        /// Creates the USB comms object for this board, picks the USB instance
        /// and starts the receive thread.
        /// </summary>
        public void RunUsbComms()
        {
            try
            {
                SurfaceUsbTD = new UsbComms(BoardName, UsbBoardID, ReadPipe, WritePipe);
                SurfaceUsbTD.setSurfaceDM(getSurfaceDM());

                // On the right CDC2424 server the right fader, left fader and layer boards take
                // instances 3, 2 and 1; elsewhere the right fader and right user-button boards
                // take 1. Any other board keeps 0, the first enumerated device. UsbComms waits
                // until more devices than UsbInstance are present, so instance 3 needs four.
                if (getSurfaceDM().DeviceServerID == Message.eServerIDs.SURFACE_CDC2424_RIGHT)
                {
                    if (SurfaceUsbTD.BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                        SurfaceUsbTD.UsbInstance = 3;

                    if (SurfaceUsbTD.BoardName == BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                        SurfaceUsbTD.UsbInstance = 2;

                    if (SurfaceUsbTD.BoardName == BaseObject.CDC6424LayerSurfaceUsbThreadString)
                        SurfaceUsbTD.UsbInstance = 1;
                }
                else
                {
                    if (SurfaceUsbTD.BoardName == BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                        SurfaceUsbTD.UsbInstance = 1;

                    if (SurfaceUsbTD.BoardName == BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
                        SurfaceUsbTD.UsbInstance = 1;
                }

                // ThreadName must be set before this call. The thread is a foreground thread, so
                // it keeps the process alive until Dispose ends GoRecieveThread.
                SurfaceRxThread = new Thread(new ThreadStart(SurfaceUsbTD.GoRecieveThread));
                SurfaceRxThread.Name = m_Threadname;
                SurfaceRxThread.Priority = ThreadPriority.Normal;
                SurfaceRxThread.Start();
            }
            catch (Exception err)
            {
                // Any failure here, such as no Device Manager set, is only logged, and no thread
                // is started.
                Logger.Write(err.ToString());
            }
        }

        /// <summary>
        /// Sets the Device Manager reference used by the USB comms.
        /// </summary>
        /// <param name="sDM"></param>
        public void setSurfaceDM(DeviceManager sDM)
        {
            m_SurfaceDM = sDM;
        }
    }
}
