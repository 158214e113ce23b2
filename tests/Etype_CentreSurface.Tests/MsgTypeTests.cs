using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class MsgTypeTests
    {
        /// <summary>
        /// Assigning one of the device's own SVs to an audio SV subscribes the audio SV to it: the
        /// surface subscription the device sends itself reaches its SV.
        /// </summary>
        [Fact]
        public void Assigning_a_device_sv_to_audio_subscribes_the_audio_sv()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            StateVars follow = dm.SvMap[CentreSurfaceDeviceIDs.UserOption_MonitorFollow];
            try
            {
                dm.AssignControlToAudio(dm.Name, "MsgTypeChannel", 77, (ushort)CentreSurfaceDeviceIDs.UserOption_MonitorFollow,
                    (ushort)CentreSurfaceDeviceIDs.UserOption_MonitorFollow, Message.eEventMode.Undefined_EventMode);

                Assert.Contains(follow.SubscriberList, s => s.SubscriberSvID == 77);
            }
            finally
            {
                foreach (Subscriber s in follow.SubscriberList.Where(s => s.SubscriberSvID == 77).ToList())
                    follow.UnSubscribe(s.SubscriberSvID, s.SubscriberHandle, s.SubscriberServerID);
            }
        }

        /// <summary>
        /// The engine's update of one of the device's SVs comes as a plain data message, as every
        /// switch SV sends it: the device takes the value and runs the SV's handler.
        /// </summary>
        [Fact]
        public void An_engine_data_message_sets_the_device_sv_and_runs_its_handler()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            NotificationBarEnd bar = new NotificationBarEnd();
            dm.notifactionBar = bar;
            StateVarsSwitch rack = (StateVarsSwitch)dm.SvMap[CentreSurfaceDeviceIDs.Rack2Present];
            byte type = (byte)(rack.Data == (byte)BaseObject.eMegCommsRackTypes.kMadi
                ? BaseObject.eMegCommsRackTypes.kDalrivik_32x16 : BaseObject.eMegCommsRackTypes.kMadi);

            byte before = rack.Data;
            try
            {
                dm.EntryPointMessage(new DataMsg { DestHandle = dm.Handle, SvParamID = (ushort)CentreSurfaceDeviceIDs.Rack2Present, DataBlock = new[] { type } });

                Assert.Equal(type, rack.Data);
                Assert.Equal(1, Assert.Single(bar.Connections).Item1);
            }
            finally
            {
                dm.EntryPointMessage(new DataMsg { DestHandle = dm.Handle, SvParamID = (ushort)CentreSurfaceDeviceIDs.Rack2Present, DataBlock = new[] { before } });
            }
        }
    }
}
