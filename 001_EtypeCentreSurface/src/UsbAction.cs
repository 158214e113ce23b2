namespace Etype_CentreSurface
{
    /// <summary>
    /// What happened to a USB stick: MainWindow raises Inserted and Removed from the volume
    /// change messages; CentreSurfaceDm ignores invalid.
    /// </summary>
    public enum UsbAction
    {
        invalid,
        Inserted,
        Removed,
    }
}
