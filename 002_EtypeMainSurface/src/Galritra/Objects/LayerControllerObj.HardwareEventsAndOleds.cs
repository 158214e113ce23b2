/*
 * Fills the surface's hardware-event map so that each physical fader, encoder press and switch on
 * the layer-controller panel resolves to a control name from this class's name arrays, and clears
 * the panel's OLED screens. addHardwareEventsIn adds most entries the same way on every console,
 * but the input-assign switches and a few automation and global switches depend on
 * CDC_Consoletype. Entries go in with Dictionary.Add, so the map must not already hold any of
 * these keys. InitOleds neither reads nor writes the map, so the two methods can run in either
 * order.
 */
using System.Collections.Generic;

namespace Galritra.Objects
{
  public partial class LayerControllerObj : SurfaceObject
  {

    /// <summary>
    /// Adds every mapping in one pass, with no checks between steps. Dictionary.Add throws
    /// ArgumentException when a key is already present, so a second call on the same map fails at
    /// the first fader entry. A key that some other code has already added fails the same way. Each
    /// name array must be long enough for the highest index used below, or the lookup throws
    /// IndexOutOfRangeException. Mappings added before a throw remain in the map.
    /// </summary>
    public void addHardwareEventsIn()
    {
      // The flag is set before any mapping is added and nothing here clears it, so it stays true
      // even if an Add below throws partway through.
      startup = true;
      // All Add calls below write into this dictionary, so one list maps ids to names for the
      // whole surface. A null map here would throw NullReferenceException at the first Add.
      Dictionary<HardwareEventIds, string> buttonMap = MySurfaceDM.HardwareEventMap;
      // Faders 1 to 16 map in order to LayerFaderNames 0 to 15, so this array needs at least 16
      // entries. The same one-to-one pattern is used for most of the 16-wide blocks that follow.
      buttonMap.Add(HardwareEventIds.AnalogFader1, LayerFaderNames[0]);
      buttonMap.Add(HardwareEventIds.AnalogFader2, LayerFaderNames[1]);
      buttonMap.Add(HardwareEventIds.AnalogFader3, LayerFaderNames[2]);
      buttonMap.Add(HardwareEventIds.AnalogFader4, LayerFaderNames[3]);
      buttonMap.Add(HardwareEventIds.AnalogFader5, LayerFaderNames[4]);
      buttonMap.Add(HardwareEventIds.AnalogFader6, LayerFaderNames[5]);
      buttonMap.Add(HardwareEventIds.AnalogFader7, LayerFaderNames[6]);
      buttonMap.Add(HardwareEventIds.AnalogFader8, LayerFaderNames[7]);
      buttonMap.Add(HardwareEventIds.AnalogFader9, LayerFaderNames[8]);
      buttonMap.Add(HardwareEventIds.AnalogFader10, LayerFaderNames[9]);
      buttonMap.Add(HardwareEventIds.AnalogFader11, LayerFaderNames[10]);
      buttonMap.Add(HardwareEventIds.AnalogFader12, LayerFaderNames[11]);
      buttonMap.Add(HardwareEventIds.AnalogFader13, LayerFaderNames[12]);
      buttonMap.Add(HardwareEventIds.AnalogFader14, LayerFaderNames[13]);
      buttonMap.Add(HardwareEventIds.AnalogFader15, LayerFaderNames[14]);
      buttonMap.Add(HardwareEventIds.AnalogFader16, LayerFaderNames[15]);

      // The layer faders above take the moves the USB decoder reports for the fader boards
      // (UsbMessageDecode.FaderArray); the encoder press events map to the touch names.
      buttonMap.Add(HardwareEventIds.Encoder1_Pressed, TouchNames[0]);
      // The encoder presses fill TouchNames 0 to 15, one name per encoder in channel order, so
      // TouchNames also needs at least 16 entries.
      buttonMap.Add(HardwareEventIds.Encoder2_Pressed, TouchNames[1]);
      buttonMap.Add(HardwareEventIds.Encoder3_Pressed, TouchNames[2]);
      buttonMap.Add(HardwareEventIds.Encoder4_Pressed, TouchNames[3]);
      buttonMap.Add(HardwareEventIds.Encoder5_Pressed, TouchNames[4]);
      buttonMap.Add(HardwareEventIds.Encoder6_Pressed, TouchNames[5]);
      buttonMap.Add(HardwareEventIds.Encoder7_Pressed, TouchNames[6]);
      buttonMap.Add(HardwareEventIds.Encoder8_Pressed, TouchNames[7]);
      buttonMap.Add(HardwareEventIds.Encoder9_Pressed, TouchNames[8]);
      buttonMap.Add(HardwareEventIds.Encoder10_Pressed, TouchNames[9]);
      buttonMap.Add(HardwareEventIds.Encoder11_Pressed, TouchNames[10]);
      buttonMap.Add(HardwareEventIds.Encoder12_Pressed, TouchNames[11]);
      buttonMap.Add(HardwareEventIds.Encoder13_Pressed, TouchNames[12]);
      buttonMap.Add(HardwareEventIds.Encoder14_Pressed, TouchNames[13]);
      buttonMap.Add(HardwareEventIds.Encoder15_Pressed, TouchNames[14]);
      buttonMap.Add(HardwareEventIds.Encoder16_Pressed, TouchNames[15]);

      // The layer-select switches fill LayerSelectSwNames 0 to 15 in channel order.
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn1, LayerSelectSwNames[0]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn2, LayerSelectSwNames[1]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn3, LayerSelectSwNames[2]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn4, LayerSelectSwNames[3]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn5, LayerSelectSwNames[4]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn6, LayerSelectSwNames[5]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn7, LayerSelectSwNames[6]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn8, LayerSelectSwNames[7]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn9, LayerSelectSwNames[8]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn10, LayerSelectSwNames[9]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn11, LayerSelectSwNames[10]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn12, LayerSelectSwNames[11]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn13, LayerSelectSwNames[12]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn14, LayerSelectSwNames[13]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn15, LayerSelectSwNames[14]);
      buttonMap.Add(HardwareEventIds.PfxLayerSwitchIn16, LayerSelectSwNames[15]);

