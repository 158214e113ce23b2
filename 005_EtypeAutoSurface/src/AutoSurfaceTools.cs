namespace Etype_AutoSurface
{
    /// <summary>
    /// Values of the AutoSurfaceToolsMode switch: which tool the automation surface shows.
    /// </summary>
    public static class AutoSurfaceTools
    {
        public enum AutoSurfaceToolsMode : byte
        {
            None
        }
    }
}
