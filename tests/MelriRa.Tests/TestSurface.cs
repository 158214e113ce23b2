using System.Collections.Generic;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;

// The test classes run one after another: Mono's test host, loading assemblies on several pool
// threads at once, now and then crashes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelriRa.Tests
{
    /// <summary>
    /// A surface device set up as the programs' device managers do it: objects registered by handle
    /// and name, messages for this device delivered in process. The audio engine at the far end of
    /// the pipe is a device and does not run here: what the device sends it is kept in ToEngine, and
    /// the commands for the surface boards (USB) in ToBoards.
    /// </summary>
    internal sealed class TestSurface : SurfaceDevice
    {
        public readonly List<Message> ToEngine = new List<Message>();
        public readonly List<byte[]> ToBoards = new List<byte[]>();
        public int RackStarts;

        public TestSurface() : base(null)
        {
            DeviceServerID = Message.eServerIDs.MasterConsoleCentreServeID;
            Name = "Surface";
            Handle = CurrentHandle++;
            Add(this);
        }

        public T Add<T>(T obj) where T : BaseObject
        {
            ObjectHandleMap.Add(obj.Handle, obj);
            ObjectNameMap.Add(obj.Name, obj);
            return obj;
        }

        public SwitchObj AddSwitch(string name)
        {
            return Add(SwitchObj.Factory(this, CurrentHandle++, name));
        }

        /// <summary>
        /// The engine's reply to the audio object request, naming one of its objects.
        /// </summary>
        public void EngineNames(string audioName, ushort audioHandle)
        {
            DmSendMessage(new AudioObjectAckMsg
            {
                ObjectName = audioName, ObjectHandle = audioHandle,
                DestHandle = Handle, DestServerID = DeviceServerID
            });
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

        public override void CallUsbWriteFunction(int device, byte[] data)
        {
            ToBoards.Add(data);
        }

        public override void AudioRackRunnin()
        {
            RackStarts++;
        }
    }
}
