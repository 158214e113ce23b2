namespace LorroFen.Model
{
    /// <summary>
    /// An event sent when a cue is recalled: a MIDI message or a GPIO command.
    /// </summary>
    public class CueEvent
    {
        public uint Code { get; set; }
        public int ChannelNo { get; set; }
        public uint Parameter1 { get; set; }
        public uint Parameter2 { get; set; }
    }
}
