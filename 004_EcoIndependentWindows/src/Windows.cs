namespace EcoIndependentWindows
{
    /// <summary>
    /// Values of the top display selection (WndTopDisplay state variable). Each selection closes the
    /// setup windows that do not belong to it.
    /// </summary>
    public enum Windows : ushort
    {
        MIXER = 1,
        MEDIA = 2,
        DIRECTOR = 3,
        ENGINEER = 4,
        RECORDING = 5,
        BROADCAST = 6,
        VISION = 7,
        FOH = 8
    }
}