      // The L1 switch of each channel strip, C1 to C16, maps to LayerOnSwNames. The S1 switches in
      // the next block map to LayerSoloSwNames with the same channel numbering.
      buttonMap.Add(HardwareEventIds.Switch_InC1L1, LayerOnSwNames[0]);
      buttonMap.Add(HardwareEventIds.Switch_InC2L1, LayerOnSwNames[1]);
      buttonMap.Add(HardwareEventIds.Switch_InC3L1, LayerOnSwNames[2]);
      buttonMap.Add(HardwareEventIds.Switch_InC4L1, LayerOnSwNames[3]);
      buttonMap.Add(HardwareEventIds.Switch_InC5L1, LayerOnSwNames[4]);
      buttonMap.Add(HardwareEventIds.Switch_InC6L1, LayerOnSwNames[5]);
      buttonMap.Add(HardwareEventIds.Switch_InC7L1, LayerOnSwNames[6]);
      buttonMap.Add(HardwareEventIds.Switch_InC8L1, LayerOnSwNames[7]);
      buttonMap.Add(HardwareEventIds.Switch_InC9L1, LayerOnSwNames[8]);
      buttonMap.Add(HardwareEventIds.Switch_InC10L1, LayerOnSwNames[9]);
      buttonMap.Add(HardwareEventIds.Switch_InC11L1, LayerOnSwNames[10]);
      buttonMap.Add(HardwareEventIds.Switch_InC12L1, LayerOnSwNames[11]);
      buttonMap.Add(HardwareEventIds.Switch_InC13L1, LayerOnSwNames[12]);
      buttonMap.Add(HardwareEventIds.Switch_InC14L1, LayerOnSwNames[13]);
      buttonMap.Add(HardwareEventIds.Switch_InC15L1, LayerOnSwNames[14]);
      buttonMap.Add(HardwareEventIds.Switch_InC16L1, LayerOnSwNames[15]);

