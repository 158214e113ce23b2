using System;

namespace LorroFen.Model
{
    /// <summary>
    /// Carries the cue that was just added, fixed at construction.
    /// </summary>
    public class CueAddedEventArgs : EventArgs
    {
        public CueAddedEventArgs(Cue cue)
        {
            Cue = cue;
        }

        public Cue Cue { get; private set; }
    }
}
