namespace LorroFen.Model
{
    /// <summary>
    /// The channels a replay filter of one type applies to; one byte a channel, 1 = selected.
    /// </summary>
    public class CueFilterSelection
    {
        /// <summary>
        /// A selection of every channel. A count below 1 takes CueDescriptor.NumberOfChannels.
        /// </summary>
        public CueFilterSelection(int numberOfChannels)
        {
            int count = numberOfChannels > 0 ? numberOfChannels : CueDescriptor.NumberOfChannels;
            Selection = new byte[count];
            for (int i = 0; i < count; i++)
                Selection[i] = 0x01;
        }

        public CueFilterSelection(ulong type, byte[] selection)
        {
            Type = (uint)type;
            Selection = selection;
        }

        public uint Type { get; set; }
        public byte[] Selection { get; set; }
    }
}
