namespace Galritra.Objects
{
    /// <summary>
    /// OLED text colours the layer controller writes; the 002 copy of the layer controller writes these
    /// numbers at the same calls.
    /// </summary>
    public enum eOledColourId : byte
    {
        blue = 3,
        dark = 11,
        green = 12
    }
}
