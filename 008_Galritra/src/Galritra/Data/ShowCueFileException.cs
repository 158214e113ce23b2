using System;

namespace Galritra.Data
{
    /// <summary>
    /// A show file could not take a cue change; the message says why, for the operator.
    /// </summary>
    public class ShowCueFileException : Exception
    {
        public ShowCueFileException(string message)
            : base(message)
        {
        }
    }
}
