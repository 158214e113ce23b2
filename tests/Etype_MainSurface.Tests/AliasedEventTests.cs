using System.Reflection;
using System.Runtime.Serialization;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using HwId = Galritra.Objects.BaseObject.HardwareEventIds;
using MapperSv = Galritra.Objects.StateVariablesIds.StateVariableIDs.SocketMapperSvIDs;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The presses of the strip windows' controls reach their surface objects under the hardware
    /// event each control sends (the windows themselves need Windows): the object notifies the
    /// engine of the Changed SV the press stands for. The socket mapper window's default-map press
    /// calls the mapper's handler with the first socket mapper event.
    /// </summary>
    public class AliasedEventTests
    {
        private readonly LayerFaderSurface surface = new LayerFaderSurface();

        private T Add<T>(T obj, string name) where T : BaseObject
        {
            obj.Handle = surface.currentHandle++;
            obj.Name = name;
            surface.ObjectHandleMap.Add(obj.Handle, obj);
            return obj;
        }

        /// <summary>
        /// What the press sends to the engine, where the SV is subscribed under the id 77.
        /// </summary>
        private DataMsg Press(SurfaceObject obj, ushort changedSv, HwId sent)
        {
            obj.getSV(changedSv).SubscribeTo(77, 40, Message.eServerIDs.AudioServeID);
            obj.HardwareEvent(new byte[] { 1, 0 }, sent);
            return Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine, m => m.SvParamID == 77));
        }

        /// <summary>
        /// EQ_GenericFilter's shelf button on the high band (filter type 4) sends HardwareEQ_HF_Shelf.
        /// </summary>
        [Fact]
        public void An_eq_shelf_press_sends_the_shelf_sv()
        {
            var eq = Add(new SingleEqObj(surface, false), "EQ Ctrl 1");

            Press(eq, (ushort)SingleEqObj.SingleEqSvIds.HF_Shelf_Changed, HwId.HardwareEQ_HF_Shelf);
        }

        /// <summary>
        /// The EQ window's bypass button (its Click handler OnClickByPass) sends EQ_BypassLockFlag to
        /// the EQ object the window was opened with. The window is handed over with its constructor
        /// not run (it draws the EQ graph), holding that object as its constructor keeps it.
        /// </summary>
        [Fact]
        public void The_eq_windows_bypass_press_notifies_the_bypass_sv()
        {
            var eq = Add(new SingleEqObj(surface, false), "SingleEq");
            eq.getSV((ushort)SingleEqObj.SingleEqSvIds.EQ_Bypass_Changed).SubscribeTo(77, 40, Message.eServerIDs.AudioServeID);
            var window = (EQSectionWindow)FormatterServices.GetUninitializedObject(typeof(EQSectionWindow));
            window.SingleEq = eq;

            typeof(EQSectionWindow).GetMethod("OnClickByPass", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });

            Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine, m => m.SvParamID == 77));
        }

        /// <summary>
        /// DynamicsControlLarge's gate in/out button sends Dynamics_Gate_InOut.
        /// </summary>
        [Fact]
        public void A_dynamics_gate_in_out_press_notifies_its_changed_sv()
        {
            var dynamics = Add(new DynamicsObj(surface), "Dynamics Ctrl 1");

            Press(dynamics, (ushort)DynamicsObj.DynamicsSvIds.Dynamics_Gate_InOutChangedSV, HwId.Dynamics_Gate_InOut);
        }

        /// <summary>
        /// The bus GEQ's bypass button (GraphicEQ, whose surface object MultiBusInfoBar sets to
        /// FollowGEQobj) sends Hardware_GEQ_BYPASS.
        /// </summary>
        [Fact]
        public void A_geq_bypass_press_notifies_the_bypass_sv()
        {
            var geq = Add(new FollowGEQObj(surface), "Follow GEQ");

            Press(geq, (ushort)FollowGEQObj.GraphicEQSvIds.GEQ_BYPASS_ChangedSV, HwId.Hardware_GEQ_BYPASS);
        }

        /// <summary>
        /// The default map of rack 1 maps each of its virtual sockets to the output of its number.
        /// </summary>
        [Fact]
        public void The_socket_mappers_default_map_press_reaches_its_handler()
        {
            var mapper = Add(new SocketRemapperObj(surface), "Socket Remapper");

            mapper.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.DefaultRack1Map_Event, 0);

            Assert.Equal(new byte[] { 5 }, ((StateVarsBlock)mapper.getSV((ushort)MapperSv.AssignedOutputsRack1_5)).Data);
        }
    }
}
