namespace Etype_CentreSurface
{
    /// <summary>
    /// Columns of AutoVcaGroupObj.ChannelLinkData; column 0 is the source control number.
    /// </summary>
    public enum AutoLinkDataindices
    {
        LdDestCtrlGroup = 1,
    }
}
