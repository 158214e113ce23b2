using System;
using System.Collections.Generic;
using Galritra;
using Galritra.Objects;
using Xunit;

// The device managers share static state (BusNamesArr, the console sizes): one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// One main surface device manager per test class, created as MainWindow.OnMainLoaded does
    /// (new MainSurfaceDm(null)). Surface objects are added to it as CreateSurfaceObjects adds
    /// them: a handle from currentHandle, the name in ObjectNameMap and the hardware events they
    /// take in HardwareEventMap.
    /// </summary>
    public sealed class SurfaceFixture
    {
        public MainSurfaceDm Dm { get; }

        public SurfaceFixture()
        {
            Dm = new MainSurfaceDm(null);
        }

        public T Add<T>(T obj, string name, params BaseObject.HardwareEventIds[] events) where T : BaseObject
        {
            obj.Handle = Dm.currentHandle++;
            obj.Name = name;
            Dm.ObjectHandleMap[obj.Handle] = obj;
            Dm.ObjectNameMap[name] = obj;
            foreach (BaseObject.HardwareEventIds id in events)
            {
                Dm.HardwareEventMap[id] = name;
            }
            return obj;
        }

        /// <summary>
        /// A board's receive thread as SurfaceUsbClient.RunUsbComms sets it up, minus the device.
        /// </summary>
        public UsbComms Board(string boardName)
        {
            var comms = new UsbComms(boardName, Guid.Empty);
            comms.setSurfaceDM(Dm);
            return comms;
        }

        /// <summary>
        /// A 64-byte read from a board, as UsbComms.GoRecieveThread passes it on: the messages
        /// one after another, zero filled.
        /// </summary>
        public static byte[] Packet(params byte[] messages)
        {
            var packet = new byte[64];
            Array.Copy(messages, packet, messages.Length);
            return packet;
        }
    }

    /// <summary>
    /// A surface object that keeps the hardware events that reach it, for the hardware ids no
    /// simple surface object of the program takes.
    /// </summary>
    public sealed class EventProbe : SurfaceObject
    {
        public readonly List<KeyValuePair<BaseObject.HardwareEventIds, byte[]>> Events = new List<KeyValuePair<BaseObject.HardwareEventIds, byte[]>>();

        public EventProbe(DeviceManager dm) : base(dm)
        {
        }

        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            Events.Add(new KeyValuePair<HardwareEventIds, byte[]>(HardwareEvent, (byte[])DataBlock.Clone()));
        }
    }
}
