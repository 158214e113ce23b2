namespace Galritra.Objects
{
    public enum SwitchStates : short
    {
        /// <summary>
        /// The underlying type is short, so casts from a short value map directly.
        /// </summary>
        SWITCH_OFF = 0, // 0 - @SF_Value - Off
        SWITCH_ON       // 1 - @SF_Value - On
    }
}
