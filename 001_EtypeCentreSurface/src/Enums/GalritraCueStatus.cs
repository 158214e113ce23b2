namespace Etype_CentreSurface
{
    /// <summary>
    /// The replay scope AutoSnapshots passes to CentreSurfaceDm.RecallCue when it reloads a
    /// snapshot (the values 006's AutoSnapshots passes at the same calls).
    /// </summary>
    public enum GalritraCueStatus : uint
    {
        GalritraCueStatusSnapshotMode = 1,
        GalritraCueStatusPreviewMode = 2,
    }
}
