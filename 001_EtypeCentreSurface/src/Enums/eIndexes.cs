namespace Etype_CentreSurface
{
    /// <summary>
    /// Columns of AutoOpBusObj.ChannelLinkData: the source control number, then the destination id.
    /// </summary>
    public enum eIndexes
    {
        SourceIndex = 0,
        DestIndex = 1,
    }
}