      // Solo switches follow the same numbering, so channel n uses index n-1. For example,
      // Switch_InC10S1 maps to LayerSoloSwNames[9].
      buttonMap.Add(HardwareEventIds.Switch_InC1S1, LayerSoloSwNames[0]);
      buttonMap.Add(HardwareEventIds.Switch_InC2S1, LayerSoloSwNames[1]);
      buttonMap.Add(HardwareEventIds.Switch_InC3S1, LayerSoloSwNames[2]);
      buttonMap.Add(HardwareEventIds.Switch_InC4S1, LayerSoloSwNames[3]);
      buttonMap.Add(HardwareEventIds.Switch_InC5S1, LayerSoloSwNames[4]);
      buttonMap.Add(HardwareEventIds.Switch_InC6S1, LayerSoloSwNames[5]);
      buttonMap.Add(HardwareEventIds.Switch_InC7S1, LayerSoloSwNames[6]);
      buttonMap.Add(HardwareEventIds.Switch_InC8S1, LayerSoloSwNames[7]);
      buttonMap.Add(HardwareEventIds.Switch_InC9S1, LayerSoloSwNames[8]);
      buttonMap.Add(HardwareEventIds.Switch_InC10S1, LayerSoloSwNames[9]);
      buttonMap.Add(HardwareEventIds.Switch_InC11S1, LayerSoloSwNames[10]);
      buttonMap.Add(HardwareEventIds.Switch_InC12S1, LayerSoloSwNames[11]);
      buttonMap.Add(HardwareEventIds.Switch_InC13S1, LayerSoloSwNames[12]);
      buttonMap.Add(HardwareEventIds.Switch_InC14S1, LayerSoloSwNames[13]);
      buttonMap.Add(HardwareEventIds.Switch_InC15S1, LayerSoloSwNames[14]);
      buttonMap.Add(HardwareEventIds.Switch_InC16S1, LayerSoloSwNames[15]);

