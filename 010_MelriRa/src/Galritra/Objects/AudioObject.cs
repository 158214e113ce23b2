namespace Galritra.Objects
{
    /// <summary>
    /// Recall settings shared with the audio objects.
    /// </summary>
    public class AudioObject
    {
        /// <summary>
        /// While set, an automation recall also updates the state variables marked automation safe.
        /// </summary>
        public static bool UnSafeRecall;
    }
}
