namespace Galritra.Objects
{
    /// <summary>
    /// USB devices of the surface that CallUsbWriteFunction writes to, by device number.
    /// </summary>
    public enum HIDType : byte
    {
        EXMeters = 3
    }
}
