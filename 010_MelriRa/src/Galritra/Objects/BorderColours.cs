namespace Galritra.Objects
{
    /// <summary>
    /// Colour of the border drawn round a colour OLED.
    /// </summary>
    public enum BorderColours
    {
        Off,
        Yellow,
        Red,
        Green,
        Cyan,
    }
}
