using System.Collections.Generic;

using SharedResources;

namespace LorroFen.Model
{
    /// <summary>
    /// One cue of a show: the values a show file keeps for it under its Cue element.
    /// </summary>
    public class Cue
    {
        public string Number { get; set; }
        public bool Valid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// The folder that holds the cue's channel files.
        /// </summary>
        public string Reference { get; set; }
        public bool IsLocked { get; set; }
        public StaticCueData.CueStatus Status { get; set; }
        public ulong ReplayScopeMask { get; set; }
        public int AutofadeUpTime { get; set; }
        public int AutofadeDownTime { get; set; }
        public byte[] AutoFadeChannels { get; set; }
        public byte[] AutoFadeBusses { get; set; }
        public bool HasEvents { get; set; }
        public List<CueEvent> EventList { get; set; }
        public List<CueFilterSelection> FilterSelectionList { get; set; }
    }
}
