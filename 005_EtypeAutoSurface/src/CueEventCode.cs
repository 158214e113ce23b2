namespace Etype_AutoSurface
{
    /// <summary>
    /// Codes of cue events with a rule of their own in the event settings; each matches the Code
    /// attribute (hex) of its definition in CueEventDefinitions.xml.
    /// </summary>
    public enum CueEventCode : uint
    {
        /// <summary>Only one cue-light trigger per cue: a second one opens the first for editing.</summary>
        CUELIGHT_TRIGGER = 0x100
    }
}