      // Which input-assign switch drives which IpLayerNames entry depends on the console type.
      // When the type matches none of the four branches, no LPfxInpassign ids are added at all.
      // Each branch maps eight switches onto indices 0 to 7, so IpLayerNames needs eight entries
      // whichever branch runs.
      if (CDC_Consoletype == eCDC_ConsoleType.L_Etype)
      {
        // On L_Etype the numbering is direct: switch n maps to IpLayerNames[n-1].
        buttonMap.Add(HardwareEventIds.LPfxInpassign1, IpLayerNames[0]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign2, IpLayerNames[1]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign3, IpLayerNames[2]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign4, IpLayerNames[3]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign5, IpLayerNames[4]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign6, IpLayerNames[5]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign7, IpLayerNames[6]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign8, IpLayerNames[7]);
      }
      else if (CDC_Consoletype == eCDC_ConsoleType.M_Etype)
      {
        // On M_Etype, switches 5 and 6 take names 0 and 1, switches 1 to 4 take names 2 to 5, and
        // 7 and 8 keep names 6 and 7. For example, LPfxInpassign1 resolves to IpLayerNames[2].
        buttonMap.Add(HardwareEventIds.LPfxInpassign5, IpLayerNames[0]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign6, IpLayerNames[1]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign1, IpLayerNames[2]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign2, IpLayerNames[3]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign3, IpLayerNames[4]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign4, IpLayerNames[5]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign7, IpLayerNames[6]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign8, IpLayerNames[7]);
      }
      else if (CDC_Consoletype == eCDC_ConsoleType.S_Etype)
      {
        // On S_Etype the order rotates again: switches 7 and 8 take names 0 and 1, switches 5 and
        // 6 take names 2 and 3, and switches 1 to 4 take names 4 to 7. For example, LPfxInpassign1
        // resolves to IpLayerNames[4], and LPfxInpassign7 resolves to IpLayerNames[0].
        buttonMap.Add(HardwareEventIds.LPfxInpassign5, IpLayerNames[2]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign6, IpLayerNames[3]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign1, IpLayerNames[4]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign2, IpLayerNames[5]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign3, IpLayerNames[6]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign4, IpLayerNames[7]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign7, IpLayerNames[0]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign8, IpLayerNames[1]);
      }
      else if (CDC_Consoletype == eCDC_ConsoleType.XI_Etype)
      {
        // XI_Etype uses the same order as M_Etype, entry for entry.
        buttonMap.Add(HardwareEventIds.LPfxInpassign5, IpLayerNames[0]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign6, IpLayerNames[1]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign1, IpLayerNames[2]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign2, IpLayerNames[3]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign3, IpLayerNames[4]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign4, IpLayerNames[5]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign7, IpLayerNames[6]);
        buttonMap.Add(HardwareEventIds.LPfxInpassign8, IpLayerNames[7]);
      }
      // This check is a separate if, not part of the chain above. The automation and global
      // switches below are added on top of whatever that chain added.
      if (CDC_Consoletype == eCDC_ConsoleType.MLX_Etype)
      {
        // Only AutomationControlNames indices 0, 1, 2 and 8 are used here, so this array needs at
        // least nine entries. Indices 3 to 7 get no mapping in this method.
        buttonMap.Add(HardwareEventIds.LStatus1_Fader_Sw_InB, AutomationControlNames[0]);
        buttonMap.Add(HardwareEventIds.LStatus2_Fader_Sw_InA, AutomationControlNames[1]);
        buttonMap.Add(HardwareEventIds.LStatus2_Fader_Sw_InB, AutomationControlNames[2]);

        // This control name is a literal, not an array lookup, so it does not follow any renaming
        // done in the name arrays.
        buttonMap.Add(HardwareEventIds.PFXLArea3SwitchIn, "Mute_All");

        // This name is also a literal. The id uses a different fader-switch group from the
        // automation entries on either side of it.
        buttonMap.Add(HardwareEventIds.PFXLArea3StLinkSwitchInNy, "Talkback_On");
        // Index 8 comes from AutomationControlNames, not from the next index in sequence.
        buttonMap.Add(HardwareEventIds.LStatus2_Fader_Sw_InD, AutomationControlNames[8]);
      }

      // Four output-assign switches map to OpLayerNames 0 to 3, so only four entries are needed in
      // that array.
      buttonMap.Add(HardwareEventIds.LPfxOutAssign1, OpLayerNames[0]);
      buttonMap.Add(HardwareEventIds.LPfxOutAssign2, OpLayerNames[1]);
      buttonMap.Add(HardwareEventIds.LPfxOutAssign3, OpLayerNames[2]);
      buttonMap.Add(HardwareEventIds.LPfxOutAssign4, OpLayerNames[3]);

      // The breakaway switches sit on channels 1, 5, 9 and 13 (every fourth strip) and take
      // ScrollNames 0 to 3. For example, Switch_InC9breakaway maps to ScrollNames[2].
      buttonMap.Add(HardwareEventIds.Switch_InC1breakaway, ScrollNames[0]);
      buttonMap.Add(HardwareEventIds.Switch_InC5breakaway, ScrollNames[1]);
      buttonMap.Add(HardwareEventIds.Switch_InC9breakaway, ScrollNames[2]);
      buttonMap.Add(HardwareEventIds.Switch_InC13breakaway, ScrollNames[3]);
      // The two screen-down switches continue the same array at indices 4 and 5, so ScrollNames
      // needs six entries.
      buttonMap.Add(HardwareEventIds.Switch_InScreenDn1, ScrollNames[4]);
      buttonMap.Add(HardwareEventIds.Switch_InScreenDn2, ScrollNames[5]);

