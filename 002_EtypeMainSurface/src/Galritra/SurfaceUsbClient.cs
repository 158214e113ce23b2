/*
 * Owns one USB board connection for a surface. It holds the board name, the device interface GUID
 * and the pipe numbers, and RunUsbComms turns them into a UsbComms object and starts that object's
 * receive loop on a new thread. RunUsbComms reads the device manager set through setSurfaceDM and
 * also the ThreadName, so both must be set before it runs. BoardIDRequest and Dispose act on the
 * UsbComms object that RunUsbComms creates.
 */
using System;
using winusbdotnet;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.Logging;



namespace Galritra
{
    public sealed class SurfaceUsbClient : IDisposable
    {

        /// <summary>
        /// This is assigned only in RunUsbComms, so it stays null until that method has run.
        /// </summary>
        public UsbComms SurfaceUsbTD;

        private string m_BoardName = null;
        private Objects.DeviceManager m_SurfaceDM = null;
        private string m_Threadname = null;
        private Guid m_UsbBoardID;
        private Thread SurfaceRxThread;
        private byte ReadPipe;
        private byte WritePipe;

        public void Dispose()
        {
            SurfaceUsbTD.Dispose();

        }

        //constructor
        public SurfaceUsbClient(string boardName, Guid boardId, byte ReadPipeID = 130, byte WritePipeID = 1)
        {
            BoardName = boardName;
            UsbBoardID = boardId;
            // The defaults 130 (0x82, an IN endpoint) and 1 (an OUT endpoint) are passed on
            // unchanged to UsbComms.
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

        public Objects.DeviceManager getSurfaceDM()
        {
            return m_SurfaceDM;
        }

        public void BoardIDRequest()
        {
            // 'C',3,86 is request for the board id response will be 'I' plus 16 bit user defined ID // C 3 86 is sent to the USB baord not the DALRIVIK

            Byte[] IDrequest = new byte[3];
            IDrequest[0] = (byte)'C';
            IDrequest[1] = 3;
            IDrequest[2] = (byte)'V'; //86

            // When SurfaceUsbTD is null, the ?. yields null, which is not equal to false, so
            // nothing is sent and the branch is skipped.
            if (SurfaceUsbTD?.WriteUsbData(IDrequest) == false)

            {
                // error
                var error = Marshal.GetLastWin32Error().ToString();
            }




        }

        
            public void RunUsbComms()
            {

            try
                {
                 // Any exception here is caught below and only logged, and the receive thread is
                 // then not started. This includes a null device manager at the next lines.
                 SurfaceUsbTD = new UsbComms(BoardName, UsbBoardID, ReadPipe, WritePipe);

                SurfaceUsbTD.setSurfaceDM(getSurfaceDM());
                // UsbInstance picks which of the devices sharing the GUID this board is, by its
                // position in enumeration order. On right-bay servers, right fader is 3, left
                // fader is 2 and layer is 1. On other servers, right fader and right user buttons
                // are 1. Any other name keeps 0.
                if (getSurfaceDM().DeviceServerID == Galritra.Messages.Message.eServerIDs.Right)
                {
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                        { SurfaceUsbTD.UsbInstance = 3; }
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424LeftFaderSurfaceUsbThreadString)
                        { SurfaceUsbTD.UsbInstance = 2; }
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424LayerSurfaceUsbThreadString)
                        { SurfaceUsbTD.UsbInstance = 1; }

                }

                else
                {
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC6424RightFaderSurfaceUsbThreadString)
                        { SurfaceUsbTD.UsbInstance = 1; }
                    if (SurfaceUsbTD.BoardName == Objects.BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString)
                        { SurfaceUsbTD.UsbInstance = 1; }
                }

                // GoRecieveThread loops forever, so this thread does not finish on its own.
                SurfaceRxThread = new Thread(SurfaceUsbTD.GoRecieveThread);
                SurfaceRxThread.Name = m_Threadname;
                SurfaceRxThread.Priority = ThreadPriority.Normal;
                SurfaceRxThread.Start();



            }
            catch (Exception e)
            {
                Logger.Write(e.ToString());
            }

                


        }

        public void setSurfaceDM(Objects.DeviceManager sDM)
        {
            m_SurfaceDM = sDM;
        }
        






    }

}
