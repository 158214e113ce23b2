using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using winusbdotnet;

namespace ConsoleLauncher
{
    /// <summary>
    /// The USB link of one surface board for UsbControl: opens an instance of the board's device
    /// interface, reads its 64-byte packets on a worker thread and writes requests to it.
    /// </summary>
    public class LauncherUsbCDC6Comms : IDisposable
    {
        private const int PacketSize = 64;

        private readonly byte ReadPipe;
        private readonly byte WritePipe;
        private readonly Queue<byte[]> ReceivedPackets = new Queue<byte[]>();
        private WinUSBDevice UsbDevice;
        private Thread ReadThread;
        private volatile bool ReadFailed;

        public LauncherUsbCDC6Comms(byte ReadPipeID, byte WritePipeID)
        {
            ReadPipe = ReadPipeID;
            WritePipe = WritePipeID;
        }

        /// <summary>
        /// Opens the given instance of the board and starts reading. False when that instance is
        /// not present or can't be opened.
        /// </summary>
        public bool initialiseUSB(Guid boardGuid, uint instance)
        {
            CloseDevice();
            WinUSBEnumeratedDevice[] devices = WinUSBDevice.EnumerateDevices(boardGuid).ToArray();
            if (devices.Length <= instance)
            {
                return false;
            }
            try
            {
                UsbDevice = new WinUSBDevice(devices[instance]);
                UsbDevice.SetPipePolicy(WritePipe, WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                UsbDevice.SetPipePolicy(ReadPipe, WinUsbPipePolicy.PIPE_TRANSFER_TIMEOUT, 5000);
                UsbDevice.SetPipePolicy(ReadPipe, WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);
                UsbDevice.SetPipePolicy(WritePipe, WinUsbPipePolicy.AUTO_CLEAR_STALL, 1);
                UsbDevice.SetPipePolicy(ReadPipe, WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);
                UsbDevice.SetPipePolicy(WritePipe, WinUsbPipePolicy.IGNORE_SHORT_PACKETS, 1);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                CloseDevice();
                return false;
            }
            ReadFailed = false;
            ReadThread = new Thread(ReadLoop) { IsBackground = true };
            ReadThread.Start(UsbDevice);
            return true;
        }

        private void ReadLoop(object device)
        {
            try
            {
                while (true)
                {
                    byte[] packet = ((WinUSBDevice)device).ReadPipe(ReadPipe, PacketSize);
                    lock (ReceivedPackets)
                    {
                        ReceivedPackets.Enqueue(packet);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // A thread left over from a closed link does not mark the new one as failed.
                ReadFailed = (device == UsbDevice);
            }
        }

        /// <summary>
        /// False when no board is open or the write fails.
        /// </summary>
        public bool WriteUsbData(byte[] dataBuffer)
        {
            try
            {
                if (UsbDevice == null)
                {
                    return false;
                }
                UsbDevice.WritePipe(WritePipe, dataBuffer);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
        }

        /// <summary>
        /// 0 when no reading thread runs, 1 when reading failed, 2 when the next packet is copied
        /// into buffer; with no packet waiting, buffer is cleared so that nothing is decoded.
        /// </summary>
        public int ReadUsbData(byte[] buffer)
        {
            if (ReadFailed)
            {
                return 1;
            }
            if (ReadThread == null || !ReadThread.IsAlive)
            {
                return 0;
            }
            Array.Clear(buffer, 0, buffer.Length);
            lock (ReceivedPackets)
            {
                if (ReceivedPackets.Count > 0)
                {
                    byte[] packet = ReceivedPackets.Dequeue();
                    Array.Copy(packet, buffer, Math.Min(packet.Length, buffer.Length));
                }
            }
            return 2;
        }

        private void CloseDevice()
        {
            if (UsbDevice != null)
            {
                try
                {
                    UsbDevice.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                UsbDevice = null;
            }
            ReadThread = null;
            lock (ReceivedPackets)
            {
                ReceivedPackets.Clear();
            }
        }

        public void Dispose()
        {
            CloseDevice();
        }
    }
}
