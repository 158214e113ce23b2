namespace Galritra.Objects
{
    /// <summary>
    /// Surface values of a channel's dynamics / insert select switches; the 002 copy of the layer
    /// controller builds the same select sets with these numbers.
    /// </summary>
    public enum eSwitchCtlVal : ushort
    {
        CSL_MAN = 0,
        CSL_OUT = 0,
        CSL_SIDE_CHAIN = 1,
        CSL_AUTO = 2,
        CSL_INPUT = 4,
        CSL_DLY = 4,
        CSL_BYPASS = 5
    }
}
