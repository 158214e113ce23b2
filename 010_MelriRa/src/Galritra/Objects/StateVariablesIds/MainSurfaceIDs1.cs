namespace Galritra.Objects.StateVariablesIds
{
    public partial class StateVariableIDs
    {
        /// <summary>
        /// Audio SV IDs the main surface's master faders connect to. The values are the numbers
        /// the 003 copy of MasterFaderObj writes into the same ConnectionIds slots.
        /// </summary>
        public enum MainSurfaceIDs1
        {
            /// <summary>
            /// No underlying type is given, so this enum is int-backed, unlike VcaCtrl below. Every
            /// value still fits in a ushort, the largest being 647.
            /// </summary>
            MonCtrl_VCAMon_Fader1_On = 4,
            MonCtrl_VCAMon_Source_1_Fader = 5,
            MonCtrl_Source_1_Select = 6,
            MonCtrl_VCAMon_Source_1_Mute = 7,
            /// <summary>
            /// Solo jumps to 10, so 8 and 9 have no name here. The MixOutMon (415 to 419) and
            /// SrcMon (580 to 584) sets keep the same order without gaps.
            /// </summary>
            MonCtrl_VCAMon_Source_1_Solo = 10,
            MixCtrl_Phones_Fader = 86,
            MixCtrl_MonLR_Fader = 87,
            MixCtrl_Phones_Fader_On = 88,
            MixCtrl_MonLR_Fader_On = 89,
            MixCtrl_Out5_Fader_On = 90,
            MixCtrl_LCR_Out_Fader = 95,
            MixCtrl_LCR_Out_Fader_On = 97,
            MixCtrl_Out5_Fader_PFL = 114,
            MonCtrl_LS_LCR_Fader_On = 115,
            MonCtrl_LS_LCR_Fader = 116,
            MasterFader1Ass = 133,
            Outputs31_170 = 205,
            MonCtrl_MixOutMon_Fader1_On = 415,
            MonCtrl_MixOutMon_Source_1_Fader = 416,
            MonCtrl_MixOutMon_Source_1_Select = 417,
            MonCtrl_MixOutMon_Source_1_Mute = 418,
            MonCtrl_MixOutMon_Source_1_Solo = 419,
            /// <summary>
            /// This group skips 426 and 428, and the SrcCtrl group skips 597. Values cannot be
            /// derived as Fader1 plus a fixed offset.
            /// </summary>
            MixCtrl_Out_Fader1_On = 425,
            MixCtrl_Out_Fader1 = 427,
            MixCtrl_Out_Fader1_Solo = 429,
            MixCtrl_Out_Fader1_PFL = 430,
            MixCtrl_Out_Fader1_Select = 431,
            MixCtrl_Out_Fader1_Mute = 432,
            MonCtrl_SrcMon_Fader1_On = 580,
            MonCtrl_SrcMon_Source_1_Fader = 581,
            SrcCtrl_Source_1_Select = 582,
            MonCtrl_SrcMon_Source_1_Mute = 583,
            MonCtrl_SrcMon_Source_1_Solo = 584,
            SrcCtrl_Fader1_On = 592,
            SrcCtrl_Fader1 = 593,
            SrcCtrl_Fader1_Solo = 594,
            SrcCtrl_Fader1_PFL = 595,
            SrcCtrl_Fader1_Select = 596,
            SrcCtrl_Fader1_Mute = 598,
            SpareBlank = 646,
            SpareBlank1 = 647
        }

        /// <summary>
        /// A VCA master's SVs, as the 003 copy of MasterFaderObj numbers them.
        /// </summary>
        public enum VcaCtrl : ushort
        {
            /// <summary>
            /// Fader1 and Fader1_On are adjacent, but Solo and Mute sit at 12 and 16. An ID here
            /// cannot be computed from Fader1 plus a running index.
            /// </summary>
            Fader1 = 2,
            Fader1_On = 3,
            Fader1_Solo = 12,
            Fader1_Mute = 16
        }
    }
}
