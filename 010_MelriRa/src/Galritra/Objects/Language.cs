namespace Galritra.Objects
{
    /// <summary>
    /// Values the master fader OLEDs are written with; the numbers are those the 003 copy of
    /// MasterFaderObj writes at the same calls.
    /// </summary>
    public static class Language
    {
        public enum OLEDConstants : byte
        {
            // text colours (updateTextColours)
            Green = 0x00,
            Yellow = 0x03,
            Empty = 0x0B,
            // the button flip state of a master fader OLED (Off for a fader label, On for a user key)
            MFaderAssignment = 0,
            UOAssignment = 1
        }
    }
}