      // The info switches 1 to 16 map straight to InfoSwNames 0 to 15.
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In1, InfoSwNames[0]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In2, InfoSwNames[1]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In3, InfoSwNames[2]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In4, InfoSwNames[3]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In5, InfoSwNames[4]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In6, InfoSwNames[5]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In7, InfoSwNames[6]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In8, InfoSwNames[7]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In9, InfoSwNames[8]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In10, InfoSwNames[9]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In11, InfoSwNames[10]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In12, InfoSwNames[11]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In13, InfoSwNames[12]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In14, InfoSwNames[13]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In15, InfoSwNames[14]);
      buttonMap.Add(HardwareEventIds.PfxInfoSwitch_In16, InfoSwNames[15]);

      // The 25VCA info switches use their own name array, VcaInfoSwNames, which also needs 16
      // entries and is separate from InfoSwNames above.
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_1, VcaInfoSwNames[0]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_2, VcaInfoSwNames[1]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_3, VcaInfoSwNames[2]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_4, VcaInfoSwNames[3]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_5, VcaInfoSwNames[4]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_6, VcaInfoSwNames[5]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_7, VcaInfoSwNames[6]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_8, VcaInfoSwNames[7]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_9, VcaInfoSwNames[8]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_10, VcaInfoSwNames[9]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_11, VcaInfoSwNames[10]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_12, VcaInfoSwNames[11]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_13, VcaInfoSwNames[12]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_14, VcaInfoSwNames[13]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_15, VcaInfoSwNames[14]);
      buttonMap.Add(HardwareEventIds.LPfxInfoSwitch_25VCA_16, VcaInfoSwNames[15]);

      // The group switches 1 to 16 map to UserGroupsSwNames 0 to 15.
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In1, UserGroupsSwNames[0]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In2, UserGroupsSwNames[1]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In3, UserGroupsSwNames[2]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In4, UserGroupsSwNames[3]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In5, UserGroupsSwNames[4]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In6, UserGroupsSwNames[5]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In7, UserGroupsSwNames[6]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In8, UserGroupsSwNames[7]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In9, UserGroupsSwNames[8]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In10, UserGroupsSwNames[9]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In11, UserGroupsSwNames[10]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In12, UserGroupsSwNames[11]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In13, UserGroupsSwNames[12]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In14, UserGroupsSwNames[13]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In15, UserGroupsSwNames[14]);
      buttonMap.Add(HardwareEventIds.LPfxGroupSwitch_In16, UserGroupsSwNames[15]);

      // The bus switches come in four rows, A to D, and each row has its own 16-entry name array.
      // Switch n in a row maps to index n-1 of that row's array, so rows never share names.
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn1, MultiBusSw_A_Names[0]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn2, MultiBusSw_A_Names[1]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn3, MultiBusSw_A_Names[2]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn4, MultiBusSw_A_Names[3]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn5, MultiBusSw_A_Names[4]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn6, MultiBusSw_A_Names[5]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn7, MultiBusSw_A_Names[6]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn8, MultiBusSw_A_Names[7]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn9, MultiBusSw_A_Names[8]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn10, MultiBusSw_A_Names[9]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn11, MultiBusSw_A_Names[10]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn12, MultiBusSw_A_Names[11]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn13, MultiBusSw_A_Names[12]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn14, MultiBusSw_A_Names[13]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn15, MultiBusSw_A_Names[14]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_AIn16, MultiBusSw_A_Names[15]);

      // Row B maps to MultiBusSw_B_Names in the same way as row A.
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn1, MultiBusSw_B_Names[0]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn2, MultiBusSw_B_Names[1]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn3, MultiBusSw_B_Names[2]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn4, MultiBusSw_B_Names[3]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn5, MultiBusSw_B_Names[4]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn6, MultiBusSw_B_Names[5]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn7, MultiBusSw_B_Names[6]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn8, MultiBusSw_B_Names[7]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn9, MultiBusSw_B_Names[8]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn10, MultiBusSw_B_Names[9]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn11, MultiBusSw_B_Names[10]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn12, MultiBusSw_B_Names[11]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn13, MultiBusSw_B_Names[12]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn14, MultiBusSw_B_Names[13]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn15, MultiBusSw_B_Names[14]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_BIn16, MultiBusSw_B_Names[15]);

      // Row C maps to MultiBusSw_C_Names in the same way.
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn1, MultiBusSw_C_Names[0]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn2, MultiBusSw_C_Names[1]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn3, MultiBusSw_C_Names[2]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn4, MultiBusSw_C_Names[3]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn5, MultiBusSw_C_Names[4]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn6, MultiBusSw_C_Names[5]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn7, MultiBusSw_C_Names[6]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn8, MultiBusSw_C_Names[7]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn9, MultiBusSw_C_Names[8]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn10, MultiBusSw_C_Names[9]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn11, MultiBusSw_C_Names[10]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn12, MultiBusSw_C_Names[11]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn13, MultiBusSw_C_Names[12]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn14, MultiBusSw_C_Names[13]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn15, MultiBusSw_C_Names[14]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_CIn16, MultiBusSw_C_Names[15]);

      // Row D maps to MultiBusSw_D_Names in the same way.
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn1, MultiBusSw_D_Names[0]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn2, MultiBusSw_D_Names[1]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn3, MultiBusSw_D_Names[2]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn4, MultiBusSw_D_Names[3]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn5, MultiBusSw_D_Names[4]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn6, MultiBusSw_D_Names[5]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn7, MultiBusSw_D_Names[6]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn8, MultiBusSw_D_Names[7]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn9, MultiBusSw_D_Names[8]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn10, MultiBusSw_D_Names[9]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn11, MultiBusSw_D_Names[10]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn12, MultiBusSw_D_Names[11]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn13, MultiBusSw_D_Names[12]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn14, MultiBusSw_D_Names[13]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn15, MultiBusSw_D_Names[14]);
      buttonMap.Add(HardwareEventIds.LPfxBusSwitch_DIn16, MultiBusSw_D_Names[15]);

      // The eight function switches take MultiBus_FunctionsSw_Names 0 to 7.
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In1, MultiBus_FunctionsSw_Names[0]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In2, MultiBus_FunctionsSw_Names[1]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In3, MultiBus_FunctionsSw_Names[2]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In4, MultiBus_FunctionsSw_Names[3]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In5, MultiBus_FunctionsSw_Names[4]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In6, MultiBus_FunctionsSw_Names[5]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In7, MultiBus_FunctionsSw_Names[6]);
      buttonMap.Add(HardwareEventIds.PfxFunctionSwitch_In8, MultiBus_FunctionsSw_Names[7]);
      // The select-fader switch takes the ninth slot of the same array, so
      // MultiBus_FunctionsSw_Names needs at least nine entries. This is the last mapping added, so
      // if this line throws, every earlier mapping is already in the map.
      buttonMap.Add(HardwareEventIds.SelectfaderSwitch_In1, MultiBus_FunctionsSw_Names[8]);
    }
    /// <summary>
    /// Blanks every OLED in OledArray by calling ClearScreen on each one in index order. The method
    /// does not touch the event map or the startup flag. An empty array does nothing, and a null
    /// element throws NullReferenceException at its index, after the earlier screens have already
    /// been cleared.
    /// </summary>
    public void InitOleds()
    {
      // The length is read once before the loop. The loop only calls a method on each element and
      // never replaces the array.
      int arrayLength = OledArray.Length;
      for (int i = 0; i < arrayLength; i++)
      {
        // Each screen is cleared separately, and nothing here waits for one screen to finish
        // before moving on to the next.
        OledArray[i].ClearScreen();
      }
    }
  }

}
