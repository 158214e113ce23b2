namespace Etype_CentreSurface
{
    /// <summary>
    /// Columns of AutoAudioDeviceObj.ChannelLinkData: the automation (source) control number
    /// first, then the hardware (destination) id.
    /// </summary>
    public enum eArrayIndex
    {
        AUTO = 0,
        HW = 1,
    }
}
