/*
 * Popout and follow settings exposed as properties that store and return values unchanged, without
 * validation.
 */
using System;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        public Boolean BUS_PopoutActive
        {
            get { return _BUS_PopoutActive; }
            set { _BUS_PopoutActive = value; }
        }

        /// <summary>
        /// Any int is accepted here, since no range is enforced.
        /// </summary>
        public int FollowGEQProperty
        {
            get { return _FollowGEQProperty; }
            set { _FollowGEQProperty = value; }
        }

        public int FollowBusVCAProperty
        {
            get { return _FollowBusVCAProperty; }
            set { _FollowBusVCAProperty = value; }
        }

        public Boolean MultiBus_PopoutActive { get; set; }

        /// <summary>
        /// Private, so only members of this class can read or set it.
        /// </summary>
        private Boolean IsShiftOn { get; set; }
    }
}
