using System;
using System.Collections.Generic;
using Galritra.Messages;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// Parent of every surface object. It holds the objects by handle and by name, maps hardware
    /// events to the name of the object that handles them, and delivers messages to its objects.
    /// </summary>
    public class DeviceManager : BaseObject
    {
        /// <summary>
        /// Set whenever an automation state variable is decoded, so the next snapshot is taken.
        /// </summary>
        public static bool takeSnapShot;

        /// <summary>
        /// The next free object handle; callers take it with CurrentHandle++.
        /// </summary>
        public ushort CurrentHandle;

        public Dictionary<ushort, BaseObject> ObjectHandleMap = new Dictionary<ushort, BaseObject>();
        public Dictionary<string, BaseObject> ObjectNameMap = new Dictionary<string, BaseObject>();
        public Dictionary<HardwareEventIds, string> HardwareEventMap = new Dictionary<HardwareEventIds, string>();

        public DeviceManager(DeviceManager dm) : base(dm)
        {
        }

        /// <summary>
        /// The server ID this device answers to; messages whose DestServerID matches it are
        /// delivered in process.
        /// </summary>
        public Message.eServerIDs DeviceServerID { get; set; }

        /// <summary>
        /// Hands the message to the object registered under its destination handle.
        /// </summary>
        public virtual int DmSendMessage(Message mess)
        {
            BaseObject destObject;
            if (ObjectHandleMap.TryGetValue(mess.DestHandle, out destObject))
            {
                destObject.EntryPointMessage(mess);
            }
            else
            {
                Logger.Write(String.Format("No object for handle {0}", mess.DestHandle), ClassSettings.Default.ProcessName);
            }
            return (0);
        }

        /// <summary>
        /// Routes a hardware event to the surface object registered under tagName.
        /// </summary>
        public virtual void HardwareEventFunction(string tagName, byte[] DataBlock, HardwareEventIds HardwareID)
        {
            BaseObject tmpBase = null;
            if ((tagName != null) && ObjectNameMap.TryGetValue(tagName, out tmpBase) && (tmpBase is SurfaceObject))
            {
                ((SurfaceObject)tmpBase).HardwareEvent(DataBlock, HardwareID);
            }
            else
            {
                Logger.Write(String.Format("Can't Find Hardware Object [{0}]", tagName), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Looks the hardware ID up in HardwareEventMap and routes the event to that object.
        /// </summary>
        public virtual void HardwareEventFunction(byte[] DataBlock, HardwareEventIds HardwareID)
        {
            string TagName;
            if (HardwareEventMap.TryGetValue(HardwareID, out TagName))
            {
                HardwareEventFunction(TagName, DataBlock, HardwareID);
            }
            else
            {
                Logger.Write(String.Format("Can't Find Hardware Object [{0}]", HardwareID), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Writes a command to a surface board; the devices with a USB link override it.
        /// </summary>
        public virtual void CallUsbWriteFunction(int device, byte[] data)
        {
        }

        /// <summary>
        /// An event notification (event and command byte) read from a surface board.
        /// </summary>
        public virtual void ReceiveUSBMessage(byte[] data)
        {
            Logger.Write(String.Format("USB event notify {0}", BitConverter.ToString(data)), ClassSettings.Default.ProcessName);
        }
    }
}
