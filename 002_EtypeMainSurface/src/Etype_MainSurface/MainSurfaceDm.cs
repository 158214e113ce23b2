/*
 * Starts USB client connections to the sections of a control surface and routes outgoing data to
 * them. Which sections get a client is chosen by console type: layer5 uses left and right fader
 * and left and right user-button sections; the other types use a layer section, left and right
 * faders and, on the left-hand surface, a master fader section. All writes enter through
 * CallUsbWriteFunction and ProcessUsbWriteFunction. Each section client is held in a shared static
 * field. Messages starting with 'O' are not sent at once: they go into a per-section concurrent
 * dictionary, and a one-shot 10 ms timer's Elapsed handler later drains it to the USB client, so
 * StartUsbBackgroundTimers must run before any 'O' traffic. The class also creates the user-button
 * or master fader objects and moves the OLED and bus info windows on and off screen through their
 * dispatchers.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Galritra;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using SD = System.Drawing;

namespace Etype_MainSurface
{
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
        #region StartSurfaceClientThreads

        /// <summary>
        /// Builds a SurfaceUsbClient for the layer section from ipstring and the section's GUID,
        /// and stores it in the static field that ProcessUsbWriteFunction later checks. It attaches
        /// the surface device and names the thread before RunUsbComms is called. Calling it again
        /// replaces the stored client reference.
        /// </summary>
        private static void StartUsbLayerSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            UsbCDC6424LayerClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC6424LayerSurfaceUsbGuid), 130, 1);
            UsbCDC6424LayerClientThread.setSurfaceDM(SurfaceDM);
            UsbCDC6424LayerClientThread.ThreadName = ipstring + " UsbThread";
            UsbCDC6424LayerClientThread.RunUsbComms();
        }

        /// <summary>
        /// Same sequence as the layer client, but it fills the left fader client field, which
        /// LeftFadersendData and QueHardwareEventSwitch case 0 write through.
        /// </summary>
        private static void StartUsbCDC6424LeftFaderSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            UsbCDC6424LeftFaderClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC6424LeftFaderSurfaceUsbGuid), 130, 1);
            UsbCDC6424LeftFaderClientThread.setSurfaceDM(SurfaceDM);
            UsbCDC6424LeftFaderClientThread.ThreadName = ipstring + " UsbThread";
            UsbCDC6424LeftFaderClientThread.RunUsbComms();
        }

        /// <summary>
        /// Same sequence for the right fader section; RightFadersendData and QueHardwareEventSwitch
        /// case 1 use the field it fills.
        /// </summary>
        private static void StartUsbCDC6424RightFaderSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            UsbCDC6424RightFaderClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC6424RightFaderSurfaceUsbGuid), 130, 1);
            UsbCDC6424RightFaderClientThread.setSurfaceDM(SurfaceDM);
            UsbCDC6424RightFaderClientThread.ThreadName = ipstring + " UsbThread";
            UsbCDC6424RightFaderClientThread.RunUsbComms();
        }

        private static void StartUsbMasterFaderSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            // Debug.Assert is compiled only into DEBUG builds, so release builds pass a null or
            // empty name straight into the client constructor and thread name.
            Debug.Assert(!string.IsNullOrEmpty(ipstring), "ipstring is null or empty.");

            Debug.Assert(SurfaceDM != null, "SurfaceDM is null.");

            // This field is the one MasterFadersendData writes through and QueHardwareEventSwitch
            // case 4 enqueues on, so those paths need this method to have run first.
            UsbMasterFaderClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC6424MasterFaderSurfaceUsbGuid), 130, 1);
            UsbMasterFaderClientThread.setSurfaceDM(SurfaceDM);
            UsbMasterFaderClientThread.ThreadName = ipstring + " UsbThread";
            UsbMasterFaderClientThread.RunUsbComms();
        }

        private static void StartUsbUserLayerLeftSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            Debug.Assert(!string.IsNullOrEmpty(ipstring), "ipstring is null or empty.");

            Debug.Assert(SurfaceDM != null, "SurfaceDM is null.");

            // Only the layer5 branch of ThreadStartFunction starts this client; on other console
            // types ProcessUsbWriteFunction's null-conditional check decides whether
            // LeftUserButtons writes are sent.
            UsbUserLayerLeftClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbGuid), 130, 1);
            UsbUserLayerLeftClientThread.setSurfaceDM(SurfaceDM);
            UsbUserLayerLeftClientThread.ThreadName = ipstring + " UsbThread";
            UsbUserLayerLeftClientThread.RunUsbComms();
        }

        private static void StartUsbUserLayerRightSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            Debug.Assert(!string.IsNullOrEmpty(ipstring), "ipstring is null or empty.");

            Debug.Assert(SurfaceDM != null, "SurfaceDM is null.");

            UsbUserLayerRightClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbGuid), 130, 1);
            UsbUserLayerRightClientThread.setSurfaceDM(SurfaceDM);
            UsbUserLayerRightClientThread.ThreadName = ipstring + " UsbThread";
            UsbUserLayerRightClientThread.RunUsbComms();
        }

        private static void StartUsb_PDB_SlaveSurfaceClient(string ipstring, SurfaceDevice SurfaceDM)
        {
            Debug.Assert(!string.IsNullOrEmpty(ipstring), "ipstring is null or empty.");

            Debug.Assert(SurfaceDM != null, "SurfaceDM is null.");

            // Unlike the other starters, this one is called with a fixed name rather than a
            // BaseObject thread string, so its thread is named "Slave PDB UsbThread".
            Usb_PDB_SlaveClientThread = new SurfaceUsbClient(ipstring, new Guid(BaseObject.CDC5PowerDistributionBoardUsbGuid), 130, 1);
            Usb_PDB_SlaveClientThread.setSurfaceDM(SurfaceDM);
            Usb_PDB_SlaveClientThread.ThreadName = ipstring + " UsbThread";
            Usb_PDB_SlaveClientThread.RunUsbComms();
        }

        /// <summary>
        /// Starts one USB client per section that the current console type has, each one bound to
        /// this instance. Types not listed in the switch start no section clients, but the SideCar
        /// check below still applies to them. For example, CDCTC_BASIC starts the layer, left
        /// fader, right fader and master fader clients.
        /// </summary>
        public void ThreadStartFunction(SurfaceDevice SurfaceDM)
        {
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.layer5:
                    StartUsbCDC6424LeftFaderSurfaceClient(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString, this);
                    StartUsbCDC6424RightFaderSurfaceClient(BaseObject.CDC6424RightFaderSurfaceUsbThreadString, this);
                    StartUsbUserLayerLeftSurfaceClient(BaseObject.CDC5UserDefinedButtonsLeftSurfaceUsbThreadString, this);
                    StartUsbUserLayerRightSurfaceClient(BaseObject.CDC5UserDefinedButtonsRightSurfaceUsbThreadString, this);
                    break;
                case BaseObject.eCDC_ConsoleType.CDCTC_STD:
                case BaseObject.eCDC_ConsoleType.CDCTC_BASIC:
                    StartUsbLayerSurfaceClient(BaseObject.CDC6424LayerSurfaceUsbThreadString, this);
                    StartUsbCDC6424LeftFaderSurfaceClient(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString, this);
                    StartUsbCDC6424RightFaderSurfaceClient(BaseObject.CDC6424RightFaderSurfaceUsbThreadString, this);
                    StartUsbMasterFaderSurfaceClient(BaseObject.CDC6424MasterFaderSurfaceUsbThreadString, this);
                    break;
                case BaseObject.eCDC_ConsoleType.CDCTC_EX:
                case BaseObject.eCDC_ConsoleType.CDCTC_LX:
                    StartUsbLayerSurfaceClient(BaseObject.CDC6424LayerSurfaceUsbThreadString, this);
                    StartUsbCDC6424LeftFaderSurfaceClient(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString, this);
                    StartUsbCDC6424RightFaderSurfaceClient(BaseObject.CDC6424RightFaderSurfaceUsbThreadString, this);
                    // On a right-hand EX or LX surface the master fader client is not started, and
                    // master fader writes then depend on the null check in
                    // ProcessUsbWriteFunction.
                    if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
                    {
                        StartUsbMasterFaderSurfaceClient(BaseObject.CDC6424MasterFaderSurfaceUsbThreadString, this);
                    }
                    break;
            }
            // String.Contains is an ordinal, case-sensitive substring test, so "sidecar" in lower
            // case would not start the PDB client.
            if (BaseObject.ConsoleFunction.Contains("SideCar"))
            {
                StartUsb_PDB_SlaveSurfaceClient("Slave PDB", this);
            }
            // Holds the calling thread for one second after all clients have been told to start.
            Thread.Sleep(1000);
        }
        #endregion

        #region Background usb send buffers
        /// <summary>
        /// Creates five timers with a 10 ms interval and wires only the ones the console type uses.
        /// Each wired timer is set to one-shot (AutoReset false) and is left stopped, so it fires
        /// once, 10 ms after ProcessUsbWriteFunction calls Start. Because handlers are added with
        /// +=, calling this method a second time would attach new timers, and the previous ones
        /// would still exist.
        /// </summary>
        public static void StartUsbBackgroundTimers()
        {
            LeftFaderBuffertimer = new System.Timers.Timer(10);
            RightFaderBuffertimer = new System.Timers.Timer(10);
            MasterFaderBuffertimer = new System.Timers.Timer(10);
            UserLayerLeftBuffertimer = new System.Timers.Timer(10);
            UserLayerRightBuffertimer = new System.Timers.Timer(10);

            // The choice of timers to wire here follows ThreadStartFunction. layer5 gets both
            // user-button timers and both fader timers. Other types get the fader timers, plus the
            // master timer on the left-hand surface only. The user-button timers are created but
            // not wired outside layer5.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.layer5)
            {
                UserLayerLeftBuffertimer.Elapsed += LeftUsersendData;
                UserLayerLeftBuffertimer.AutoReset = false;
                UserLayerLeftBuffertimer.Enabled = true;
                // Setting Enabled to true and then calling Stop leaves the timer idle. Its Elapsed
                // handler runs on a thread-pool thread when the timer is later started.
                UserLayerLeftBuffertimer.Stop();

                UserLayerRightBuffertimer.Elapsed += RightUsersendData;
                UserLayerRightBuffertimer.AutoReset = false;
                UserLayerRightBuffertimer.Enabled = true;
                UserLayerRightBuffertimer.Stop();

                LeftFaderBuffertimer.Elapsed += LeftFadersendData;
                LeftFaderBuffertimer.AutoReset = false;
                LeftFaderBuffertimer.Enabled = true;
                LeftFaderBuffertimer.Stop();

                RightFaderBuffertimer.Elapsed += RightFadersendData;
                RightFaderBuffertimer.AutoReset = false;
                RightFaderBuffertimer.Enabled = true;
                RightFaderBuffertimer.Stop();
            }
            else
            {
                LeftFaderBuffertimer.Elapsed += LeftFadersendData;
                LeftFaderBuffertimer.AutoReset = false;
                LeftFaderBuffertimer.Enabled = true;
                LeftFaderBuffertimer.Stop();

                RightFaderBuffertimer.Elapsed += RightFadersendData;
                RightFaderBuffertimer.AutoReset = false;
                RightFaderBuffertimer.Enabled = true;
                RightFaderBuffertimer.Stop();

                if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
                {
                    MasterFaderBuffertimer.Elapsed += MasterFadersendData;
                    MasterFaderBuffertimer.AutoReset = false;
                    MasterFaderBuffertimer.Enabled = true;
                    MasterFaderBuffertimer.Stop();
                }
            }
        }

        #endregion

        #region Send MIDI USB Init data to different types of surfaces

        /// <summary>
        /// Used to Setup initial states of essential control systems each time a surface is connected or reconnected
        /// </summary>
        public void SendUsbInitData()
        {
            // Uses the same choice of sections as ThreadStartFunction and AddExtraObjects. The
            // null-conditional calls skip objects that were not created, for example
            // MasterFaderObject on layer5. Unknown console types are only logged.
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.layer5:
                    LeftUserDefsObject?.InitOleds();
                    RightUserDefsObject?.InitOleds();
                    LayerController?.InitOleds();
                    break;
                case BaseObject.eCDC_ConsoleType.CDCTC_STD:
                case BaseObject.eCDC_ConsoleType.CDCTC_BASIC:
                    MasterFaderObject?.InitOleds();
                    LayerController?.InitOleds();
                    break;
                case BaseObject.eCDC_ConsoleType.CDCTC_EX:
                case BaseObject.eCDC_ConsoleType.CDCTC_LX:
                    // Without braces, only the master fader call depends on the left-hand check;
                    // LayerController's OLEDs are initialised on both surfaces.
                    if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
                        MasterFaderObject?.InitOleds();
                    LayerController?.InitOleds();
                    break;
                default:
                    Logger.Write("SendUsbInitData error");
                    break;
            }
        }
        #endregion

        #region Load faders methods

        /// <summary>
        /// Elapsed handler that drains LeftFaderOledBuffer. ConcurrentDictionary can be enumerated
        /// while other threads add to it. Each key is then removed with TryRemove, and only the
        /// value actually removed is written. A newer value stored under that key during the loop
        /// is sent instead of the one enumerated, and an entry removed by an overlapping flush is
        /// not sent twice. Write order follows dictionary enumeration, not arrival order.
        /// </summary>
        public static void LeftFadersendData(Object obj, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ulong test = 0;
                if (LeftFaderOledBuffer.Count != 0)
                {
                    foreach (KeyValuePair<ulong, byte[]> item in LeftFaderOledBuffer)
                    {
                        test = item.Key;
                        byte[] result;
                        // The value from TryRemove, not item.Value, is written, so the latest
                        // AddOrUpdate for this id wins.
                        if (LeftFaderOledBuffer.TryRemove(item.Key, out result))
                        {
                            // If this write throws, the catch below only prints the exception. The
                            // entry is already removed, and the loop stops, so later entries wait
                            // until the timer is next started.
                            UsbCDC6424LeftFaderClientThread.SurfaceUsbTD.WriteUsbData(result);
                        }
                    }
                }
            }
            catch (Exception ed)
            {
                Console.WriteLine(ed);
            }
        }


        /// <summary>
        /// Same drain as LeftFadersendData, applied to RightFaderOledBuffer and the right fader
        /// client.
        /// </summary>
        public static void RightFadersendData(Object obj, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ulong test = 0;
                if (RightFaderOledBuffer.Count != 0)
                {
                    foreach (KeyValuePair<ulong, byte[]> item in RightFaderOledBuffer)
                    {
                        test = item.Key;
                        byte[] result;
                        if (RightFaderOledBuffer.TryRemove(item.Key, out result))
                        {
                            UsbCDC6424RightFaderClientThread.SurfaceUsbTD.WriteUsbData(result);
                        }
                    }
                }
            }
            catch (Exception ed)
            {
                Console.WriteLine(ed);
            }
        }

        /// <summary>
        /// Same drain for MasterFaderOledBuffer. StartUsbBackgroundTimers wires it only on a
        /// left-hand, non-layer5 surface.
        /// </summary>
        static public void MasterFadersendData(Object obj, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ulong test = 0;
                if (MasterFaderOledBuffer.Count != 0)
                {
                    foreach (KeyValuePair<ulong, byte[]> item in MasterFaderOledBuffer)
                    {
                        test = item.Key;
                        byte[] result;
                        if (MasterFaderOledBuffer.TryRemove(item.Key, out result))
                        {
                            UsbMasterFaderClientThread.SurfaceUsbTD.WriteUsbData(result);
                        }
                    }
                }
            }
            catch (Exception ed)
            {
                Console.WriteLine(ed);
            }
        }

        /// <summary>
        /// Same drain for the left user-button buffer. StartUsbBackgroundTimers wires it only on
        /// layer5 consoles.
        /// </summary>
        public static void LeftUsersendData(Object obj, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ulong test = 0;
                if (UserLayerLeftOledBuffer.Count != 0)
                {
                    foreach (KeyValuePair<ulong, byte[]> item in UserLayerLeftOledBuffer)
                    {
                        test = item.Key;
                        byte[] result;

                        if (UserLayerLeftOledBuffer.TryRemove(item.Key, out result))
                        {
                            UsbUserLayerLeftClientThread.SurfaceUsbTD.WriteUsbData(result);
                        }
                    }
                }
            }
            catch (Exception ed)
            {
                Console.WriteLine(ed);
            }
        }

        /// <summary>
        /// Same drain for the right user-button buffer, also wired only on layer5 consoles.
        /// </summary>
        public static void RightUsersendData(Object obj, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                ulong test = 0;
                if (UserLayerRightOledBuffer.Count != 0)
                {
                    foreach (KeyValuePair<ulong, byte[]> item in UserLayerRightOledBuffer)
                    {
                        test = item.Key;
                        byte[] result;
                        if (UserLayerRightOledBuffer.TryRemove(item.Key, out result))
                        {
                            UsbUserLayerRightClientThread.SurfaceUsbTD.WriteUsbData(result);
                        }
                    }
                }
            }
            catch (Exception ed)
            {
                Console.WriteLine(ed);
            }
        }

        #endregion

        #region Write usb Methods

        /// <summary>
        /// Routes one message to a section by casting device to CallUSBDevices; values not handled
        /// by the switch are ignored without logging. The first byte selects the handling. 'O'
        /// messages are copied and buffered by id for the timer to send. 'M' messages on fader and
        /// master sections are written only when that section's OLED buffer is empty, and are
        /// otherwise dropped, not queued. All other bytes are written at once. An empty array
        /// throws on data[0], and an 'O' message shorter than seven bytes throws while the id is
        /// built. Neither exception is caught here.
        /// </summary>
        private void ProcessUsbWriteFunction(int device, byte[] data)
        {
            // Null data is logged and ignored, before any section is looked at.
            if (data == null)
            {
                Logger.Write("ProcessUsbWriteFunction Null data");
                return;
            }
            switch ((CallUSBDevices) device)
            {
                case CallUSBDevices.LeftFader:
                    {
                        // If the left fader client or its USB thread data is missing, the message
                        // is discarded without a log entry.
                        if (UsbCDC6424LeftFaderClientThread?.SurfaceUsbTD != null)
                        {
                            switch ((char) data[0])
                            {
                                case 'M':
                                    // While OLED updates are waiting to be sent, 'M' messages for
                                    // this section are discarded, so they cannot be written ahead
                                    // of buffered OLED data.
                                    if (LeftFaderOledBuffer.Count == 0)
                                    {
                                        UsbCDC6424LeftFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                    }
                                    break;
                                case 'O':
                                    // The copy keeps the buffered entry unchanged when the caller
                                    // later reuses its array, as CallUsbWriteFunction does with
                                    // its shared meter buffers.
                                    byte[] TxData = new byte[data.Length];
                                    ulong id = 0x00;
                                    Array.Copy(data, TxData, data.Length);
                                    // The id packs bytes 0 to 6 into the top 56 bits and leaves
                                    // the low byte zero. For example, a message starting 4F 01 02
                                    // 03 04 05 06 gets id 0x4F01020304050600. Messages with the
                                    // same first seven bytes share an id, so only the latest one
                                    // is kept.
                                    id = (ulong) TxData[0] << 0x38;
                                    id |= (ulong) TxData[1] << 0x30;
                                    id |= (ulong) TxData[2] << 0x28;
                                    id |= (ulong) TxData[3] << 0x20;
                                    id |= (ulong) TxData[4] << 0x18;
                                    id |= (ulong) TxData[5] << 0x10;
                                    id |= (ulong) TxData[6] << 0x08;

                                    // The update delegate ignores the old value, so a newer
                                    // message with the same id replaces one that has not been sent
                                    // yet.
                                    LeftFaderOledBuffer.AddOrUpdate(id, TxData, (key, oldValue) => TxData);
                                    // Starts the one-shot timer, so LeftFadersendData runs about
                                    // 10 ms later and sends everything buffered by then.
                                    LeftFaderBuffertimer.Start();
                                    break;
                                default:
                                    UsbCDC6424LeftFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                    break;
                            }
                        }
                        break;
                    }
                case CallUSBDevices.RightFader:
                    {
                        // The right fader branch repeats the left one: 'M' is dropped while
                        // RightFaderOledBuffer holds data, 'O' is buffered by its seven-byte id,
                        // and anything else is written at once.
                        if (UsbCDC6424RightFaderClientThread?.SurfaceUsbTD != null)
                        {
                            switch ((char) data[0])
                            {
                                case 'M':
                                    if (RightFaderOledBuffer.Count == 0)
                                    {
                                        UsbCDC6424RightFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                    }
                                    break;
                                case 'O':
                                    byte[] TxData = new byte[data.Length];
                                    ulong id = 0x00;
                                    Array.Copy(data, TxData, data.Length);
                                    id = (ulong) TxData[0] << 0x38;
                                    id |= (ulong) TxData[1] << 0x30;
                                    id |= (ulong) TxData[2] << 0x28;
                                    id |= (ulong) TxData[3] << 0x20;
                                    id |= (ulong) TxData[4] << 0x18;
                                    id |= (ulong) TxData[5] << 0x10;
                                    id |= (ulong) TxData[6] << 0x08;

                                    RightFaderOledBuffer.AddOrUpdate(id, TxData, (key, oldValue) => TxData);
                                    RightFaderBuffertimer.Start();
                                    break;
                                default:
                                    UsbCDC6424RightFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                    break;
                            }
                        }

                        break;
                    }
                case CallUSBDevices.LayerSection:
                    // The layer section has no OLED buffer, so every message, 'O' included, is
                    // written straight to the device.
                    if (UsbCDC6424LayerClientThread?.SurfaceUsbTD != null)
                    {
                        UsbCDC6424LayerClientThread.SurfaceUsbTD.WriteUsbData(data);
                    }
                    break;
                case CallUSBDevices.MasterFaderSection:
                    // The master fader section uses the same 'M', 'O' and default rules as the
                    // fader sections, with its own buffer and timer.
                    if (UsbMasterFaderClientThread?.SurfaceUsbTD != null)
                    {
                        switch ((char) data[0])
                        {
                            case 'M':
                                if (MasterFaderOledBuffer.Count == 0)
                                {
                                    UsbMasterFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                }
                                break;
                            case 'O':
                                byte[] TxData = new byte[data.Length];
                                ulong id = 0x00;
                                Array.Copy(data, TxData, data.Length);
                                id = (ulong) TxData[0] << 0x38;
                                id |= (ulong) TxData[1] << 0x30;
                                id |= (ulong) TxData[2] << 0x28;
                                id |= (ulong) TxData[3] << 0x20;
                                id |= (ulong) TxData[4] << 0x18;
                                id |= (ulong) TxData[5] << 0x10;
                                id |= (ulong) TxData[6] << 0x08;
                                MasterFaderOledBuffer.AddOrUpdate(id, TxData, (key, oldValue) => TxData);
                                MasterFaderBuffertimer.Start();
                                break;
                            default:
                                UsbMasterFaderClientThread.SurfaceUsbTD.WriteUsbData(data);
                                break;
                        }
                    }
                    break;

                case CallUSBDevices.LeftUserButtons:
                    // User-button sections have no 'M' case, so 'M' messages fall to the default
                    // branch and are written at once even while OLED data is buffered.
                    if (UsbUserLayerLeftClientThread?.SurfaceUsbTD != null)
                    {
                        switch ((char) data[0])
                        {
                            case 'O':
                                ulong id = 0x00;
                                byte[] TxData = new byte[data.Length];
                                Array.Copy(data, TxData, data.Length);
                                id = (ulong) TxData[0] << 0x38;
                                id |= (ulong) TxData[1] << 0x30;
                                id |= (ulong) TxData[2] << 0x28;
                                id |= (ulong) TxData[3] << 0x20;
                                id |= (ulong) TxData[4] << 0x18;
                                id |= (ulong) TxData[5] << 0x10;
                                id |= (ulong) TxData[6] << 0x08;

                                // With the same seven-byte id, a newer OLED message replaces the
                                // buffered one before the left user timer sends it.
                                UserLayerLeftOledBuffer.AddOrUpdate(id, TxData, (key, oldValue) => TxData);
                                UserLayerLeftBuffertimer.Start();
                                break;
                            default:
                                UsbUserLayerLeftClientThread.SurfaceUsbTD.WriteUsbData(data);
                                break;
                        }
                    }
                    break;
                case CallUSBDevices.RightUserButtons:
                    // Mirrors the left user-button branch, using the right buffer, the right timer
                    // and the right client.
                    if (UsbUserLayerRightClientThread?.SurfaceUsbTD != null)
                    {
                        switch ((char) data[0])
                        {
                            case 'O':
                                ulong id = 0x00;
                                byte[] TxData = new byte[data.Length];
                                Array.Copy(data, TxData, data.Length);
                                id = (ulong) TxData[0] << 0x38;
                                id |= (ulong) TxData[1] << 0x30;
                                id |= (ulong) TxData[2] << 0x28;
                                id |= (ulong) TxData[3] << 0x20;
                                id |= (ulong) TxData[4] << 0x18;
                                id |= (ulong) TxData[5] << 0x10;
                                id |= (ulong) TxData[6] << 0x08;

                                UserLayerRightOledBuffer.AddOrUpdate(id, TxData, (key, oldValue) => TxData);
                                UserLayerRightBuffertimer.Start();
                                break;
                            default:
                                UsbUserLayerRightClientThread.SurfaceUsbTD.WriteUsbData(data);
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for all USB writes from the surface. Device 5 is a combined meter message
        /// that is split into two messages sent to devices 0 and 1. Every other device number is
        /// passed through unchanged.
        /// </summary>
        public override void CallUsbWriteFunction(int device, byte[] data)
        {
            if (device == 5)
            {
                // Copies NumberOfMultiChannelSlots bytes from data offset 2 into the first temp
                // buffer and from offset 18 into the second, both at offset 2. Bytes 0 and 1 of
                // each temp buffer are not touched here. For example, with 16 slots, data[2..17]
                // and data[18..33] are copied. data must hold at least 18 plus the slot count
                // bytes, or BlockCopy throws.
                System.Buffer.BlockCopy(data, 2, MeterUsbFirstTempBuffer, 0x02, BaseObject.NumberOfMultiChannelSlots);
                System.Buffer.BlockCopy(data, 18, MeterUsbSecondTempBuffer, 0x02, BaseObject.NumberOfMultiChannelSlots);
                // Both temp buffers are shared fields reused on every call.
                // ProcessUsbWriteFunction copies only 'O' messages, so other messages are written
                // from these arrays directly.
                ProcessUsbWriteFunction(0, MeterUsbFirstTempBuffer);
                ProcessUsbWriteFunction(1, MeterUsbSecondTempBuffer);
            }
            else
            {
                ProcessUsbWriteFunction(device, data);
            }
        }
        #endregion


        #region Queue Hardware Event Switch
        /// <summary>
        /// Packs the hardware event id and its data byte into a two-element ushort array and
        /// enqueues it on the chosen section client's MessageQue. Surface 0 selects the left fader,
        /// 1 the right fader and 4 the master fader; any other number falls back to the left fader.
        /// There is no null check, so the chosen client must have been started, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public void QueHardwareEventSwitch(BaseObject.HardwareEventIds HwID, byte data, int SurfaceNumber)
        {
            ushort[] tempbu = {(ushort) HwID, data};

            switch (SurfaceNumber)
            {
                case 0:
                    UsbCDC6424LeftFaderClientThread.SurfaceUsbTD.MessageQue.Enqueue(tempbu);
                    break;

                case 1:
                    UsbCDC6424RightFaderClientThread.SurfaceUsbTD.MessageQue.Enqueue(tempbu);
                    break;

                case 4:
                    UsbMasterFaderClientThread.SurfaceUsbTD.MessageQue.Enqueue(tempbu);
                    break;

                default:
                    UsbCDC6424LeftFaderClientThread.SurfaceUsbTD.MessageQue.Enqueue(tempbu);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Creates the extra hardware objects for the console type. Each one gets a handle from
        /// currentHandle, which is then incremented, and is registered in both ObjectHandleMap and
        /// ObjectNameMap so it can be found by either. layer5 creates left and right user-button
        /// objects. Other types create a master fader object only on the left-hand surface.
        /// </summary>
        private void AddExtraObjects()
        {
            //Can only work after all hardware objects are created

            PanEncoders = UpperEncoderCtrl; //Mapps the Encoder control stone to the 6424Encoders.
            MicGainEncoders = LowerEncoderCtrl;//Mapps the Encoder control stone to the 6424Encoders.
            //Must follow the setting of the consol type
            //Needs to follow creation of all 6424 espatially the input layer
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.layer5)//for Five layer setup
            {
                LeftUserDefsObject = new UserDefsButtonsObj(this, true)
                {
                    Handle = currentHandle++,
                    Name = BaseObject.LeftUserDefObjectName
                };
                ObjectHandleMap.Add(LeftUserDefsObject.Handle, LeftUserDefsObject);
                ObjectNameMap.Add(LeftUserDefsObject.Name, LeftUserDefsObject);
                // BaseAddress is set before Initdata is called, so initialisation sees the bank
                // position, 0 for the left bank here.
                LeftUserDefsObject.BaseAddress = 0x0;//Left banks ID or position in five layer dsp hardware
                LeftUserDefsObject.Initdata();

                RightUserDefsObject = new UserDefsButtonsObj(this, false)
                {
                    Handle = currentHandle++,
                    Name = BaseObject.RightUserDefObjectName
                };
                ObjectHandleMap.Add(RightUserDefsObject.Handle, RightUserDefsObject);
                ObjectNameMap.Add(RightUserDefsObject.Name, RightUserDefsObject);
                // The right bank uses BaseAddress 1 and is initialised only after its address is
                // set, in the same way as the left bank.
                RightUserDefsObject.BaseAddress = 0x01; //Right banks ID or position in five layer dsp hardware
                RightUserDefsObject.Initdata();
            }

            else
            {
                //Master Fader
                if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
                {
                    // Not created on a right-hand surface. Later calls such as
                    // StartExtraObjectAssignments and SendUsbInitData use ?. and skip it when it
                    // is null.
                    MasterFaderObject = new MasterFaderObj(this)
                    {
                        Handle = currentHandle++, //Give a unique reference of it
                        Name = BaseObject.MasterFaderObjectName
                    };
                    ObjectHandleMap.Add(MasterFaderObject.Handle, MasterFaderObject);
                    ObjectNameMap.Add(MasterFaderObject.Name, MasterFaderObject);
                }
            }
        }
        #region ExtraGUI_methods

        /// <summary>
        /// Creates three topmost HozOledDisplay16 windows parked at the off-screen top position and
        /// activates them. Each window belongs to the thread that creates it. DisplayTestOleds
        /// reaches them later through their Dispatcher, so this must run before that method, or it
        /// will find them null.
        /// </summary>
        public void addExtraGUI_Opbjects()
        {
            InputLayerOledDisplay = new HozOledDisplay16
            {
                Left = MainScreen.MultiInfoBarPositionTop,
                Topmost = true,
                Top = MainScreen.OffScreenPositionTop
            };
            InputLayerOledDisplay.Activate();


            MasterfaderOledDisplay = new HozOledDisplay16
            {
                Left = MainScreen.MultiInfoBarPositionTop,
                Topmost = true,
                Top = MainScreen.OffScreenPositionTop
            };
            MasterfaderOledDisplay.Activate();

            UserOledDisplay = new HozOledDisplay16
            {
                Left = MainScreen.MultiInfoBarPositionTop,
                Topmost = true,
                Top = MainScreen.OffScreenPositionTop
            };
            UserOledDisplay.Activate();
        }

        #endregion

        /// <summary>
        /// Starts the extra objects created by AddExtraObjects. On non-layer5 left-hand surfaces it
        /// also builds one master fader assignment set for each index from 0 to
        /// NumberofCentralFaders minus 1. The null-conditional calls skip objects that were never
        /// created.
        /// </summary>
        private void StartExtraObjectAssignments()
        {
            MasterFaderObject?.AudioRackRunnin();

            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.layer5)
            {
                LeftUserDefsObject?.AudioRackRunnin();
                RightUserDefsObject?.AudioRackRunnin();
            }
            else
            {
                if (MainWindow.LargeScreenSurface.IsThistheLefthandSurface)
                {
                    for (int i = 0; i < BaseObject.NumberofCentralFaders; i++)
                    {
                        MasterFaderObject?.CreateMasterFaderAssigmentSet(i); //Must be down after maingui is set up
                    }
                }
            }
        }

        #region Setup Oleds

        public void SetupOleds()
        {
            return;
        }

        /// <summary>
        /// Brings the three OLED windows on screen, aligned to the left edge of the multichannel
        /// window. The input layer window goes at OledBarPositionTop, and the master fader and user
        /// windows go 230 above it. For example, a top of 900 puts the master and user windows at
        /// 670. Both branches of each ShowUserGroups test set the same value, so the positions do
        /// not depend on the flag.
        /// </summary>
        public void DisplayTestOleds(bool ShowUserGroups)
        {
            // Dispatcher.Invoke is synchronous, so the caller waits while each window is updated
            // on its own UI thread, one window after another.
            InputLayerOledDisplay.Dispatcher.Invoke(new Action(() =>
            {
                if (ShowUserGroups)
                {
                    InputLayerOledDisplay.Top = MainScreen.OledBarPositionTop;
                }
                else
                {
                    InputLayerOledDisplay.Top = MainScreen.OledBarPositionTop;
                }

                // The cast to int truncates any fractional part of MyMultiChannelWindow.Left.
                InputLayerOledDisplay.Left = (int) MyMultiChannelWindow.Left;
                InputLayerOledDisplay.Topmost = true;
                InputLayerOledDisplay.Visibility = Visibility.Visible;
            }));

            MasterfaderOledDisplay.Dispatcher.Invoke(new Action(() =>
            {
                if (ShowUserGroups)
                {
                    MasterfaderOledDisplay.Top = MainScreen.OledBarPositionTop - 230;
                }
                else
                {
                    MasterfaderOledDisplay.Top = MainScreen.OledBarPositionTop - 230;
                }

                MasterfaderOledDisplay.Left = (int) MyMultiChannelWindow.Left;
                MasterfaderOledDisplay.Topmost = true;
                MasterfaderOledDisplay.Visibility = Visibility.Visible;
            }));

            UserOledDisplay.Dispatcher.Invoke(new Action(() =>
            {
                if (ShowUserGroups)
                {
                    UserOledDisplay.Top = MainScreen.OledBarPositionTop - 230;
                }
                else
                {
                    UserOledDisplay.Top = MainScreen.OledBarPositionTop - 230;
                }

                UserOledDisplay.Left = (int) MyMultiChannelWindow.Left;
                UserOledDisplay.Topmost = true;
                UserOledDisplay.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Shows the bus info pop-out on the window's UI thread, aligned with the multichannel
        /// window. With user groups it uses a fixed top. Without them it moves up by
        /// RowOffsetProperty, for example 800 minus 40 gives 760. The flag is also stored on the
        /// window through showUserGroup.
        /// </summary>
        public void DisplayMultiBusPopOutgroup(bool ShowUserGroups)
        {
            BusBarMultiInfo.Dispatcher.Invoke(new Action(() =>
            {
                if (ShowUserGroups)
                {
                    BusBarMultiInfo.Top = MainScreen.MultiInfoBarWithUserGroupsPositionTop;
                }
                else
                {
                    BusBarMultiInfo.Top = MainScreen.MultiInfoBarPositionTop - BusBarMultiInfo.RowOffsetProperty;
                }

                BusBarMultiInfo.showUserGroup = ShowUserGroups;
                BusBarMultiInfo.Left = (int) MyMultiChannelWindow.Left;
                BusBarMultiInfo.Topmost = true;
                BusBarMultiInfo.Visibility = Visibility.Visible;
            }));
        }

        /// <summary>
        /// Calls KillGEQ on the bus info window and then moves it to the off-screen top. Its
        /// Visibility is not changed, so it stays Visible, just out of view, and
        /// DisplayMultiBusPopOutgroup can bring it back by setting Top again.
        /// </summary>
        public void HideMultiBusPopoutgroup()
        {
            BusBarMultiInfo.Dispatcher.Invoke(new Action(() =>
            {
                BusBarMultiInfo.KillGEQ();
                BusBarMultiInfo.Top = MainScreen.OffScreenPositionTop;
            }));
        }

        #endregion
    }
}
