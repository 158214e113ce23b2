namespace Galritra.Objects
{
    /// <summary>
    /// The interface types that reach HardwareCallback(int Type, ...) (UserDefsButtonsObj). The
    /// switch type is the driver type the switches report (DriverObj.HardwareInterfaceTypeEnum.
    /// SwitchDriver); no driver reports a keyboard, so KEYBOARD takes the next free value.
    /// </summary>
    public static class SurfaceHardware
    {
        public enum eInterfaceTypes
        {
            SWITCH = (int)DriverObj.HardwareInterfaceTypeEnum.SwitchDriver,
            KEYBOARD,
        }
    }
}
