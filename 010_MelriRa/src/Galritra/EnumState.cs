namespace Galritra.EnumState
{
    /// <summary>
    /// Values of the DevEcoSwAuto switch: what the automation display shows.
    /// </summary>
    public enum OpenDisplaySwitch : byte
    {
        OPEN_CLOSED,
        AUTOMATION,
        AUTOMATION_STARTUP
    }
}
