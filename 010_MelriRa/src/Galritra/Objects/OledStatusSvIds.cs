namespace Galritra.Objects
{
    /// <summary>
    /// SV IDs of the OLED status line, as the 002 copy of the layer controller numbers them.
    /// </summary>
    public enum OledStatusSvIds : ushort
    {
        Message = 649
    }
}
