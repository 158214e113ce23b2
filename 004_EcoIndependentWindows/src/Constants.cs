using Galritra.Messages;

namespace EcoIndependentWindows
{
    public static class Constants
    {
        /// <summary>
        /// The connection code of an assignment that asks for none: the one AddAssignment takes
        /// when no code is given.
        /// </summary>
        public const Message.eConnectionControlCodes constEmptyConnectionAssignment = default(Message.eConnectionControlCodes);
    }
}
