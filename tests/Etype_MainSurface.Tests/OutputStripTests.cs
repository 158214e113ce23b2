using System.Collections.Generic;
using System.Reflection;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen;
using Xunit;
using OutputIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelCtlSvIds;
using ReverbIds = Galritra.Objects.SingleFxReverbSurfaceObj.SingleFXReverbSurfaceSvIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// Engine data for the output strips and the reverb unit, and the custom layer's output strips.
    /// </summary>
    public class OutputStripTests
    {
        private readonly SurfaceFixture surface = new SurfaceFixture();

        private void FromEngine(BaseObject obj, DataMsg update, ushort svId)
        {
            update.DestHandle = obj.Handle;
            update.DestServerID = surface.Dm.DeviceServerID;
            update.SvParamID = svId;
            surface.Dm.DmSendMessage(update);
        }

        /// <summary>
        /// The reverb unit takes the engine's values as the delay and modulation units do: a
        /// DataMsg (here its name) and a DataFloatMsg (its reverb time).
        /// </summary>
        [Fact]
        public void The_reverb_unit_keeps_the_engines_name_and_time()
        {
            var reverb = surface.Add(new SingleFxReverbSurfaceObj(surface.Dm), "FX Reverb 1");

            FromEngine(reverb, new DataMsg { DataString = "Hall" }, (ushort)ReverbIds.ReverbName);
            FromEngine(reverb, new DataMsg(Message.eMsgType.DataFloatMsg) { DataFloat = 2.5f }, (ushort)ReverbIds.ReverbTime);

            Assert.Equal("Hall", ((StateVarsString)reverb.SvMap[ReverbIds.ReverbName]).Data);
            Assert.Equal(2.5f, ((StateVarsTime)reverb.SvMap[ReverbIds.ReverbTime]).Data);
        }

        /// <summary>
        /// An output strip keeps what the engine sends under the ids CreateSurfaceObjects maps its
        /// screen controls to (24: the FGQ control's HPF frequency) and the feed the pan encoder
        /// reads (FindOutputPanType).
        /// </summary>
        [Fact]
        public void The_output_strip_keeps_the_engines_eq_and_feed_values()
        {
            var strip = surface.Add(new OutputChannelCtrlObj(surface.Dm, 3), "Output Ctrl 3");

            FromEngine(strip, new DataMsg(Message.eMsgType.DataFloatMsg) { DataFloat = 120f }, 24);
            FromEngine(strip, new DataMsg { DataBlock = new byte[] { 1 } }, (ushort)OutputIds.Feed);

            Assert.Equal(120f, ((StateVarsFreq)strip.getSV(24)).Data);
            Assert.Equal((byte)1, ((StateVarsSwitch)strip.getSV((ushort)OutputIds.Feed)).Data);
            Assert.Same(strip.getSV(24), strip.getSV((ushort)OutputIds.DYNAMICGQControl));
        }

        /// <summary>
        /// The output dynamics' vintage encoder steps from the engine's vintage status: one step
        /// up from 2 sets 3.
        /// </summary>
        [Fact]
        public void The_output_dynamics_vintage_encoder_steps_up_from_the_engines_status()
        {
            var dynamics = surface.Add(new DynamicsObjOutput(surface.Dm), "DynamicsOutput");

            FromEngine(dynamics, new DataMsg { DataBlock = new byte[] { 2 } }, (ushort)DynamicsObjOutput.DynamicsSvIds.Dynamics_Compressor_VintageStatusSV);
            dynamics.HardwareEvent(new byte[] { 1, 0 }, BaseObject.HardwareEventIds.Dynamics_Compressor_Vintage_LCD);

            Assert.Equal((byte)3, ((StateVarsSwitch)dynamics.SvMap[DynamicsObjOutput.DynamicsSvIds.Dynamics_Compressor_VintageChangedSV]).Data);
        }

        /// <summary>
        /// The output pan encoder moves by the count its move brings, down as well as up: two steps
        /// down (0xFFFE) from 5 give 3, and a move of 0 leaves it there.
        /// </summary>
        [Fact]
        public void The_output_pan_encoder_moves_by_the_whole_count_down_and_not_on_zero()
        {
            var encoder = new OutputPanObj.encoderData(new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 0, 10, 5);

            encoder.moved(new byte[] { 0xFE, 0xFF });
            Assert.Equal(3, encoder.CurrentPosition);

            encoder.moved(new byte[] { 0, 0 });
            Assert.Equal(3, encoder.CurrentPosition);
        }

        /// <summary>
        /// The bus input trim encoder steps the same way: two steps down from 5 give 3, and 0 stays.
        /// </summary>
        [Fact]
        public void The_bus_input_trim_encoder_moves_by_the_whole_count_down_and_not_on_zero()
        {
            var encoder = new BusInputTrimObj.encoderData(new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, 0, 10, 5);

            encoder.moved(new byte[] { 0xFE, 0xFF });
            Assert.Equal(3, encoder.CurrentPosition);

            encoder.moved(new byte[] { 0, 0 });
            Assert.Equal(3, encoder.CurrentPosition);
        }

        /// <summary>
        /// A custom layer's LCR item (a master channel) binds the slot's output object to that
        /// channel, as its output items do; the strip's screen controls come next, from the
        /// multi-channel window, which Mono cannot open.
        /// </summary>
        [Fact]
        public void A_custom_layers_master_item_binds_an_output_strip()
        {
            typeof(MainSurfaceDm).GetMethod("CreateCustomObjects", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(surface.Dm, null);
            var layer = new List<LayerLibItem.Libitem>
            {
                new LayerLibItem.Libitem { Type = LayerLibItem.Libitem.Types.MasterChannel, Name = "LCR", Number = 2 }
            };

            try
            {
                surface.Dm.AttachControltoCustomLayer(layer);
            }
            catch (System.NullReferenceException)
            {
                // The multi-channel window (no window under Mono).
            }

            OutputChannelCtrlObj bound = Assert.Single(surface.Dm.CustomOutputCtrls);
            Assert.Equal(2, bound.OpObjIndex);
        }
    }
}
