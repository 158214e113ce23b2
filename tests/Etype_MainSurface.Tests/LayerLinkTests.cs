using System.Linq;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using InputCtlSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelCtlSvIds;
using InputSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.InputChannelSvIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// A layer's links of the strips to the engine's inputs: the layer controller's whole-strip
    /// link (three SVs 0 and a connection code) and the lower encoders' pan lookup on a layer
    /// change. The strips are made as CreateSurfaceObjects makes them (InputChannelCtrlObj under
    /// InputChannelCltrNames), without their on-screen controls.
    /// </summary>
    public class LayerLinkTests
    {
        private const ushort Input1 = 71;

        static LayerLinkTests()
        {
            // read from the console's licence at the program's start (BaseObject.GetConsoleSize)
            BaseObject.MaxInputChannels = 128;
        }

        private static InputChannelCtrlObj AddStrip(LayerFaderSurface surface, int i)
        {
            var strip = new InputChannelCtrlObj(surface, i, false, 0) { Handle = surface.currentHandle++, Name = BaseObject.InputChannelCltrNames[i] };
            surface.IpCtlObjArray[i] = strip;
            surface.ObjectHandleMap.Add(strip.Handle, strip);
            surface.ObjectNameMap.Add(strip.Name, strip);
            return strip;
        }

        /// <summary>
        /// The top-and-bottom layer links each shown strip to its input as a whole: the entry its
        /// createAssignmentAndRunInputTopBottomSet adds (SVs 0, 0, 0 and CC_InputChannelTopBottom;
        /// the controller itself needs the OLED window and cannot be built under Mono). The engine
        /// gets a SingleObjectConnectMsg with that code, and the strip, told of the link, sends its
        /// gain changes to the input's gain SV (52).
        /// </summary>
        [Fact]
        public void The_top_and_bottom_layer_links_the_strip_to_its_input_under_its_code()
        {
            var surface = new LayerFaderSurface();
            // the start-up thread makes the surface its own device manager before any layer runs
            surface.MyDeviceManager = surface;
            InputChannelCtrlObj strip = AddStrip(surface, 0);
            surface.EngineNames(BaseObject.SystemInputChannelNames[0], Input1);
            var layer = new AssignmentSet("Top-Bottom IP Gain Layer Assignments", surface);
            layer.AddAssignment(BaseObject.InputChannelCltrNames[0], BaseObject.SystemInputChannelNames[0], 0, 0, 0,
                Message.eConnectionControlCodes.CC_InputChannelTopBottom, Message.eEventMode.Swop);

            layer.ActivateSet();

            var link = Assert.IsType<SingleObjectConnectMsg>(Assert.Single(surface.ToEngine, m => m.DestHandle == Input1));
            Assert.Equal(Message.eConnectionControlCodes.CC_InputChannelTopBottom, link.SurfaceControlCode);
            Assert.Equal(strip.Handle, link.SurfaceSubscriberHandle);

            surface.ToEngine.Clear();
            var gainChanged = (StateVarsGain)strip.SvMap[InputCtlSv.MicGainChanged];
            gainChanged.Data = 12f;
            gainChanged.NotifySubscriber();
            Message gain = Assert.Single(surface.ToEngine);
            Assert.Equal(Input1, gain.DestHandle);
            Assert.Equal((ushort)52, gain.SvParamID);
        }

        /// <summary>
        /// A layer change puts the lower encoders on pan (setEncoderModes, as FindEncoderMode does
        /// by default): each shown strip's pan type comes from the routing the engine reports for
        /// it, here 8 on a mono strip, which links the first encoder to the input's Mix_Pan (607) and
        /// its press to Zero_Pan (613).
        /// </summary>
        [Fact]
        public void A_layer_change_links_the_pan_encoder_to_the_type_the_strips_routing_gives()
        {
            var surface = new LayerFaderSurface();
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                AddStrip(surface, i);
            }
            surface.EngineNames(BaseObject.SystemInputChannelNames[0], Input1);
            var encoders = new LowerEncoderCtrlObj(surface) { Handle = surface.currentHandle++, Name = "Bottom Encoder Controller" };
            surface.ObjectHandleMap.Add(encoders.Handle, encoders);
            surface.ObjectNameMap.Add(encoders.Name, encoders);
            surface.currentHandle = encoders.setupSubObjects(surface.currentHandle, "EncoderB");
            surface.IpCtlObjArray[0].EntryPointMessage(new DataMsg
            {
                DestHandle = surface.IpCtlObjArray[0].Handle, DestServerID = surface.DeviceServerID,
                SvParamID = (ushort)InputCtlSv.Mix_Routing_Status, DataBlock = new byte[] { 8 }
            });
            surface.ToEngine.Clear();

            encoders.setEncoderModes(SurfaceObject.EncoderControllerModes.Pan, null, 0, false);

            BaseObject encoder = surface.ObjectNameMap[BaseObject.LowerEncoderNames[0]];
            var links = surface.ToEngine.OfType<AudioSubscriptionMsg>().Where(m => m.SurfaceSubscriberHandle == encoder.Handle).ToList();
            Assert.All(links, m => Assert.Equal(Input1, m.DestHandle));
            Assert.Equal(new[] { (ushort)InputSv.Mix_Pan, (ushort)InputSv.Zero_Pan }, links.Select(m => m.AudioSubscriberSvID).ToArray());
        }
    }
}
