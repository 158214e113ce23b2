namespace Galritra.Objects
{
    using System.Windows;
    using Messages;
    using StateVariablesIds;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Galritra;
    using Etype_MainSurface;

    /// <summary>
    /// Class For A Layer Controller
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// delegate for handling a hardware commands
        /// </summary>
        /// <param name="DataBlock">The data</param>
        /// <param name="HardwareEvent">The event Id</param>
        public delegate void HardwareCommandHandler(byte[] DataBlock, HardwareEventIds HardwareEvent);

        /// <summary>
        /// method to call when we are called by the layer controller to start up
        /// </summary>
        public delegate void StartLayerHandler();

        /// <summary>
        /// delegate for updating the UI
        /// </summary>
        private delegate void UIUpdate();

        /// <summary>
        /// Update the Selected Channel
        /// </summary>
        private delegate void UpdateMainAssignWndToSelectedChannel();

        /// <summary>
        /// delegate for updating the debug window
        /// </summary>
        /// <param name="r">the debug window</param>
        /// <param name="SvID">SvID</param>
        private delegate void UpdateSwitchStatus(DebugWindow r, StateVariableIDs.LayerCtlSvIds SvID);

        /// <summary>
        /// Updates the displayed strip information
        /// </summary>
        private delegate void UpdateUiInputChangelayer(ushort Sv);
    }
}
