namespace Etype_CentreSurface
{
    /// <summary>
    /// User events the centre surface reports through the ScrnUserEvent switch
    /// (CentreSurfaceDm.ShowRename: the target show folder already exists). 0 is the switch's
    /// idle value, so an event is 1 or above.
    /// </summary>
    public enum EventType : byte
    {
        eFileAlreadyExists = 1,
    }
}
