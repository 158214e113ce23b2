namespace Galritra.Objects
{
    /// <summary>
    /// Which half of a split switch a status refers to.
    /// </summary>
    public enum SwitchStatusbits : byte
    {
        Left = 0,
        Right = 1
    }
}
