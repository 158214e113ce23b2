using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Xunit;

namespace RemoteMeters.Tests
{
    public class RemoteMetersServerIdTests
    {
        /// <summary>
        /// The window gives the device the remote meters' server id; the engine reads the source
        /// server of each message off the pipe, where the meters are the test surface.
        /// </summary>
        [Fact]
        public void WhatTheMetersSendReachesTheEngineFromTheTestControlServer()
        {
            TestMetersDm dm = new TestMetersDm();
            dm.EntryPointMessage(new AudioObjectAckMsg
            {
                ObjectName = Globals.STR_AudioRackName, ObjectHandle = 7, DestHandle = dm.Handle, DestServerID = dm.DeviceServerID
            });
            // What the window's Next button does.
            StateVars sv;
            dm.SvMap.TryGetValue(StateVariableIDs.TestSurfaceDeviceIDs.GoNext, out sv);
            ((StateVarsSwitch)sv).Data = 1;
            sv.NotifySubscriber();

            // Serialized as SurfaceClient sends it, read as the far end reads it.
            BinaryFormatter pipe = new BinaryFormatter();
            Assert.Contains(dm.ToEngine, m => m is DataMsg);
            Assert.All(dm.ToEngine.Select(m =>
            {
                MemoryStream wire = new MemoryStream();
                pipe.Serialize(wire, m);
                wire.Position = 0;
                return (Message)pipe.Deserialize(wire);
            }), m => Assert.Equal(Message.eServerIDs.TestControlServerID, m.SourceServerID));
        }
    }
}
