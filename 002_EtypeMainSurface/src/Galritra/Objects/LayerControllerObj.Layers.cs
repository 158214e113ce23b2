using Galritra.Objects.StateVariablesIds;

namespace Galritra.Objects
{
    public partial class LayerControllerObj
    {
        /// <summary>
        /// The layers that MainSurfaceDm.Selected_Bus_Routed_Function asks InputChangelayer for.
        /// InputChangelayer takes a LayerCtlSvIds value, so each layer is the menu option that
        /// selects it there.
        /// </summary>
        public class Layers
        {
            public enum LayerControllerLayerNo : ushort
            {
                /// <summary>The VCA layer (InputChangelayer case VCA).</summary>
                VCA_LAYER = StateVariableIDs.LayerCtlSvIds.VCA,
                /// <summary>A selected bus with its GEQ in focus: the faders follow that GEQ (case FOLLOWGEQ).</summary>
                BUS_COMP_LAYER = StateVariableIDs.LayerCtlSvIds.FOLLOWGEQ,
                /// <summary>The faders follow the selected bus's sends (case FADER_POPOUT, "Pfl Fader follow").</summary>
                BUS_SEND_LAYER = StateVariableIDs.LayerCtlSvIds.FADER_POPOUT,
                /// <summary>
                /// The same send layer in collapsed bus mode: FADER_POPOUT reads CollapsedBusMode
                /// itself, the caller only resets the strip index first.
                /// </summary>
                COLLAPSED_BUS_SEND_LAYER = StateVariableIDs.LayerCtlSvIds.FADER_POPOUT,
            }
        }

        /// <summary>
        /// True on a 48-bus column, where the GEQ follow puts every fader on map 0. Nothing in the
        /// tree sets it (no 48-bus column exists in either copy), so it stays false: the meter-mode
        /// map is used, as in the FOLLOWGEQ case.
        /// </summary>
        private bool ThisIs48BusColumn = false;
    }
}
