namespace LorroFen
{
    /// <summary>
    /// One item of a settings library: a stored EQ, dynamics, FX or graphic EQ setting.
    /// </summary>
    public class SettingsLibItem
    {
        /// <summary>
        /// The libraries; SettingsLibManager.NUMBER_OF_LIBRARIES counts them.
        /// </summary>
        public enum Types
        {
            AudioItemEq,
            Dynamics,
            MultiFxItem,
            GRAPHIC_EQUALIZER
        }

        /// <summary>
        /// Bits of a recall filter: which parts of a dynamics or FX item are recalled.
        /// </summary>
        public enum RecallOption : uint
        {
            FxModulation = 0x01,
            FxReverb = 0x02,
            FxDelay = 0x04,
            IpDynamicsComp = 0x08,
            IpDynamicsGate = 0x10,
            /// <summary>
            /// The whole item.
            /// </summary>
            BlockZero = 0x20
        }

        internal int Number { get; set; }
        internal string Name { get; set; }
        internal string Description { get; set; }
        internal bool Locked { get; set; }
        /// <summary>
        /// The item's file stem: its files are EcoProp.CueFileNmePrefix + stem + ".xml".
        /// </summary>
        internal string FileNameStem { get; set; }
    }
}
