namespace EcoIndependentWindows
{
    /// <summary>
    /// Control modes of a bus in the bus setup window, as BusControl.ModeLeft holds them.
    /// </summary>
    public enum From
    {
        AUX = 0,
        GROUP = 1,
        MATRIX = 2
    }
}
