using System;

namespace Galritra.Objects
{
    /// <summary>
    /// Base of the hardware drivers a surface object hands its state to (faders, switches, OLEDs,
    /// AES ports). The drivers write their commands to the board through the device manager.
    /// </summary>
    public class DriverObj : BaseObject
    {
        /// <summary>
        /// Message IDs of the commands written to the surface boards.
        /// </summary>
        public enum eMsg : byte
        {
            CHECK_VERSION,
            FADER_ENABLE_TOUCH,
            FADER_POSITION,
            FADER_SET_OFFSET,
            FADER_UPDATE_CALIBRATION,
            FADER_ZERO_CALIBRATE,
            MOTORISED_FADER_BITMAP_IMAGE,
            MOTORISED_FADER_CLEAR,
            SWITCH_DRIVER_LED_SET,
        }

        /// <summary>
        /// Which kind of driver a HardwareCallback comes from.
        /// </summary>
        public enum HardwareInterfaceTypeEnum
        {
            APIConnections,
            SwitchDriver,
        }

        public DriverObj(DeviceManager dm) : base(dm)
        {
        }

        /// <summary>
        /// Sends a new value to the hardware.
        /// </summary>
        public virtual void UpdateStatus(UInt16 sV)
        {
        }

        /// <summary>
        /// Sends a state variable's value to the hardware.
        /// </summary>
        public virtual void UpdateStatus(StateVars sV)
        {
        }
    }
}
