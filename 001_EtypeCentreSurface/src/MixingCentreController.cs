namespace Etype_CentreSurface
{
    /// <summary>
    /// The views below the masters that the AssignedDynamicMasterAttributeView switch selects
    /// (CentreSurfaceDm's mute and delay setup windows set it back to bus master edit on close).
    /// </summary>
    public static class MixingCentreController
    {
        public enum BelowMasterSelect : byte
        {
            BusMasterEdit,
        }
    }
}
