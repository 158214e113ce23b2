using System;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface.EventArgs
{
    /// <summary>
    /// a custome event args that contains state variable id
    /// </summary>
    public class SvEventArgs
    {
        /// <summary>
        /// Carries the centre surface device state variable id that the event concerns.
        /// </summary>
        public SvEventArgs(StateVariableIDs.CentreSurfaceDeviceIDs svId)
        {
            SvId = svId;

        }

        public StateVariableIDs.CentreSurfaceDeviceIDs SvId { get; set; }
    }
}
