/*
 * Builds the assignment sets that tie the multi-channel layer's faders, on, solo and select
 * switches and OLED displays to input channels, a bus or VCA controllers, and handles the select,
 * swap, channel-open and fader-readout updates for the same layer. The three assignment builders
 * all queue AddAssignment entries into the shared FaderLayerAssignment set, colour the OLEDs from
 * the bus mode or VCA state, and end by passing that set to AddAssignment_Status_to_Set. The
 * select-switch methods share SelectSwitchArray and SelectedIndex, light at most one switch and
 * clear the master fader selects. Fader levels arrive through HardwareCallback into
 * NewFaderdBsValues and reach the OLEDs only when ProcessFaderValues later compares them against
 * CurrentFaderdBsValues.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Galritra.Data;
using Message = Galritra.Messages.Message;

using System.Windows;

namespace Galritra.Objects
{
    using Etype_MainSurface;
    using static StateVariablesIds.StateVariableIDs;

    public partial class LayerControllerObj : SurfaceObject
    {
        #region AsignmentsForMultiChannel
        /// <summary>
        /// Fills FaderLayerAssignment so that each layer fader i controls input channel
        /// StartingChannelNumber + i on bus BusNumber, in three passes: fader and pan, then text,
        /// on and solo switches, then OLEDs. The channel's mapping flag is read in every pass, and
        /// a DoNotMap channel falls back to its own unmapped channel name in each one.
        /// StartingChannelNumber + NumberOfLayerFaders - 1 must stay inside SystemInputChannelNames
        /// and the mapping tables.
        /// </summary>
        private void createAssRevFollowBusRunFaderSetExtracted(int BusNumber, int StartingChannelNumber, OutputOutputMappingObj OpMapping, InputOutputMappingObj Mapping)
        {
            ushort i;

            // For example, with StartingChannelNumber 16, fader 0 handles channel 16 and fader 3
            // handles channel 19.
            for (i = 0; i < BaseObject.NumberOfLayerFaders; i++)
            {
                // Set the faders to control the channels, taking mapping into account
                if (Mapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) != ChannelModeTypeFlags.DoNotMap)
                {
                    // A VCA-mode bus gets no bus gain or pan links. The fader goes to item 646 on
                    // the unmapped channel name, the same target the DoNotMap branch below uses.
                    if (GetBusMode(BusNumber) == OutputChannelBusModes.VCA)
                    {
                        // Over-ride to Channel Mode
                        FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingChannelNumber], 646, 65535, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    }
                    else
                    {
                        // In the other bus modes the fader, pan and on-switch links use the mapped
                        // channel returned by getMappedInputChannel, not the raw index used in the
                        // VCA and DoNotMap branches.
                        FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusGainSvArray[BusNumber], 1, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                        // The pan array is indexed by BusNumber >> 1, so two adjacent buses share
                        // one entry: buses 4 and 5 both use BusPanSvArray[2].
                        FaderLayerAssignment.AddAssignment(PanToBusNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusPanSvArray[BusNumber >> 1], 0, 1, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                        FaderLayerAssignment.AddAssignment(PanToBusNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusOnSvArray[BusNumber], 65535, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                        // PanToBusNames[i] therefore carries three links to the same mapped
                        // channel: bus pan, bus on and bus gain, each with its own final numeric
                        // argument.
                        FaderLayerAssignment.AddAssignment(PanToBusNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusGainSvArray[BusNumber], 65535, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    }
                }
                else
                {
                    // Channel Disabled - Map to the channels
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingChannelNumber], 646, 65535, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
            }

            // This second pass must cover the same fader range as the first, because it indexes
            // the same name arrays by i.
            for (i = 0; i < BaseObject.NumberOfLayerFaders; i++)
            {
                // Map the Text Faders to their respective buses
                if (Mapping.getMappedInputChannelFlag((ushort)(i + StartingChannelNumber)) != ChannelModeTypeFlags.DoNotMap)
                {
                    // The bus is looked up as an output at BusNumber + MaxMixChannels through
                    // OpMapping, and its scroll-order name feeds the layer's own item 291 + i. For
                    // example, fader 2 writes to 293.
                    FaderLayerAssignment.AddAssignment(this.Name, getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), 596, 65535, (ushort)(291 + i), Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                    // Map the On Switches on the little faders.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), 429, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    // The on switch takes one link from the bus's scroll-order name and one from
                    // its system output name, then two links from the mapped input channel's
                    // bus-on value.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getSystemOutputChannelNames(OpMapping.getMappedOutputChannel((ushort)(BusNumber + MaxMixChannels))), 432, 6, 6, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusOnSvArray[BusNumber], 7, 7, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], (ushort)BusOnSvArray[BusNumber], 0, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    
                    // Solo Switches
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(StartingChannelNumber + i))], 647, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
                else
                {
                    // Disabled Channel - redirect the On Switch to show the same as channel.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[i + StartingChannelNumber], 647, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
            }

            // The bus mode is read again here, after both loops, to pick the colour pair used for
            // every mapped OLED in the next loop. Every case uses a black background, and only the
            // text colour varies.
            OutputChannelBusModes BusMode = GetBusMode(BusNumber);
            switch (BusMode)
            {
                case OutputChannelBusModes.Mono:
                    BusTextColour = Brushes.DodgerBlue;
                    BusBackgroundColour = Brushes.Black;
                break;
                case OutputChannelBusModes.VCA:
                    BusTextColour = Brushes.Magenta;
                    BusBackgroundColour = Brushes.Black;
                break;
                case OutputChannelBusModes.Return:
                    BusTextColour = Brushes.Yellow;
                    BusBackgroundColour = Brushes.Black;
                break;
                default:
                    BusTextColour = Brushes.Black;
                    BusBackgroundColour = Brushes.Black;
                break;
            }

            // Each OLED follows the mapping flag of the same channel as fader BaseOleds, so the
            // displays always match the fader pass above.
            for (ushort BaseOleds = 0; BaseOleds < BaseObject.NumberOfLayerFaders; BaseOleds++)
            {
                if (Mapping.getMappedInputChannelFlag((ushort)(BaseOleds + StartingChannelNumber)) != ChannelModeTypeFlags.DoNotMap)
                {
                    // Both OLED links come from the mapped input channel. They differ only in the
                    // source item (1 or 0) and the target (15 or 2).
                    FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(BaseOleds + StartingChannelNumber))], 1, 15, 15, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, SystemInputChannelNames[Mapping.getMappedInputChannel((ushort)(BaseOleds + StartingChannelNumber))], 0, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                    // The side-monitor link depends on the follow mode and on which surface
                    // process is running. A process name that matches none of the four left or
                    // right names adds no side-monitor link.
                    if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                    {
                        // Map the side monitoring Oled
                        if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                            FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, LeftMonitorModeControllerName, 1, 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                        else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                            FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, RightMonitorModeControllerName, 1, 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    }
                    else
                    {
                        // Map the side monitoring Oled
                        if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                            FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, Globals.STR_AudioDeviceName, (ushort)(133 + BusNumber), 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                        else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                            FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, Globals.STR_AudioDeviceName, (ushort)(133 + BusNumber), 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    }

                    // Mapped OLEDs are recoloured with the bus-mode brushes chosen above, passing
                    // 15 as the second argument. Disabled ones below use updateTextColours with 11
                    // instead.
                    OledArray[BaseOleds].updateBusextColours(6, 15, BusBackgroundColour, BusTextColour);
                }
                else
                {
                    // A DoNotMap channel's OLED reads item 649 from the unmapped channel name, and
                    // no side-monitor link is added for it.
                    FaderLayerAssignment.AddAssignment(OledArray[BaseOleds].Name, SystemInputChannelNames[BaseOleds + StartingChannelNumber], 649, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    OledArray[BaseOleds].updateTextColours(6, 11);
                }
            }
            // Called once, after every AddAssignment call in all three passes, with the shared set
            // passed by reference.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment);
        }

        /// <summary>
        /// Points every multi-channel slot at a VCA controller. Slot i always uses
        /// VcaControllerNames[1 + i], so slot 0 reads entry 1, and the array must hold
        /// NumberOfMultiChannelSlots + 1 names. This method does not consult any bus or mapping.
        /// </summary>
        private void createAssignmentAndRunVcaFaderSetExtracted()
        {
            // Assign the controller below to 'Fader' on the layer
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // Fader items use fixed source IDs (here 3) on the VCA controller, unlike the
                // bus-VCA variant, which offsets them by the selected bus.
                FaderLayerAssignment.AddAssignment(LayerFaderNames[i], VcaControllerNames[1+i], 3, 1, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
            }

            // Grab Text Line 3 from Buses, enable VCA select switches and map onoff controls
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // Source item 17 of each VCA controller is written into the layer's own item 291 +
                // i, the same target range the bus builder uses for its text.
                FaderLayerAssignment.AddAssignment(this.Name, VcaControllerNames[1+i], 17, 65535, (ushort)(291 + i), Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                // Map the On Switches on the little faders.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 2, 0, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                // The on switch gathers five links from its VCA controller (items 2, 8, 9, 12 and
                // 16), and the solo switch below gathers another five.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 8, 0, 4, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 9, 0, 7, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 12, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 16, 6, 6, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                // Solo Switches
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 4, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 10, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 7, 4, 4, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 5, 0, 0, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 6, 1, 1, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
            }

            // Grab VCA Text name lines and Update the name line on the layer, to match colour of the vca.
            // Don't bother updating the colours of the text. It says Not Used when there is no assignment.
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // A first data byte of 255 in the slot's VCA data block marks the slot as empty.
                // Such a slot is painted all black, but still receives the same OLED text link.
                if (MySurfaceDM.VcaDataBlock[i].Data[0] != 255)
                {
                    // The user option picks between the colour arrays and the "NoColour" arrays.
                    // Both branches pass 3 as the side value and a black third brush.
                    if (MySurfaceDM.UserOption_VCAColour == 1)
                    {
                        OledArray[i].updateVCATextColours(6, 3, VCAColour[i], VCATextColour[i], Brushes.Black);
                    }
                    else
                    {
                        OledArray[i].updateVCATextColours(6, 3, VCANoColour[i], VCATextNoColour[i], Brushes.Black);
                    }
                    FaderLayerAssignment.AddAssignment(OledArray[i].Name, VcaControllerNames[1+i], 0, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
                else
                {
                    // Empty slot: all three brushes are black, so nothing the OLED shows stands
                    // out.
                    OledArray[i].updateVCATextColours(6, 3, Brushes.Black, Brushes.Black, Brushes.Black);
                    FaderLayerAssignment.AddAssignment(OledArray[i].Name, VcaControllerNames[1+i], 0, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
            }


            // Commits after all three loops, like the other builders.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment);
        }

        /// <summary>
        /// Variant of the VCA builder in which every slot reads the controller items for the bus
        /// chosen in BusBarMultiInfo.SelectedBusProperty. The selected bus is read in the first two
        /// loops and again before colouring, so it must not change during the call.
        /// </summary>
        private void createAssignmentAndRunBusVcaFaderSetExtracted()
        {
            // Assign the controller below to 'Fader' on the layer.  Map to the Selected Bus Number
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // The source item is 20 + the selected bus. For example, bus 3 gives item 23 on
                // each VCA controller.
                FaderLayerAssignment.AddAssignment(LayerFaderNames[i], VcaControllerNames[1+i], (ushort)(20 + MySurfaceDM.BusBarMultiInfo.SelectedBusProperty), 1, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
            }

            // Grab Text Line 3 from Buses, enable VCA select switches and map onoff controls
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // The text link is the same as in the plain VCA builder. Only the fader, on-switch
                // and solo sources differ.
                FaderLayerAssignment.AddAssignment(this.Name, VcaControllerNames[1+i], 17, 65535, (ushort)(291 + i), Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                // Map the On Switches on the little faders.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], (ushort)(90 + MySurfaceDM.BusBarMultiInfo.SelectedBusProperty), 0, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 8, 0, 4, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 9, 0, 7, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], VcaControllerNames[1+i], 12, 5, 5, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                // Solo Switches
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], VcaControllerNames[1+i], 18, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
            }

            // Grab VCA Text name lines and Update the name line on the layer, to match colour of the vca.
            // Don't bother updating the colours of the text. It says Not Used when there is no assignment.
            // Also get the Bus Colour

            ushort i_bus = (ushort)MySurfaceDM.BusBarMultiInfo.SelectedBusProperty;
            // The selected bus's mode picks one BusColor, which is passed as the third brush to
            // every occupied slot's OLED.
            OutputChannelBusModes BusMode = GetBusMode(i_bus);

            switch (BusMode)
            {
                case OutputChannelBusModes.Mono:
                    BusColor = Brushes.DodgerBlue;
                    break;
                case OutputChannelBusModes.VCA:
                    BusColor = Brushes.Magenta;
                    break;
                case OutputChannelBusModes.Return:
                    BusColor = Brushes.Yellow;
                    break;
                default:
                    BusColor = Brushes.Black;
                    break;
            }

            // Occupied slots use side value 14 and the plain VCA colour arrays regardless of
            // UserOption_VCAColour. This differs from the VCA builder, which uses side value 3 and
            // honours that option.
            for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                if (MySurfaceDM.VcaDataBlock[i].Data[0] != 255)
                {
                    // Unlike the plain VCA builder, occupied slots here also get a side-monitor
                    // link, chosen by the same left and right process-name test as the bus
                    // builder.
                    OledArray[i].updateVCATextColours(6, 14, BaseObject.VCAColour[i], BaseObject.VCATextColour[i], BusColor);
                    FaderLayerAssignment.AddAssignment(OledArray[i].Name, BaseObject.VcaControllerNames[1+i], 0, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);

                    // Map the side monitoring Oled
                    if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                        FaderLayerAssignment.AddAssignment(OledArray[i].Name, LeftMonitorModeControllerName, 1, 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                    else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName || MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                        FaderLayerAssignment.AddAssignment(OledArray[i].Name, RightMonitorModeControllerName, 1, 3, 3, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
                else
                {
                    // Empty slots get all-black brushes and no side-monitor link.
                    OledArray[i].updateVCATextColours(6, 14, Brushes.Black, Brushes.Black, Brushes.Black);
                    FaderLayerAssignment.AddAssignment(OledArray[i].Name, BaseObject.VcaControllerNames[1+i], 0, 2, 2, Message.eConnectionControlCodes.Assignment, Message.eEventMode.NONE);
                }
            }

            AddAssignment_Status_to_Set(ref FaderLayerAssignment);
        }

        #endregion AsignmentsForMultiChannel

        /// <summary>
        /// Select or deselect switches - Controlled from the Control Layer
        /// </summary>
        /// <param name="NewSwitchNumber"></param>
        public void updateSelectSwitches(ushort NewSwitchNumber, bool fromCustom = false)
        {
            // Lights one select switch for channel NewSwitchNumber, shifted by the screen offset
            // only when the custom screen side is on the left and the call is not from the custom
            // layer. For example, offset 8 with switch 2 lights array entry 10. Switch + Offset
            // must be a valid SelectSwitchArray index.
            int Switch = NewSwitchNumber;
            int Offset = MySurfaceDM.ScreenOffsett;

            if (!MySurfaceDM.CustomScreenSideIsLeft) Offset = 0;       // If the switch is on the right hand side, disable the offset
            if (fromCustom) Offset = 0;                                // If selected from the custom layer flush switches first

            // In normal mode every slot is reset to OffSingleColour before the new one is lit. In
            // cue-ripple parameter select mode, the other switches are left as they are and the
            // target is lit in the ripple colour.
            if (!MySurfaceDM.CueRippleParameterSelectFlag)
            {
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                    SelectSwitchArray[i].updateSwitchStatus((byte)OffSingleColour);

                SelectSwitchArray[Switch + Offset].updateSwitchStatus((byte)OnSelectColour);
            }
            else
            {
                SelectSwitchArray[Switch + Offset].updateSwitchStatus((byte)OnRippleSelectColour);
            }
            // SelectedIndex keeps the unshifted switch number, not the array index that was lit.
            SelectedIndex = (ushort)Switch;


            // The null-conditional chain skips clearing the master selects when the device manager
            // or its master fader object is absent.
            MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();
        }

        /// <summary>
        /// Select or deselect VCA switches - Controlled from the Control Layer
        /// </summary>
        /// <param name="NewSwitchNumber"></param>
        public void updateSelectVcaSwitches(ushort NewSwitchNumber)
        {
            // VCA version: no screen offset and no ripple mode. All slots are cleared and
            // NewSwitchNumber is lit directly, so it must be below the array length.
            int Switch = NewSwitchNumber;

            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                SelectSwitchArray[i].updateSwitchStatus((byte)OffSingleColour);

            SelectSwitchArray[Switch].updateSwitchStatus((byte)OnVcaSelectColour);

            SelectedIndex = (ushort)Switch;

            MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();
        }

        /// <summary>
        /// Clear Switches - Controlled from the Control Layer
        /// </summary>
        public void ClearSelectedSwitch()
        {
            // While the VCA popout is active the call does nothing, leaving the switches,
            // SelectedIndex and the master selects untouched.
            if (VCA_PopoutActive == false)
            {
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                    SelectSwitchArray[i].updateSwitchStatus((byte)OffSingleColour);
                // 255 is stored in place of a slot index once every switch is off.
                SelectedIndex = 255;
                MySurfaceDM?.MasterFaderObject?.ClearAllMasterSelects();
            }
        }
        /// <summary>
        /// Clears the switches and sets SelectedIndex to 255 without checking VCA_PopoutActive and
        /// without clearing the master selects, unlike ClearSelectedSwitch.
        /// </summary>
        public void clearSelectedVcaSwitch()
        {
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                SelectSwitchArray[i].updateSwitchStatus((byte)OffSingleColour);
            SelectedIndex = 255;
        }

        /// <summary>
        /// Set the encoders on the layer controller to Blank
        /// </summary>
        public void SetallEncoderstoBlank()
        {
            // Both the lower and right encoder controllers are set to Blank with the same null, 0,
            // false and empty-string arguments.
            MySurfaceDM.LowerEncoderCtrl.setEncoderModes(EncoderControllerModes.Blank, null, 0, false, "");
            MySurfaceDM.RightEncoderCtrl.setEncoderModes(EncoderControllerModes.Blank, null, 0, false, "");
        }

        /// <summary>
        /// Mirrors the swap state variable onto the swap switch LED and the multi-channel window.
        /// The window update is posted asynchronously on the device manager's dispatcher, while
        /// BusBarMultiInfo.SetSwap runs synchronously on its own dispatcher. When the layer is not
        /// running, the state is forced back to 0 and nothing is updated.
        /// </summary>
        public void SwapControls(ushort layerOffset)
        {
            // Any SwapSv value other than 1 is treated as off: the switch gets 0 and the window
            // gets false, with the same 1 and 2 arguments in both cases.
            if (RunningFlag)
            {
                if (SwapSv.Data == 1)
                {
                    //Code Here to set SwitchLED Up/Down
                    SwapSw.updateSwitchStatus(1);
                    ((System.Windows.Threading.DispatcherObject)MySurfaceDM).Dispatcher.BeginInvoke(
                   new MultiChannelView.UpdateSwapWindow(this.MySurfaceDM.MyMultiChannelWindow.SwapWindowUpdate),
                   System.Windows.Threading.DispatcherPriority.Normal,
                   new object[] { true, 1, 2 });
                }
                else
                {
                    SwapSw.updateSwitchStatus(0);
                    ((System.Windows.Threading.DispatcherObject)MySurfaceDM).Dispatcher.BeginInvoke(
                   new MultiChannelView.UpdateSwapWindow(this.MySurfaceDM.MyMultiChannelWindow.SwapWindowUpdate),
                   System.Windows.Threading.DispatcherPriority.Normal,
                   new object[] { false, 1, 2 });
                }

                // Dispatcher.Invoke blocks until SetSwap has run on the bus bar's thread, so
                // SwapControls does not return before the bus bar has the new value.
                MySurfaceDM.BusBarMultiInfo.Dispatcher.Invoke(new Action(delegate ()
                {
                    MySurfaceDM.BusBarMultiInfo.SetSwap(SwapSv.Data);
                }), null);
            }
            else
            {
                SwapSv.Data = 0;
            }
        }

        /// <summary>
        /// Flips IsShiftOn on each call, so two calls return it to its starting value.
        /// </summary>
        private void ShiftFunction(ushort layerOffset)
        {
            if (IsShiftOn == false)
            {
                IsShiftOn = true;
            }
            else
            {
                IsShiftOn = false;
            }
        }

        public void UpdateVCAOleds(ushort VCAnum)
        {
            StateVars LocalSv = null;
            OledArray[VCAnum].SvMap.TryGetValue((OLedSvIds.OledSide), out LocalSv);

            if (((StateVarsSwitch)LocalSv).Data == 3 || ((StateVarsSwitch)LocalSv).Data == 14)
            {
                // The 255 empty-slot test and the colour-option choice are the same as in the
                // plain VCA builder. Here, though, the stored side value is passed through instead
                // of a fixed 3.
                if (MySurfaceDM.VcaDataBlock[VCAnum].Data[0] != 255)
                {
                    if (MySurfaceDM.UserOption_VCAColour == 1)
                    {
                        OledArray[VCAnum].updateVCATextColours(6, ((StateVarsSwitch)LocalSv).Data, VCAColour[VCAnum], VCATextColour[VCAnum], Brushes.Black);
                    }
                    else
                    {
                        OledArray[VCAnum].updateVCATextColours(6, ((StateVarsSwitch)LocalSv).Data, VCANoColour[VCAnum], VCATextNoColour[VCAnum], Brushes.Black);
                    }
                }
                else
                {
                    OledArray[VCAnum].updateVCATextColours(6, ((StateVarsSwitch)LocalSv).Data, Brushes.Black, Brushes.Black, Brushes.Black);
                }

                // LocalSv is reused: it now holds the OLED's line-2 text state variable, whose
                // current string is copied into a SpoofString addressed to the OLED's own handle
                // and sent.
                OledArray[VCAnum].SvMap.TryGetValue((OLedSvIds.OledTextName_Line2), out LocalSv);
                SpoofString Olocalspoof = new SpoofString(OledArray[VCAnum]);
                Olocalspoof.SetServer(OledArray[VCAnum].Handle, 2, OledArray[VCAnum].Handle);
                Olocalspoof.Data = ((StateVarsString)LocalSv).Data;
                Olocalspoof.SpoofData(); Olocalspoof.SendSpoof();
            }
        }

        /// <summary>
        /// Maps a channel-open state variable to a four-byte USB message. Channel = SvID - 185, the
        /// third byte is channel % 8, and channels 8 and above go to side 1. For example, SvID 196
        /// gives channel 11, byte 3 and side 1.
        /// </summary>
        public void ChannelOpen_Function(ushort SvID)
        {
            int ch = SvID - 185;
            byte Data = ((StateVarsSwitch)getSV(SvID)).Data;
            byte[] OledData = new byte[] { 0x50, 0x04, 0x00, (byte)OffChannelOpen };
            OledData[2] = (byte)(ch % 8);
            // A switch value of 0 sends OnChannelOpen, and any other value sends OffChannelOpen.
            // This overwrites the default placed in the last byte when the array was built.
            if (Data == 0)
            {
                OledData[3] = (byte)OnChannelOpen;
            }
            else
            {
                OledData[3] = (byte)OffChannelOpen;
            }
            ushort side = (ushort)(ch >= 8 ? 1 : 0);

            ((DeviceManager)MySurfaceDM).CallUsbWriteFunction(side, OledData);
        }

        /// <summary>
        /// Only type 1 is handled. It stores the fader dB value for Index, or DspDriver.Min_dBs
        /// when the fader display option is not 1. Nothing is drawn here; ProcessFaderValues picks
        /// the value up later.
        /// </summary>
        public override void HardwareCallback(int Type, int Index, float Data)
        {
            switch (Type)
            {
                case 1:
                    if (MySurfaceDM.UserOption_FaderDisplaySv.Data == 1)
                    {
                        NewFaderdBsValues[Index] = Data;        
                    }
                    else
                        NewFaderdBsValues[Index] = DspDriver.Min_dBs;   // Disable
                    break;
                // Callback types other than 1 are ignored.
                default:
                    break;
            }
        }

        public void ProcessFaderValues()
        {
            for (int i = 0; i<BaseObject.NumberOfLayerFaders; i++)
            {
                if (NewFaderdBsValues[i] != CurrentFaderdBsValues[i])
                {
                    CurrentFaderdBsValues[i] = NewFaderdBsValues[i];
                    // Values below -70 show "∞ dBs", and others are formatted to one decimal
                    // place. For example, -12.34 shows as "-12.3dBs".
                    if (CurrentFaderdBsValues[i] == 10000f)
                        OledArray[i].updateTextData(4, "");
                    else if (CurrentFaderdBsValues[i] < -70)
                        OledArray[i].updateTextData(4, "∞ dBs");
                    else
                        OledArray[i].updateTextData(4, String.Format("{0:0.0}dBs", CurrentFaderdBsValues[i]));
                }
            }
        }
    }
}
