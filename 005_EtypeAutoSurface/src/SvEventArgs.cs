using System;

namespace Etype_AutoSurface
{
    /// <summary>
    /// Carries an automation surface state variable ID to event handlers.
    /// </summary>
    public class SvEventArgs
    {
        public SvEventArgs(Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs svId) => this.SvId = svId;

        public Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs SvId { get; set; }
    }
}
