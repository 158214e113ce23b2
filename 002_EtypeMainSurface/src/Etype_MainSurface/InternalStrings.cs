namespace Etype_MainSurface
{
    /// <summary>
    /// The surface role names given with /Name (as Galritra.Globals names them, lower case) and
    /// the configuration file each main role runs with; the slave roles share their side's file.
    /// </summary>
    internal static class InternalStrings
    {
        internal const string Leftmastersurface = "leftmastersurface";
        internal const string Leftslavesurface = "leftslavesurface";
        internal const string Rightmastersurface = "rightmastersurface";
        internal const string Rightslavesurface = "rightslavesurface";

        internal const string LeftMainConfig = "LeftMain.config";
        internal const string RightMainConfig = "RightMain.config";
    }
}
