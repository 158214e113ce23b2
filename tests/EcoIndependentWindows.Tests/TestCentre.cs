using System.Collections.Generic;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;

namespace EcoIndependentWindows.Tests
{
    /// <summary>
    /// A surface device that holds the setup objects as the centre surface does (by handle and
    /// name, messages for this device delivered in process). The audio engine at the far end of the
    /// pipe is a device and does not run here: what is sent to it lands in ToEngine.
    /// </summary>
    internal sealed class TestCentre : SurfaceDevice
    {
        public const ushort RackHandle = 40;
        public readonly List<Message> ToEngine = new List<Message>();

        public TestCentre() : base(null)
        {
            DeviceServerID = Message.eServerIDs.MasterConsoleCentreServeID;
            Name = "Centre";
            Handle = CurrentHandle++;
            Add(this);
            // the engine's reply naming its audio rack
            DmSendMessage(new AudioObjectAckMsg
            {
                ObjectName = Globals.STR_AudioRackName, ObjectHandle = RackHandle,
                DestHandle = Handle, DestServerID = DeviceServerID
            });
        }

        public T Add<T>(T obj) where T : BaseObject
        {
            ObjectHandleMap.Add(obj.Handle, obj);
            ObjectNameMap.Add(obj.Name, obj);
            return obj;
        }

        /// <summary>The data messages sent to the rack since the last call.</summary>
        public List<DataMsg> TakeRackData()
        {
            List<DataMsg> data = new List<DataMsg>();
            foreach (Message m in ToEngine)
            {
                DataMsg d = m as DataMsg;
                if (d != null && d.DestHandle == RackHandle)
                {
                    data.Add(d);
                }
            }
            ToEngine.Clear();
            return data;
        }

        public override int DmSendMessage(Message mess)
        {
            if (mess.DestServerID != DeviceServerID)
            {
                ToEngine.Add(mess);
                return 0;
            }
            return base.DmSendMessage(mess);
        }

        public override void AudioRackRunnin()
        {
        }
    }
}
