/*
 * Builds the assignment sets that bind the layer faders, the select, on and solo switches and the
 * OLED displays of this physical channel controller to input channels, output buses or VCA
 * controllers, then keeps those controls' lights and text up to date. The three builders add their
 * links to the shared FaderLayerAssignment set and finish by calling AddAssignment_Status_to_Set.
 * The select helpers light one switch of SelectSwitchArray, record it in SelectedIndex and clear
 * the master fader's selects. Fader moves arrive through HardwareCallback, which only stores a new
 * dB value; ProcessFaderValues later compares it with the current value and writes fader text to
 * the OLEDs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// Physical channel controller class, used for layer faders, layer select and solo switches plus utility buttons
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Shift latch for this controller; ShiftFunction flips it on each call.
        /// </summary>
        bool IsShiftOn { get; set; }

        /*********************************************************************/
        /*********************************************************************/
        private void createAssRevFollowBusRunFaderSetExtracted(int BusNumber, int StartingChannelNumber, OutputOutputMappingObj OpMapping, InputOutputMappingObj Mapping)
        {
            /*****************************************************************/
            // 031 Assignment Set containing Layer Faders > Channel Gain or Bus Gain
            //     Setup AssignmentSet for Layer Faders > Channel Gain or Bus Gain
            for (ushort FaderNumberCount = 0; FaderNumberCount < NumberOfLayerFaders; FaderNumberCount++)
            {
                // A position flagged ChannelMeterCustom takes the else branch, which indexes
                // SystemInputChannelNames by the raw position StartingChannelNumber +
                // FaderNumberCount instead of going through getMappedInputChannel. It gets a
                // single MeterIndex link and no gain or pan links.
                if (Mapping.getMappedInputChannelFlag((ushort)(FaderNumberCount + StartingChannelNumber)) != ChannelModeTypeFlags.ChannelMeterCustom)
                {
                    // In track mode the fader also uses the raw, unmapped channel position and is
                    // tied to the channel's MeterIndex state variable, not to the bus gain. So it
                    // binds to the same target as a custom meter position.
                    if (GetBusMode(BusNumber) == StateVariableIDs.OutputChannelBusModes.TRACK_MODE)
                    {
                        //In Track Mode, use the selected Meter index
                        FaderLayerAssignment.AddAssignment(LayerFaderNames[FaderNumberCount], SystemInputChannelNames[FaderNumberCount + StartingChannelNumber], (ushort)StateVariableIDs.InputChannelSvIds.MeterIndex, ushort.MaxValue, (ushort)EnumVCAMeterMembersSVs.MeterMixbus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    }
                    else
                    {
                        //Look for shared Audio Input Modules 
                        FaderLayerAssignment.AddAssignment(LayerFaderNames[FaderNumberCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + FaderNumberCount))], (ushort)BusGainSvArray[BusNumber], (ushort)EnumVCAFaderMembersSVs.ChannelGain, (ushort)EnumVCAMeterMembersSVs.Fader, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        // The pan state variable is chosen by BusNumber >> 1, so two neighbouring
                        // buses share one pan entry. For example, buses 4 and 5 both use
                        // BusPanSvArray[2], while the gain above still uses
                        // BusGainSvArray[BusNumber].
                        FaderLayerAssignment.AddAssignment(PanToBusNames[FaderNumberCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + FaderNumberCount))], (ushort)BusPanSvArray[BusNumber >> 1], (ushort)EnumVCARotaryMembersSVs.Pan, (ushort)EnumVCARotaryMembersSVs.ChannelPan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                        //Server from the Channel track the Bus On and Bus Gain of the Selected Busbar
                        FaderLayerAssignment.AddAssignment(PanToBusNames[FaderNumberCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + FaderNumberCount))], (ushort)BusOnSvArray[BusNumber], ushort.MaxValue, (ushort)EnumVCAMeterMembersSVs.MeterON, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        // The same PanToBusNames control also gets the bus On link above and this
                        // bus Gain link. Its display can then follow whether the channel feeds the
                        // selected bus and at what level, as well as the pan.
                        FaderLayerAssignment.AddAssignment(PanToBusNames[FaderNumberCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + FaderNumberCount))], (ushort)BusGainSvArray[BusNumber], ushort.MaxValue, (ushort)EnumVCAMeterMembersSVs.Fader, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    }
                }
                else
                {
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[FaderNumberCount], SystemInputChannelNames[FaderNumberCount + StartingChannelNumber], (ushort)StateVariableIDs.InputChannelSvIds.MeterIndex, ushort.MaxValue, (ushort)EnumVCAMeterMembersSVs.MeterMixbus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
            }

            // A second pass over the same positions wires the select, on and solo switches. It
            // uses the same custom-flag test, so each position keeps the same treatment as its
            // fader.
            for (ushort SelectSoloSwitchCount = 0; SelectSoloSwitchCount < NumberOfLayerFaders; SelectSoloSwitchCount++)
            {
                if (Mapping.getMappedInputChannelFlag((ushort)(SelectSoloSwitchCount + StartingChannelNumber)) != ChannelModeTypeFlags.ChannelMeterCustom)
                {
                    // The select switch is bound on this controller itself (Name). Its member is
                    // ChannelSelectSw01 plus the switch index, so switch 3 uses ChannelSelectSw01
                    // + 3. The output channel comes from OpMapping at position BusNumber +
                    // MaxMixChannels; bus 2 maps position MaxMixChannels + 2.
                    FaderLayerAssignment.AddAssignment(Name, getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), (ushort)StateVariableIDs.OutputChannelSvIds.ChannelSelectA, ushort.MaxValue, (ushort)(StateVariableIDs.LayerCtlSvIds.ChannelSelectSw01 + SelectSoloSwitchCount), Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    // This link and the select link above look up the output channel through
                    // getScrollOrderOutputChannelNames, but the next line uses
                    // getSystemOutputChannelNames for the same mapped index. The two name lists
                    // may differ, so keep each call as written.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[SelectSoloSwitchCount], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), (ushort)StateVariableIDs.OutputChannelSvIds.MixOnStatus, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    // The on switch takes the output channel's ChannelSelectStatus, so it can show
                    // the bus channel's select state as well as the input's bus On.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[SelectSoloSwitchCount], getSystemOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), (ushort)StateVariableIDs.OutputChannelSvIds.ChannelSelectStatus, (ushort)EnumSelectOnSwitchMembersSVs.ChannelSelectStatus, (ushort)EnumSelectOnSwitchMembersSVs.ChannelSelectStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[SelectSoloSwitchCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + SelectSoloSwitchCount))], (ushort)BusOnSvArray[BusNumber], (ushort)EnumSelectOnSwitchMembersSVs.ChannelOn, (ushort)EnumSelectOnSwitchMembersSVs.ChannelOn, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    // The bus On state variable from the line above is linked a second time into
                    // the HotStatus member, so one value drives two members of the on switch.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[SelectSoloSwitchCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + SelectSoloSwitchCount))], (ushort)BusOnSvArray[BusNumber], (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.HotStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    // The solo switch reads the input channel's MixSoloMask, not a per-bus value.
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[SelectSoloSwitchCount], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + SelectSoloSwitchCount))], (ushort)StateVariableIDs.InputChannelSvIds.MixSoloMask, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
                else
                {
                    // A custom meter position gets only this link: its on switch shows
                    // MixSoloMask, and its select and solo switches get no links.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[SelectSoloSwitchCount], SystemInputChannelNames[SelectSoloSwitchCount + StartingChannelNumber], (ushort)StateVariableIDs.InputChannelSvIds.MixSoloMask, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, (ushort)EnumSelectOnSwitchMembersSVs.MixBusOn, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
            }

            // Picks the OLED bus-mode colours from this bus's mode. BusTextColour and
            // BusBackgroundColour are fields, and the OLED loop below applies them at each normal
            // position.
            switch (GetBusMode(BusNumber))
            {
                case StateVariableIDs.OutputChannelBusModes.MULTICHANNEL_MODE:
                    BusTextColour = System.Windows.Media.Brushes.DodgerBlue;
                    BusBackgroundColour = System.Windows.Media.Brushes.Black;
                    break;
                case StateVariableIDs.OutputChannelBusModes.TRACK_MODE:
                    BusTextColour = System.Windows.Media.Brushes.Magenta;
                    BusBackgroundColour = System.Windows.Media.Brushes.Black;
                    break;
                case StateVariableIDs.OutputChannelBusModes.BUS_POINTER_MODE:
                    BusTextColour = System.Windows.Media.Brushes.Yellow;
                    BusBackgroundColour = System.Windows.Media.Brushes.Black;
                    break;
                // Any other mode gets black text on a black background, which leaves the bus-mode
                // area showing nothing visible.
                default:
                    //MODE_3
                    BusTextColour = System.Windows.Media.Brushes.Black;
                    BusBackgroundColour = System.Windows.Media.Brushes.Black;
                    break;
            }

            // A third pass over the same positions wires each OLED and sets its colours, again
            // split on the custom meter flag.
            for (ushort OledNumberCount = 0; OledNumberCount < NumberOfLayerFaders; OledNumberCount++)
            {
                // if source mapping is set to normal input then
                if (Mapping.getMappedInputChannelFlag((ushort)(OledNumberCount + StartingChannelNumber)) != ChannelModeTypeFlags.ChannelMeterCustom)
                {
                    // The literal state variable id 1 is linked into the OLed bus-mode member. The
                    // next line feeds the channel's DataA into the VU light bars.
                    FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(OledNumberCount + StartingChannelNumber))], (ushort)1, (ushort)EnumOLedMembersSVs.OLedBusMode, (ushort)EnumOLedMembersSVs.OLedBusMode, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(OledNumberCount + StartingChannelNumber))], (ushort)StateVariableIDs.OLedSvIds.DataA, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                    // The pan meter source depends on the follow mode and on which side this
                    // process runs. The side comes from comparing IpProcessName with the left and
                    // right master or slave surface names. If the name matches neither side, no
                    // pan meter link is added for that OLED.
                    if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                    {
                        /********Auto follw Mode************************  SC.13 Send Master Selected Multibus ****/
                        if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName) 
                        {
                            // In follow-multibus mode the pan display tracks SystemSelectStatus on
                            // the left monitor mode controller, not a fixed bus.
                            FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, LeftMonitorModeControllerName, (ushort)StateVariableIDs.LayerCtlSvIds.SystemSelectStatus, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        }
                        else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                        {
                            FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, RightMonitorModeControllerName, (ushort)StateVariableIDs.LayerCtlSvIds.SystemSelectStatus, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        }
                    }
                    else
                    {
                        // Outside follow-multibus mode, the pan meter links to a named routing
                        // destination on the audio device. Its id is MixBusPanMeterSelectLeft1
                        // offset by the bus number; for example, bus 3 uses
                        // MixBusPanMeterSelectLeft1 + 3.
                        if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                        {
                            FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, Globals.STR_AudioDeviceName, (ushort)((ushort)StateVariableIDs.NamedRoutingDestinationIds.MixBusPanMeterSelectLeft1 + BusNumber), (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        }
                        else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                        {
                            FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, Globals.STR_AudioDeviceName, (ushort)((ushort)StateVariableIDs.NamedRoutingDestinationIds.MixBusPanMeterSelectLeft1 + BusNumber), (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                        }
                    }

                    // Applies the bus-mode colours chosen by the switch above. This must come
                    // after that switch so the current bus's colours are used, not those left over
                    // from an earlier call.
                    OledArray[OledNumberCount].updateBusextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, (byte)EnumOLedMembersSVs.OLedBusMode, BusBackgroundColour, BusTextColour);
                }
                else
                {
                    // A custom meter position links the raw channel's literal state variable 649
                    // into the IODeckAMetalUpMessage member. It skips the bus-mode colouring and
                    // pan links.
                    FaderLayerAssignment.AddAssignment(OledArray[OledNumberCount].Name, SystemInputChannelNames[OledNumberCount + StartingChannelNumber], (ushort)649, (ushort)EnumOLedMembersSVs.IODeckAMetalUpMessage, (ushort)EnumOLedMembersSVs.IODeckAMetalUpMessage, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    // Custom positions get the plain updateTextColours call with the value 11, not
                    // the bus colours.
                    OledArray[OledNumberCount].updateTextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 11);

                }
            }
         
            // Closes the fader layer set. This runs only after the fader, switch and OLED passes
            // have all added their links.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }
        /*********************************************************************/
        /*********************************************************************/
        private void createAssignmentAndRunVcaFaderSetExtracted()
        {
            /// 035 Faders classic view
            for (ushort FaderNumberCount = 0; FaderNumberCount < NumberOfMultiChannelSlots; FaderNumberCount++)
            {
                // VCA controller names are indexed from 1, so fader slot 0 is bound to
                // VcaControllerNames[1] and slot n to VcaControllerNames[n + 1]. Each fader drives
                // the VCA's own meter and fader level.
                FaderLayerAssignment.AddAssignment(LayerFaderNames[FaderNumberCount], VcaControllerNames[1 + FaderNumberCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaThisMeterFaderLevel, (ushort)EnumVCAFaderMembersSVs.ChannelGain, (ushort)EnumVCAMeterMembersSVs.Fader, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
            }

            for (ushort OledCount = 0; OledCount < NumberOfMultiChannelSlots; OledCount++)
            {
                // As in the bus set, the select member is ChannelSelectSw01 plus the slot index on
                // this controller. Here the value comes from the VCA's OLed DataI state variable.
                FaderLayerAssignment.AddAssignment(Name, VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.OLedSvIds.DataI, ushort.MaxValue, (ushort)(StateVariableIDs.LayerCtlSvIds.ChannelSelectSw01 + OledCount), Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)2, (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.HotStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaShiftAssertStatus, (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.VcaShiftAssertStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaSelectorAssertStatus, (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.VcaSelectorAssertStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaMainSoloStatus, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaSoloStatsAndFlashCue, (ushort)EnumSelectOnSwitchMembersSVs.VcaSoloStatsAndFlashCue, (ushort)EnumSelectOnSwitchMembersSVs.VcaSoloStatsAndFlashCue, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                // Each solo switch gets six VCA links. They cover touch/assign solo, the main solo
                // status again (through literal id 10), the force-off state of channel selectors,
                // a literal id 5 with both members 0, and the rec-arm state.
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaChannelTouchAndAss_SC_SOLO, (ushort)EnumSelectOnSwitchMembersSVs.VcaChannelTouchAndAss_SC_SOLO, (ushort)EnumSelectOnSwitchMembersSVs.VcaChannelTouchAndAss_SC_SOLO, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)10, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaChSelectorsForceOffState, (ushort)EnumSelectOnSwitchMembersSVs.VcaChSelectorsForceOffState, (ushort)EnumSelectOnSwitchMembersSVs.VcaChSelectorsForceOffState, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)5, (ushort)0, (ushort)0, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaSoloRecArmWorldStatus, (ushort)EnumSelectOnSwitchMembersSVs.RecArmSafe, (ushort)EnumSelectOnSwitchMembersSVs.RecArmSafe, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
            }

            // A final pass colours each OLED and links its VU bars. It reads DataA from the slot's
            // VCA data block held by the surface.
            for (ushort OledBarCount = 0; OledBarCount < NumberOfMultiChannelSlots; OledBarCount++)
            {
                // When that DataA byte is 0xFF the OLED is drawn all black; any other value gets
                // VCA colours. Either way the same VU meter link is added below, so only the
                // colours differ.
                if (MySurfaceDM.VcaDataBlock[OledBarCount].Data[(ushort)StateVariableIDs.OLedSvIds.DataA] != 0xFF)
                {
                    // UserOption_VCAColour equal to 1 selects the VCAColour and VCATextColour
                    // arrays; any other value uses the no-colour arrays. In both cases the third
                    // brush is black.
                    if (MySurfaceDM.UserOption_VCAColour == 1)
                    {
                        // The value 3 passed here is one of the two values UpdateVCAOleds tests on
                        // the OLED's DataZBusMode before it refreshes VCA colours.
                        OledArray[OledBarCount].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 3, VCAColour[OledBarCount], VCATextColour[OledBarCount], System.Windows.Media.Brushes.Black);
                    }
                    else
                    {
                        OledArray[OledBarCount].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 3, VCANoColour[OledBarCount], VCATextNoColour[OledBarCount], Brushes.Black);
                    }
                    FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, VcaControllerNames[1 + OledBarCount], (ushort)StateVariableIDs.OLedSvIds.DataA, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
                else
                {
                    OledArray[OledBarCount].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 3, Brushes.Black, Brushes.Black, Brushes.Black);
                    FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, VcaControllerNames[1 + OledBarCount], (ushort)StateVariableIDs.OLedSvIds.DataA, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
            }
            // Closes the VCA fader set after all fader, switch and OLED links have been added.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }

        /*********************************************************************/
        /*********************************************************************/
        private void createAssignmentAndRunBusVcaFaderSetExtracted()
        {
            /// 075 Faders classic view
            for (ushort FaderNumberCount = 0; FaderNumberCount < NumberOfMultiChannelSlots; FaderNumberCount++)
            {
                // Here each VCA state variable id is offset by the selected bus property. For
                // example, a SelectedBusProperty of 2 binds the fader to VcaBusMeterFaderLevel +
                // 2, so the faders follow the bus currently chosen in the bus bar view.
                FaderLayerAssignment.AddAssignment(LayerFaderNames[FaderNumberCount], VcaControllerNames[1 + FaderNumberCount], (ushort)(StateVariableIDs.VcaControllerSvIds.VcaBusMeterFaderLevel + MySurfaceDM.BusBarMultiInfo.SelectedBusProperty), (ushort)EnumVCAFaderMembersSVs.ChannelGain, (ushort)EnumVCAMeterMembersSVs.Fader, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
            }

            for (ushort OledCount = 0; OledCount < NumberOfMultiChannelSlots; OledCount++)
            {
                // Select binding matches the plain VCA set: DataI of VCA n + 1 into
                // ChannelSelectSw01 + n on this controller.
                FaderLayerAssignment.AddAssignment(Name, VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.OLedSvIds.DataI, ushort.MaxValue, (ushort)(StateVariableIDs.LayerCtlSvIds.ChannelSelectSw01 + OledCount), Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                // HotStatus comes from the bus button/pan-on state variable, offset by the same
                // selected bus property as the fader.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)(StateVariableIDs.VcaControllerSvIds.VcaBusButtonPanOn + MySurfaceDM.BusBarMultiInfo.SelectedBusProperty), (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.HotStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaShiftAssertStatus, (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.VcaShiftAssertStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaSelectorAssertStatus, (ushort)0, (ushort)EnumSelectOnSwitchMembersSVs.VcaSelectorAssertStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)StateVariableIDs.VcaControllerSvIds.VcaMainSoloStatus, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, (ushort)EnumSelectOnSwitchMembersSVs.VcaMainSoloStatus, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);

                // Unlike the plain VCA set, each solo switch gets a single link: literal state
                // variable id 18 into the touch/assign solo member.
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[OledCount], VcaControllerNames[1 + OledCount], (ushort)18, (ushort)EnumSelectOnSwitchMembersSVs.VcaChannelTouchAndAss_SC_SOLO, (ushort)EnumSelectOnSwitchMembersSVs.VcaChannelTouchAndAss_SC_SOLO, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
            }

            // The selected bus property is read once here. Its mode sets one colour, passed as the
            // third brush for every OLED in place of the black used by the plain VCA set.
            ushort selectedBusProperty = MySurfaceDM.BusBarMultiInfo.SelectedBusProperty;
            StateVariableIDs.OutputChannelBusModes BusModeSelected = GetBusMode(selectedBusProperty);

            switch (BusModeSelected)
            {
                case StateVariableIDs.OutputChannelBusModes.MULTICHANNEL_MODE:
                    BusColor = System.Windows.Media.Brushes.DodgerBlue;
                    break;
                case StateVariableIDs.OutputChannelBusModes.TRACK_MODE:
                    BusColor = System.Windows.Media.Brushes.Magenta;
                    break;
                case StateVariableIDs.OutputChannelBusModes.BUS_POINTER_MODE:
                    BusColor = System.Windows.Media.Brushes.Yellow;
                    break;
                // Any mode other than the three named ones leaves the bus colour black.
                default:
                    //MODE_3
                    BusColor = System.Windows.Media.Brushes.Black;
                    break;
            }
            

            // Colours and links each OLED, with DataA of 0xFF again meaning an all-black OLED.
            // This set uses the coloured VCA arrays without checking UserOption_VCAColour.
            for (ushort OledBarCount = 0; OledBarCount < NumberOfMultiChannelSlots; OledBarCount++)
            {
                if (MySurfaceDM.VcaDataBlock[OledBarCount].Data[(ushort)StateVariableIDs.OLedSvIds.DataA] != 0xFF)
                {
                    // The value 14 here is the second value UpdateVCAOleds accepts. That lets a
                    // later VCA colour refresh keep this bus-tinted layout.
                    OledArray[OledBarCount].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 14, VCAColour[OledBarCount], VCATextColour[OledBarCount], BusColor);

                    FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, VcaControllerNames[1 + OledBarCount], (ushort)StateVariableIDs.OLedSvIds.DataA, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);


                    // Only OLEDs whose DataA is not 0xFF get the pan link to the monitor mode
                    // controller of this process's side. A process name matching neither side adds
                    // none.
                    if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                    {
                        FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, LeftMonitorModeControllerName, (ushort)StateVariableIDs.LayerCtlSvIds.SystemSelectStatus, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    }
                    else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                    {
                        FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, RightMonitorModeControllerName, (ushort)StateVariableIDs.LayerCtlSvIds.SystemSelectStatus, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, (ushort)StateVariableIDs.OutputChannelSvIds.Mix_Pan, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                    }
                }
                else
                {
                    // The 0xFF case paints all three brushes black but still links the VU bars, so
                    // meter data keeps flowing to the blank OLED.
                    OledArray[OledBarCount].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, 14, Brushes.Black, Brushes.Black, Brushes.Black);
                    FaderLayerAssignment.AddAssignment(OledArray[OledBarCount].Name, VcaControllerNames[1 + OledBarCount], (ushort)StateVariableIDs.OLedSvIds.DataA, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, (ushort)EnumOLedMembersSVs.VU_Meter_Light_Bars, Message.eConnectionControlCodes.SERIAL_CODES_AND_CONNECTION_CLOSED, Message.eEventMode.BLOCKING_EVENT);
                }
            }
            // Closes the bus VCA set once every link has been added.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }

        /*********************************************************************/
        /*********************************************************************/
        public void updateSelectSwitches(ushort NewSwitchNumber, bool fromCustom = false)
        {
            // The switch that is lit is shifted by the custom screen offset, but SelectedIndex
            // stores the unshifted number. For example, NewSwitchNumber 2 with ScreenOffsett 4 on
            // a left custom screen lights switch 6 and records 2.
            int scrollIndex = NewSwitchNumber;
            int selectedOffset = MySurfaceDM.ScreenOffsett;
            // The offset applies only when the custom screen is on the left and the call does not
            // come from the custom view. Otherwise the switch number is used as is.
            if(!MySurfaceDM.CustomScreenSideIsLeft ) selectedOffset = 0;
            if(fromCustom) selectedOffset = 0;
            // In normal mode every switch is turned off before the new one is lit, so only one
            // select light is on.
            if (MySurfaceDM.CueRippleParameterSelectFlag == false)
            {
                /****************************************************************/
                for (int switchCounter = 0; switchCounter < NumberOfMultiChannelSlots; switchCounter++)
                {
                    SelectSwitchArray[switchCounter].updateSwitchStatus((byte)OffSingleColour);
                }
                SelectSwitchArray[scrollIndex + selectedOffset].updateSwitchStatus((byte)OnSelectColour);
            }
            else
            {
                // In ripple select mode the other switches are left as they are and only the new
                // one is lit in the ripple colour. Earlier ripple selections therefore stay lit.
                SelectSwitchArray[scrollIndex + selectedOffset].updateSwitchStatus((byte)OnRippleSelectColour);
            }

            SelectedIndex = (ushort)scrollIndex;
            // Selecting a channel switch clears any select on the master fader object. The
            // null-conditional calls skip this when the surface or its master fader is absent.
            MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();

        }

        /*********************************************************************/
        /*********************************************************************/
        public void updateSelectVcaSwitches(ushort NewSwitchNumber)
        {
            // The VCA variant uses no screen offset: it turns all switches off, lights the given
            // index in the VCA select colour and records it.
            int scrollIndex = NewSwitchNumber;
            for (int switchCounter = 0; switchCounter < NumberOfMultiChannelSlots; switchCounter++) SelectSwitchArray[switchCounter].updateSwitchStatus((byte)OffSingleColour);
            SelectSwitchArray[scrollIndex].updateSwitchStatus((byte)OnVcaSelectColour);
            SelectedIndex = (ushort)scrollIndex;
            MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();
        }
        /*********************************************************************/
        /*********************************************************************/
        public void ClearSelectedSwitch()
        {
            // While the VCA popout is active this does nothing, so the current select light and
            // SelectedIndex are kept.
            if (VCA_PopoutActive == false)
            {
                for (int switchCounter = 0; switchCounter < NumberOfMultiChannelSlots; switchCounter++) SelectSwitchArray[switchCounter].updateSwitchStatus((byte)OffSingleColour);
                // After all switches are turned off, SelectedIndex is set to 0xFF rather than to
                // any switch number.
                SelectedIndex = 0xFF;
                MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();
            }
        }

        /// <summary>
        /// Clears the same way as ClearSelectedSwitch, but ignores VCA_PopoutActive and leaves the
        /// master fader's selects untouched.
        /// </summary>
        public void clearSelectedVcaSwitch()
        {
            for (int switchCounter = 0; switchCounter < NumberOfMultiChannelSlots; switchCounter++) SelectSwitchArray[switchCounter].updateSwitchStatus((byte)OffSingleColour);
            SelectedIndex = 0xFF;
        }
        /*********************************************************************/
        /*********************************************************************/
        public void SetallEncoderstoBlank()
        {
            // Puts both the lower and right encoder controllers into blank mode, passing null as
            // the second argument.
            MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.BLANK_MODE, null);
            MySurfaceDM.RightEncoderCtrl.setEncoderModes(EncoderControllerModes.BLANK_MODE, null);
        }
        /*********************************************************************/
        /*********************************************************************/
        public void SwapControls(ushort layerOffset)
        {
            // Only a running controller reflects the swap state. When it is not running the swap
            // state variable is forced back to 0 and the switch light is not changed.
            if (RunningFlag)
            {

                // A swap value of 1 lights the switch and asks the multichannel window to show
                // swap on; any other value turns both off. The window update goes through
                // BeginInvoke, so it runs later on the dispatcher thread and this method does not
                // wait for it.
                if (SwapSv.Data == 1)
                {
                    SwapSw.updateSwitchStatus((byte)SwitchColours.On);
                    MySurfaceDM.Dispatcher.BeginInvoke(new Etype_MainSurface.MultiChannelView.UpdateSwapWindow(MySurfaceDM.MyMultiChannelWindow.SwapWindowUpdate), true, 1, 2);
                }
                else
                {
                    SwapSw.updateSwitchStatus((byte)SwitchColours.OFF);
                    MySurfaceDM.Dispatcher.BeginInvoke(new Etype_MainSurface.MultiChannelView.UpdateSwapWindow(MySurfaceDM.MyMultiChannelWindow.SwapWindowUpdate), false, 1, 2);
                }

                // The bus bar view gets the raw swap value through a synchronous Invoke, so this
                // call blocks until that view's dispatcher has applied it.
                MySurfaceDM.BusBarMultiInfo.Dispatcher.Invoke(() =>
                {
                    MySurfaceDM.BusBarMultiInfo.SetSwap(SwapSv.Data);
                });
            }
            else
            {
                SwapSv.Data = 0;
            }
        }
        /*********************************************************************/
        /*********************************************************************/
        void ShiftFunction(ushort layerOffset)
        {
            // Each call flips IsShiftOn; the layerOffset argument does not affect the result.
            if (!IsShiftOn)
            {
                IsShiftOn = true;
            }
            else
            {
                IsShiftOn = false;
            }

        }
        /*********************************************************************/
        /*********************************************************************/
        public void UpdateVCAOleds(ushort VCAnum)
        {
            // Refreshes one VCA OLED's colours and text. It reads the OLED's DataZBusMode switch
            // value and acts only when that value is 3 or 14, the values passed by the plain and
            // bus VCA set builders.
            StateVars Sv;
            OledArray[VCAnum].SvMap.TryGetValue(StateVariableIDs.OLedSvIds.DataZBusMode, out Sv);

            if (((StateVarsSwitch)Sv).Data == 3 || ((StateVarsSwitch)Sv).Data ==14)
            {
                // Colour choice repeats the VCA set builder: DataA of 0xFF gives all black,
                // otherwise the user colour option picks coloured or no-colour arrays. The data
                // value 3 or 14 is passed back unchanged, and the third brush here is always
                // black.
                if (MySurfaceDM.VcaDataBlock[VCAnum].Data[(ushort)StateVariableIDs.OLedSvIds.DataA] != 0xFF)
                {
                    if (MySurfaceDM.UserOption_VCAColour == 1)
                    {
                        OledArray[VCAnum].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, ((StateVarsSwitch)Sv).Data, VCAColour[VCAnum], VCATextColour[VCAnum], System.Windows.Media.Brushes.Black);
                    }
                    else
                    {
                        OledArray[VCAnum].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, ((StateVarsSwitch)Sv).Data, VCANoColour[VCAnum], VCATextNoColour[VCAnum], Brushes.Black);
                    }
                }
                else
                {
                    OledArray[VCAnum].updateVCATextColours((ushort)StateVariableIDs.OLedSvIds.DataZBusMode, ((StateVarsSwitch)Sv).Data, Brushes.Black, Brushes.Black, Brushes.Black);
                }

                // Sv is reused to fetch the OLED's DataZ string state variable. That string is
                // re-sent so the OLED redraws its text with the colours just set.
                OledArray[VCAnum].SvMap.TryGetValue(StateVariableIDs.OLedSvIds.DataZ, out Sv);
                // Create a Spoof Message so that the Oled will display the VCA Text
                SpoofString t = new SpoofString(OledArray[VCAnum]);

                // The spoof's server is set to the OLED's own handle on both sides, so the message
                // comes from the OLED to itself for its DataZ variable.
                t.SetServer(OledArray[VCAnum].Handle, (ushort)StateVariableIDs.OLedSvIds.DataZ, OledArray[VCAnum].Handle);
                t.Data = ((StateVarsString)Sv).Data;
                t.SpoofData();
                // SpoofData must run after Data is assigned and before SendSpoof, so that the
                // current DataZ text is what gets sent.
                t.SendSpoof();
            }
        }

        /*********************************************************************/
        /*********************************************************************/
            public void ChannelOpen_Function(ushort SvID)
        {
            // SvIDOffset is the distance of SvID from SelectAutoSw. It picks both the hardware
            // array and the switch in it: offset 11 gives array 1 and switch 11 % 8 = 3, while
            // offset 5 gives array 0 and switch 5.
            int SvIDOffset = (int)SvID - ((ushort)StateVariableIDs.LayerCtlSvIds.SelectAutoSw);
            StateVars SVs = getSV(SvID);
            // The switch's current state decides the new light: a status of 0 sends the open
            // colour, any other value sends the off colour. Each call therefore sends the opposite
            // of what the state variable holds.
            byte SelectSwitchStatus = ((StateVarsSwitch)SVs).Data;
            // The packet is command, sub-command, switch index and light value. The index and
            // value slots are filled below through ComCmdStDataMSGIndOffset and
            // ComCmdStDataMSGOp0Offset.
            byte[] Packet = new byte[] { (byte)SerialComms_Commands.HW_COMMAND, (byte)SerialComms_Commands.INDEXED_LAYER_CONTROLLER_SWITCH_ON_OFF, 0, (byte)OffChannelOpen };
            //  Select_SW_ARRAY[0-7]
            Packet[ComCmdStDataMSGIndOffset] = (byte)(SvIDOffset % 8);

            if (SelectSwitchStatus == 0)
            {
                Packet[ComCmdStDataMSGOp0Offset] = (byte)OnChannelOpen;
            }
            else
            {
                Packet[ComCmdStDataMSGOp0Offset] = (byte)OffChannelOpen;
            }

            ushort SelectedArray = 0;
            // Any offset of 8 or more goes to array 1, so offsets beyond 15 also land there with
            // their index taken modulo 8.
            if (SvIDOffset >= 8) SelectedArray = ((ushort)1);

            

            // Sends the packet through the surface's USB write to the chosen array.
            MySurfaceDM.CallUsbWriteFunction(SelectedArray, Packet);
        }

        /*********************************************************************/
        /*********************************************************************/
        public override void HardwareCallback(int Type, int Index, float Data)
        {
            // Switch events are accepted and ignored here; only range events from the layer faders
            // are handled.
            switch (Type)
            {
                case GalritraMainSurface_H.GALRITRA_HDWR_SWITCH_EVENT:
                    break;//end case;
                case GalritraMainSurface_H.GALRITRA_HDWR_RANGE_EVENT:
                    /*************************************************/
                    /* Layer Faders                                  */
                    /*************************************************/
                    if (MySurfaceDM.UserOption_FaderDisplaySv.Data == 1)
                    {
                        // When UserOption_FaderDisplaySv is 1 the incoming dB value is stored for
                        // the fader at Index. No display happens here; ProcessFaderValues picks it
                        // up later.
                        NewFaderdBsValues[Index] = Data;
                    }
                    else
                    {
                        // With the display option off, Min_dBs is stored instead.
                        // ProcessFaderValues then formats it as a number, since it is not below
                        // Min_dBs, so the OLED shows the minimum level rather than the real fader
                        // position.
                        NewFaderdBsValues[Index] = (float)DspDriver.Min_dBs;
                    }
                    break;//end case;
            }//End Of Switch            
        }

        /*********************************************************************/
        /*********************************************************************/
        public void ProcessFaderValues()
        {
            // Called after HardwareCallback has filled NewFaderdBsValues. Only faders whose new
            // value differs from CurrentFaderdBsValues are redrawn, and the current value is
            // updated first so each change is written once.
            for (int FaderNumberCount = 0; FaderNumberCount < NumberOfLayerFaders; FaderNumberCount++)
            {
                if (NewFaderdBsValues[FaderNumberCount] != CurrentFaderdBsValues[FaderNumberCount])
                {
                    CurrentFaderdBsValues[FaderNumberCount] = NewFaderdBsValues[FaderNumberCount];
                    // A value of exactly 10000 writes an empty string to the OLED's DataD text.
                    if (CurrentFaderdBsValues[FaderNumberCount] == 10000f)
                    {
                        OledArray[FaderNumberCount].updateTextData((ushort)StateVariableIDs.OLedSvIds.DataD, "");
                    }
                    else
                        if (CurrentFaderdBsValues[FaderNumberCount] < DspDriver.Min_dBs)
                    {
                        // Values below Min_dBs show the infinity text instead of a number.
                        OledArray[FaderNumberCount].updateTextData((ushort)StateVariableIDs.OLedSvIds.DataD, "∞ dBs");
                    }
                    else
                    {
                        // Other values are shown with one decimal place; for example -12.34 is
                        // written as "-12.3dBs" and 0 as "0.0dBs".
                        OledArray[FaderNumberCount].updateTextData((ushort)StateVariableIDs.OLedSvIds.DataD, String.Format("{0:0.0}dBs", CurrentFaderdBsValues[FaderNumberCount]));
                    }
                }
            }
        }
    }//End Of Channel Controller Class;
}//end of name space
