/*
 * Sets the lit state and colour of the surface's layer-select switches from the current bank
 * position, and stores a matching meter group number in MainSurfaceDm.meterMods.
 * UpdateLayerSwitches reads the shared flags RunningFlag, VcaLayerActive and InputLayerActive to
 * pick VCA, input or output mode. It then uses CurrentStripIndex in input mode, or
 * CurrentOutputStripIndex in output mode, to decide which of the eight input-block switches, three
 * output-block switches and the VCA switch are on. Every branch that matches writes all twelve
 * switches, so none keeps a colour from an earlier call. In input mode, the output-switch follow
 * colours are applied after the bank is drawn, driven by BusFollowMode and BusFollowIndex.
 */
#region Using Directives

using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Microsoft.Surface;
using Microsoft.Surface.Presentation.Controls;

using SharedUserControls;
using SharedResources;
using SharedResources.Classes;
using LorroFen;
using GalritraData;
using C2P_MessageLib;
using Galritra.Objects;
using MelriRa;
using Eco1984;
using EcoInFocus;
using Small_Musa;
using Etype_MainSurface;

#endregion

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Writes the full set of switches each time instead of toggling one, so the result depends
        /// only on the current state fields, not on what was shown before. The one case where
        /// earlier state survives is an input index outside 0 to 127. Checks run in this order: the
        /// RunningFlag gate, then VCA mode, then input mode by CurrentStripIndex, otherwise output
        /// mode by CurrentOutputStripIndex. The results are the switch colours,
        /// MainSurfaceDm.meterMods and, on most paths, one UpdateLCRColour call.
        /// </summary>
        private void UpdateLayerSwitches()
        {
            // The log line is written on every call, before the RunningFlag check, so it also
            // appears when no switch is changed. It prints the input strip index even when output
            // mode is active.
            Console.WriteLine("Function UpdateLayerSwitches CurrentStripIndex {0}", CurrentStripIndex);

            // When RunningFlag is false, no switch is touched and meterMods keeps its previous
            // value.
            if (RunningFlag) // Don't show layer switches whilst customizing console
            {
                // VCA mode takes priority over both other modes. While VcaLayerActive is set,
                // InputLayerActive, both strip indexes and the follow mode are ignored, and the
                // final else branch runs.
                if (!VcaLayerActive)
                {
                    // Input mode splits CurrentStripIndex into eight bands of sixteen, 0-15
                    // through 112-127, one per input-block switch. An index on a band's first
                    // position lights only that block with OnSingleColour. Any other index lights
                    // that block and the next one with OnDoubleColour. meterMods takes
                    // CurrentStripIndex / 32, so two neighbouring bands share a value: index 70
                    // falls in 64-79 and gives 2. An index below 0 or above 127 matches no band,
                    // leaving all switches and meterMods as they were, but the follow check below
                    // still runs.
                    if (InputLayerActive)
                    {
                        // Band limits are inclusive at both ends and do not overlap, so at most
                        // one band branch runs per call.
                        if (CurrentStripIndex >= 0 && CurrentStripIndex <= 15)
                        {
                            // Index 0 is the start of the first band, so only InputLayerSw1_16 is
                            // lit, in the single colour.
                            if (CurrentStripIndex == 0)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OnSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                // Bands 0-15 and 16-31 both store 0, so the meter group changes
                                // only every second band.
                                MainSurfaceDm.meterMods = 0;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                // Every input-mode bank branch passes false. UpdateLCRColour
                                // receives true only in the output-mode branch for the lowest
                                // output range.
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                // Example: CurrentStripIndex 5 is inside 0-15 but not on its
                                // start, so blocks 1-16 and 17-32 are both lit with OnDoubleColour
                                // and everything else is off.
                                InputLayerSw1_16.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw17_32.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 0;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }

                        else if (CurrentStripIndex >= 16 && CurrentStripIndex <= 31)
                        {
                            // Same pattern shifted by sixteen: index 16 lights only
                            // InputLayerSw17_32, and 17 to 31 light 17-32 together with 33-48.
                            // meterMods stays 0 for this band.
                            if (CurrentStripIndex == 16)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OnSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 0;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                // Example: index 20 gives OnDoubleColour on blocks 17-32 and
                                // 33-48, with every other input block and all output blocks off.
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw33_48.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 0;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }

                        else if (CurrentStripIndex >= 32 && CurrentStripIndex <= 47)
                        {
                            // From this band on, meterMods becomes 1. Index 32 lights only
                            // InputLayerSw33_48, and 33 to 47 pair 33-48 with 49-64.
                            if (CurrentStripIndex == 32)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OnSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 1;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OnDoubleColour);
                                // Example: index 40 lights 33-48 and 49-64 with OnDoubleColour,
                                // and meterMods is 40 / 32 = 1.
                                InputLayerSw49_64.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 1;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }
                        else if (CurrentStripIndex >= 48 && CurrentStripIndex <= 63)
                        {
                            // Band 48-63 keeps meterMods at 1, as the second band of the pair that
                            // starts at 32.
                            if (CurrentStripIndex == 48)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OnSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 1;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw65_80.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 1;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }

                        else if (CurrentStripIndex >= 64 && CurrentStripIndex <= 79)
                        {
                            // Band 64-79 is the only band whose start case depends on the console
                            // type; both of its cases set meterMods to 2.
                            if (CurrentStripIndex == 64)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                // With an OC_Sub console, index 64 lights InputLayerSw49_64 in
                                // OnSubSingleColour and leaves 65-80 off. Any other console type
                                // follows the usual rule and lights 65-80 in the single colour.
                                // Indexes 65 to 79 are not affected by the console type.
                                if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.OC_Sub)
                                {
                                    InputLayerSw49_64.updateSwitchStatus(OnSubSingleColour);
                                    InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                }
                                else
                                {
                                    InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                    InputLayerSw65_80.updateSwitchStatus(OnSingleColour);
                                }
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 2;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                // Example: index 70 lights 65-80 and 81-96 with OnDoubleColour and
                                // gives meterMods 2.
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw81_96.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 2;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }
                        else if (CurrentStripIndex >= 80 && CurrentStripIndex <= 95)
                        {
                            // Band 80-95 shares meterMods 2 with band 64-79: 80 / 32 and 95 / 32
                            // both give 2.
                            if (CurrentStripIndex == 80)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OnSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 2;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw97_112.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 2;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                        }

                        else if (CurrentStripIndex >= 96 && CurrentStripIndex <= 111)
                        {
                            // Band 96-111 sets meterMods to 3. A non-start index here pairs 97-112
                            // with 113-128, the last input block.
                            if (CurrentStripIndex == 96)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OnSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 3;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw113_128.updateSwitchStatus(OnDoubleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                                // In this branch meterMods is assigned after UpdateLCRColour
                                // rather than before it; the values written match the sibling
                                // branch.
                                MainSurfaceDm.meterMods = 3;
                            }
                        }
                        else if (CurrentStripIndex >= 112 && CurrentStripIndex <= 127)
                        {
                            // The last band has no start/non-start split. Any index from 112 to
                            // 127 lights only InputLayerSw113_128 in the single colour, because
                            // there is no further input block to pair it with.
                            InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                            InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                            InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                            InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                            InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                            InputLayerSw113_128.updateSwitchStatus(OnSingleColour);
                            OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            // meterMods 3 is shared with band 96-111, matching 112 / 32 = 3.
                            MainSurfaceDm.meterMods = 3;
                            VcaLayerSw.updateSwitchStatus(OffSingleColour);
                            UpdateLCRColour(false);
                        }

                        // The bank branches above set all three output switches off first, and
                        // this block then overrides one of them. Moving it ahead of the bank code
                        // would let the bank code overwrite the follow colour. It runs only in
                        // input mode.
                        if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            // BusFollowIndex is matched against exact values only. 0, 16 and 32
                            // light the output block whose range starts there with OnFollowColour,
                            // and 40 lights OutputLayerSw33_48 with OnAltFollowColour. Any other
                            // value, such as 8, leaves all three output switches in the off state
                            // set above.
                            if (BusFollowIndex == 0)
                            {
                                OutputLayerSw1_16.updateSwitchStatus(OnFollowColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            }
                            else if (BusFollowIndex == 16)
                            {
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OnFollowColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            }
                            else if (BusFollowIndex == 32)
                            {
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OnFollowColour);
                            }
                            else if (BusFollowIndex == 40)
                            {
                                // Index 40 lies inside the 33-48 block, so that block is lit, but
                                // in the alternate follow colour, which tells it apart from
                                // BusFollowIndex 32 on the same switch.
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OnAltFollowColour);
                            }
                        }
                    }
                    else
                    {
                        // Output mode shifts all four output ranges down by
                        // BaseObject.GlobalBusOffset. They are checked in this order: 3-18, then
                        // 35 up to 58 plus NumberOfExtraSlots, then 19-34, then 0-2; anything else
                        // falls to the default branch. Example with GlobalBusOffset 2: 1-16
                        // selects the first output block, 17-32 the second, 33 up to 56 plus the
                        // extra slots the third, and -2 to 0 the lowest range.
                        if (CurrentOutputStripIndex >= 3-BaseObject.GlobalBusOffset && CurrentOutputStripIndex <= 18-BaseObject.GlobalBusOffset)
                        {
                            // On the start position only OutputLayerSw1_16 is lit, in the single
                            // colour. Every other index in the range lights 1-16 and 17-32 in the
                            // double colour. Both cases store meterMods 4.
                            if (CurrentOutputStripIndex == 3-BaseObject.GlobalBusOffset)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OnSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                // Output-mode meterMods values start at 4, after the input-mode
                                // values 0 to 3.
                                MainSurfaceDm.meterMods = 4;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                // Example with GlobalBusOffset 0: CurrentOutputStripIndex 10 lies
                                // in 3-18 past its start, so blocks 1-16 and 17-32 show
                                // OnDoubleColour.
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OnDoubleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OnDoubleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 4;
                                UpdateLCRColour(false);
                            }
                        }
                        else if ((CurrentOutputStripIndex >= 35-BaseObject.GlobalBusOffset) && (CurrentOutputStripIndex <= 58 + BaseObject.NumberOfExtraSlots - BaseObject.GlobalBusOffset))
                        {
                            // This is the only range whose upper bound grows with
                            // BaseObject.NumberOfExtraSlots: with offset 0 and four extra slots it
                            // runs from 35 to 62. It is also the only branch in the method that
                            // stores meterMods 5.
                            if (CurrentOutputStripIndex == 35 - BaseObject.GlobalBusOffset)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OnSingleColour);
                                MainSurfaceDm.meterMods = 5;
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                // Past the start, only OutputLayerSw33_48 is lit, in the double
                                // colour, since no later output block exists to pair it with. The
                                // switches are written in a different order here, but all twelve
                                // are still set.
                                OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OnDoubleColour);
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 5;
                                UpdateLCRColour(false);
                            }
                        }
                        else if (CurrentOutputStripIndex >= 19-BaseObject.GlobalBusOffset && CurrentOutputStripIndex <= 34 - BaseObject.GlobalBusOffset)
                        {
                            // The 19-34 range is checked after the 35 range; they do not overlap,
                            // so the order does not change which one matches. The start position
                            // lights OutputLayerSw17_32 single, and other indexes pair 17-32 with
                            // 33-48. Both cases keep meterMods 4, the same as the 3-18 range.
                            if (CurrentOutputStripIndex == 19 - BaseObject.GlobalBusOffset)
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OnSingleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 4;
                                UpdateLCRColour(false);
                            }
                            else
                            {
                                InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                                InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                                InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                                InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                                InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                                InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                                InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                                OutputLayerSw17_32.updateSwitchStatus(OnDoubleColour);
                                OutputLayerSw33_48.updateSwitchStatus(OnDoubleColour);
                                VcaLayerSw.updateSwitchStatus(OffSingleColour);
                                MainSurfaceDm.meterMods = 4;
                                UpdateLCRColour(false);
                            }
                        }
                        else if (CurrentOutputStripIndex >= 0 - BaseObject.GlobalBusOffset && CurrentOutputStripIndex <= 2 - BaseObject.GlobalBusOffset)
                        {
                            // The lowest range has no start case. Every index in it lights
                            // OutputLayerSw1_16 with OnDoubleColour and stores meterMods 4.
                            // Example with offset 0: indexes 0, 1 and 2 all give the same switch
                            // state.
                            InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                            InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                            InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                            InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                            InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                            InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw1_16.updateSwitchStatus(OnDoubleColour);
                            OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            VcaLayerSw.updateSwitchStatus(OffSingleColour);
                            MainSurfaceDm.meterMods = 4;
                            // This is the only call in the method that passes true to
                            // UpdateLCRColour; every other branch that calls it passes false.
                            UpdateLCRColour(true);
                        }
                        else
                        {
                            // update colour of LCR panel here
                            InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                            // Reached in output mode when CurrentOutputStripIndex is below the
                            // lowest range or above the top of the extended 35 range. Example with
                            // offset 0 and no extra slots: index 59. Because the four ranges are
                            // contiguous, no index between them ends up here.
                            InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                            InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                            InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                            InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                            InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                            OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                            // The VCA switch is lit here even though VcaLayerActive is false. For
                            // these indexes the switches and meterMods 6 look the same as in real
                            // VCA mode.
                            VcaLayerSw.updateSwitchStatus(OnSingleColour);
                            MainSurfaceDm.meterMods = 6;
                            UpdateLCRColour(false);
                        }
                    }
                }
                else
                {
                    // VCA mode turns every input and output block switch off and lights only
                    // VcaLayerSw, whatever either strip index or the follow mode holds.
                    InputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                    InputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                    InputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                    InputLayerSw49_64.updateSwitchStatus(OffSingleColour);
                    InputLayerSw65_80.updateSwitchStatus(OffSingleColour);
                    InputLayerSw81_96.updateSwitchStatus(OffSingleColour);
                    InputLayerSw97_112.updateSwitchStatus(OffSingleColour);
                    InputLayerSw113_128.updateSwitchStatus(OffSingleColour);
                    OutputLayerSw1_16.updateSwitchStatus(OffSingleColour);
                    OutputLayerSw17_32.updateSwitchStatus(OffSingleColour);
                    OutputLayerSw33_48.updateSwitchStatus(OffSingleColour);
                    VcaLayerSw.updateSwitchStatus(OnSingleColour);
                    // Unlike the output-mode default branch, this branch makes no UpdateLCRColour
                    // call, so whatever that method last applied stays in place.
                    MainSurfaceDm.meterMods = 6;
                }
            }
        }
    }


}
