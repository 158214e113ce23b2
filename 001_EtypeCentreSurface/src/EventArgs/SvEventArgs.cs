/*
 * Carries one centre-surface state-variable identifier, set by the constructor and replaceable
 * afterwards through SvId.
 */
using System;

namespace Etype_CentreSurface.EventArgs
{
    public class SvEventArgs
    {
        public SvEventArgs(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs svId) => this.SvId = svId;

        public Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs SvId { get; set; }
    }
}
