using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using SurfaceSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The engine's updates of the surface's own state variables: the start-up thread's system
    /// assignments subscribe them (rack SV 378 to surface SV 28, the first audio rack's type), and
    /// the engine's data message, handed on by the pipe's receive thread to the object of its
    /// destination handle (SurfaceComms), is decoded into the SV and runs its SvFunctionMap handler.
    /// Float SVs come as float data messages (delay group A's time, its controller's SV 3 to
    /// surface SV 513, which the input gain views read back by group number).
    /// </summary>
    public class EngineRoutingTests
    {
        [Fact]
        public void An_engine_update_of_a_surface_sv_is_decoded_and_runs_its_handler()
        {
            var surface = new LayerFaderSurface();
            var sys = new AssignmentSet("System Assignments", surface);
            sys.AddAssignment(surface.Name, Globals.STR_AudioRackName, 378, 28, 28, Message.eConnectionControlCodes.PutGetAndSubscribe, Message.eEventMode.Update);
            sys.AddAssignment(surface.Name, BaseObject.DelaygroupControllerNames[1], 3, 513, 513, Message.eConnectionControlCodes.PutGetAndSubscribe, Message.eEventMode.Update);
            sys.ActivateSet();
            var rack = Assert.IsType<AudioSubscriptionMsg>(surface.ToEngine[0]);
            var delay = Assert.IsType<AudioSubscriptionMsg>(surface.ToEngine[1]);
            Assert.Equal((ushort)SurfaceSv.Rack1Present, rack.SurfaceSubscriberSvID);

            FromEngine(surface, rack, new DataMsg { DataBlock = new[] { (byte)BaseObject.eMegCommsRackTypes.RACK_CDC_MADI } });
            FromEngine(surface, delay, new DataMsg(Message.eMsgType.DataFloatMsg) { DataFloat = 120f });

            Assert.Equal((byte)BaseObject.eMegCommsRackTypes.RACK_CDC_MADI, surface.Rack1PresentSv.Data);
            Assert.Equal(BaseObject.eMegCommsRackTypes.RACK_CDC_MADI, surface.Rack1Present);
            Assert.Equal(120, surface.getDelayGroupTime(0));
        }

        private static void FromEngine(LayerFaderSurface surface, AudioSubscriptionMsg subscribed, DataMsg update)
        {
            update.DestHandle = subscribed.SurfaceSubscriberHandle;
            update.DestServerID = surface.DeviceServerID;
            update.SvParamID = subscribed.SurfaceSubscriberSvID;
            surface.ObjectHandleMap[update.DestHandle].EntryPointMessage(update);
        }
    }
}
