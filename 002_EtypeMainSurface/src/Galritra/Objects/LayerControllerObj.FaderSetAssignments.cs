/*
 * Builds the assignment sets that bind this layer controller's surface controls (faders, on and
 * solo switches, OLED strips and a few panel switches) to named targets. Each entry carries a
 * numeric id, two more numeric values, a connection code and an event mode. Each fader-set builder
 * fills the shared FaderLayerAssignment for one page: input channels, output channels, buses that
 * follow one channel, or per-slot entries for one selected output. Slots are picked through the
 * shared name arrays and OledArray, and the input and output builders shift them by
 * MySurfaceDM.ScreenOffsett. The bus, output and GEQ builders end by passing the set to
 * AddAssignment_Status_to_Set with false, and the dummy builder passes FaderLayerDummyAssignment
 * with true.
 */
using System;
using System.Windows;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using System.Collections.Concurrent;


namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Adds the panel switches to the given set. SoloClearSw and TB_OnSw target
        /// MonitorControllerName, and the rest target the literal "Audio Rack". Several switches
        /// get more than one entry, each with its own id and value pair: SoloClearSw gets 107 and
        /// 108, MenuSw gets 655 and 659, BackSw gets 656 and 660, and CueSw gets 657, 658 and 661.
        /// </summary>
        private void AddDALRIVIK5SwitchAssignements(AssignmentSet SwitchAssignments)
        {

            SwitchAssignments.AddAssignment(MuteAllSw.Name, "Audio Rack", (UInt16)388, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(SoloClearSw.Name, MonitorControllerName, (UInt16)107, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(SoloClearSw.Name, MonitorControllerName, (UInt16)108, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(TB_OnSw.Name, MonitorControllerName, (UInt16)100, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(MenuSw.Name, "Audio Rack", (UInt16)655, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(BackSw.Name, "Audio Rack", (UInt16)656, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack", (UInt16)657, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack", (UInt16)658, (UInt16)4, (UInt16)7, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(MenuSw.Name, "Audio Rack", (UInt16)659, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(BackSw.Name, "Audio Rack", (UInt16)660, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack", (UInt16)661, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            // ShiftSw is not added to SwitchAssignments. It subscribes directly through its own
            // SvMap, once for index 0 and once for index 1, both with 28. The calls use this
            // object's Handle and the parent's DeviceServerID.
            ShiftSw.SurfaceSubscription(ShiftSw.SvMap, (UInt16)0, (UInt16)28, base.Handle, base.Parent.DeviceServerID);
            ShiftSw.SurfaceSubscription(ShiftSw.SvMap, (UInt16)1, (UInt16)28, base.Handle, base.Parent.DeviceServerID);
        }


        /// <summary>
        /// Builds a page where the first EndPoint fader slots follow buses starting at
        /// StartingBusNumber for the single channel ChannelNumber. Bus b is looked up in OpMapping
        /// as output index b + MaxMixChannels, so buses sit after the mix indices. The OLED loop
        /// and the unused-slot block run up to NumberOfMultiChannelSlots. So StartingBusNumber +
        /// NumberOfMultiChannelSlots must stay within SystemInputChannelNames and OpMapping's
        /// range, not only within EndPoint.
        /// </summary>
        private void createAssFollowBusRunFaderSetExtracted(int StartingBusNumber, int ChannelNumber, OutputOutputMappingObj OpMapping, InputOutputMappingObj Mapping, int EndPoint)
            
        {
            // Only the first EndPoint slots get a bus-dependent fader here. The remaining slots
            // get their fader entries in the unused-slot block further down.
            for (ushort i = 0; i < EndPoint; i++)
            {
                // A Live bus binds its fader to SystemInputChannelNames indexed by the bus number
                // itself. It uses id 646 with 65535 and 2, the same triple used for disabled
                // inputs and unused slots.
                if (GetBusMode(i + StartingBusNumber) == StateVariableIDs.OutputChannelBusModes.Live)
                {
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingBusNumber], (UInt16)646, (UInt16)65535, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
                else
                {
                    // Every non-live bus targets the same input channel, the one ChannelNumber
                    // maps to. The bus only selects the id from BusGainSvArray. Example:
                    // StartingBusNumber 4 and i 1 give BusGainSvArray[5] on that mapped channel.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)], (UInt16)BusGainSvArray[(StartingBusNumber + i)], (UInt16)1, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
            }

            // Each on switch gets four entries. Two are on the output side for index i +
            // StartingBusNumber + MaxMixChannels: one resolved through scroll-order names with
            // 429, one through system names with 432. Two are on the input channel, using this
            // bus's BusOnSvArray id with value pairs 7–7 and 0–2. Example: MaxMixChannels 16,
            // StartingBusNumber 2 and i 0 give output index 18.
            for (ushort i = 0; i < EndPoint; i++)
            {
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))), (UInt16)429, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getSystemOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))), (UInt16)432, (UInt16)6, (UInt16)6, (Message.eConnectionControlCodes.InformOns), Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)], (UInt16)BusOnSvArray[StartingBusNumber + i], (UInt16)7, (UInt16)7, (Message.eConnectionControlCodes.InformOns), Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)], (UInt16)BusOnSvArray[StartingBusNumber + i], (UInt16)0, (UInt16)2, (Message.eConnectionControlCodes.InformOns), Message.eEventMode.ON_CHANGE);

                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)], (UInt16)647, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            }
            
            // This loop covers every slot, not just EndPoint, so slots past the active buses also
            // get bus-numbered OLED entries before the block below adds its own. PopModeSv is
            // zeroed before each slot's entries.
            for (ushort i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                OledArray[i].PopModeSv.Data = 0;
                // The ids are 204 and 132 plus the one-based bus number. Example:
                // StartingBusNumber 8 and i 0 give 213 and 141. The output builder computes the
                // same pair for output index bus + MaxMixChannels.
                FaderLayerAssignment.AddAssignment((OledArray[i].Name), Globals.STR_AudioDeviceName, (UInt16)((UInt16)204 + (UInt16)(i + StartingBusNumber + 1)), (UInt16)10, (UInt16)10, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment((OledArray[i].Name), Globals.STR_AudioDeviceName, (UInt16)((UInt16)132 + (UInt16)(i + StartingBusNumber + 1)), (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            }
            
            // When fewer buses than slots are shown, the last NumberOfMultiChannelSlots - EndPoint
            // slots are overwritten with placeholder assignments. This loop starts at EndPoint,
            // so it covers exactly the unused slots.
            if (EndPoint < NumberOfMultiChannelSlots)
            {
                int M_Offset = EndPoint;
                for (ushort i = (ushort)M_Offset; i < NumberOfMultiChannelSlots; i++)
                {
                    // Unused slots get id 649 and text colours 6 and 11. The input builder gives
                    // disabled channels this same pairing.
                    FaderLayerAssignment.AddAssignment((OledArray[i].Name), Globals.STR_AudioDeviceName, (UInt16)649, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    OledArray[i].updateTextColours((UInt16)6, (byte)11);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)], (UInt16)647, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))), (UInt16)598, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    // The unused slot's fader reuses the Live-bus form. It is indexed by i +
                    // StartingBusNumber even though that bus is not shown on this page.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingBusNumber], (UInt16)646, (UInt16)65535, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);

                }
            }
            // Runs after every entry for this page has been added, with false. The dummy builder
            // passes true instead.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);

        }

        /// <summary>
        /// Builds an input-channel page starting at StartingChannelNumber and fills
        /// NumberOfMultiChannelSlots - ScreenOffsett slots. The channel index is always i +
        /// StartingChannelNumber, but the slot moves right by ScreenOffsett when
        /// CustomScreenSideIsLeft is set. Example: with 8 slots and offset 2, six channels go to
        /// slots 2–7 with the flag set and to slots 0–5 without it. The other two slots are not
        /// touched here.
        /// </summary>
        private void createAssignmentAndRunInputFaderSetExtracted(int StartingChannelNumber, InputOutputMappingObj Mapping)
        {
            
            // The same slot computation is repeated in all three loops. Any change to it must be
            // made in each loop so faders, switches and OLEDs stay on the same slot.
            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {
                int fader_slot_number = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }
            
                // A channel is treated as usable unless its mapped flag is Out_Disabled. Usable
                // faders bind to the mapped channel name with event mode MsgCode165, the only
                // entry in this file that does not use ON_CHANGE.
                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.Out_Disabled)
                {
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)592, (UInt16)1, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.MsgCode165);
                }
                else
                {
                    // Disabled channels name their target by the raw index i +
                    // StartingChannelNumber, not through Mapping. Fader, on and solo switches get
                    // ids 646, 647 and 647.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[fader_slot_number], SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)646, (UInt16)65535, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)647, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)647, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
            }
            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {
                int fader_slot_number = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }

                // Usable channels get two entries targeting this controller's own Name, plus five
                // on-switch and five solo-switch entries on the mapped channel. Disabled channels
                // get a single Name entry.
                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.Out_Disabled)
                {
                    // The last value here is 291 plus the unshifted loop index i, while the 599
                    // and 648 entries use 185 + fader_slot_number. Example: with offset 2 and the
                    // left flag set, the first channel gets 291 here and 187 below.
                    FaderLayerAssignment.AddAssignment((Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)645, (UInt16)65535, (UInt16)((UInt16)291 + i), Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)593, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)595, (UInt16)4, (UInt16)4, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)596, (UInt16)7, (UInt16)7, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)594, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)598, (UInt16)6, (UInt16)6, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)580, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)584, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)583, (UInt16)4, (UInt16)4, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)581, (UInt16)0, (UInt16)0, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)582, (UInt16)1, (UInt16)1, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    // The two value slots both carry 185 + fader_slot_number, so this entry
                    // follows the shifted slot position.
                    FaderLayerAssignment.AddAssignment((Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)599, (UInt16)((UInt16)185 + fader_slot_number), (UInt16)((UInt16)185 + fader_slot_number), Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }


                else
                {
                    // This disabled branch resolves the name through Mapping. The disabled branch
                    // in the first loop uses the raw index instead.
                    FaderLayerAssignment.AddAssignment((Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)648, (UInt16)((UInt16)185 + fader_slot_number), (UInt16)((UInt16)185 + fader_slot_number), Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }


            }
            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {
                int fader_slot_number = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }

                // PopModeSv is zeroed for each filled slot before its OLED entries. Usable
                // channels then get entries 1 and 0 on the mapped channel.
                OledArray[fader_slot_number].PopModeSv.Data = 0;
                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.Out_Disabled)
                {
                    FaderLayerAssignment.AddAssignment((OledArray[fader_slot_number].Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)1, (UInt16)6, (UInt16)((UInt16)6), Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment((OledArray[fader_slot_number].Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)0, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
                else
                {
                    // Disabled channels get text colours 6 and 11 and id 649. The bus builder uses
                    // the same pairing for its unused slots.
                    OledArray[fader_slot_number].updateTextColours((UInt16)6, (byte)11);
                    FaderLayerAssignment.AddAssignment((OledArray[fader_slot_number].Name), SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))], (UInt16)649, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }

              
            }

        }

        /// <summary>
        /// Builds an output page over an index space that has three ranges. Indices below
        /// MaxMixChannels come first, then up to MaxOutputChannels + MaxMixChannels, then the
        /// indices beyond that. Slot shifting by ScreenOffsett works as in the input builder.
        /// Faders resolve names through getScrollOrderOutputChannelNames with id 425.
        /// </summary>
        private void createAssignmentAndRunOutputFaderSetExtracted(int StartingChannelNumber, OutputOutputMappingObj Mapping)
        {

            
 
            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {

                int fader_slot_number = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }


                FaderLayerAssignment.AddAssignment(LayerFaderNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)425, (UInt16)1, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            }

            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {
                int fader_slot_number = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }

                // Each on switch gets five entries for the same mapped output. Ids 429 and 432 go
                // through getSystemOutputChannelNames, and 427, 430 and 431 go through
                // getScrollOrderOutputChannelNames.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)429, (UInt16)5, (UInt16)5, (Message.eConnectionControlCodes.InformOns), Message.eEventMode.ON_CHANGE);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)427, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)430, (UInt16)4, (UInt16)4, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)431, (UInt16)7, (UInt16)7, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[fader_slot_number], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)432, (UInt16)6, (UInt16)6, (Message.eConnectionControlCodes.InformOns), Message.eEventMode.ON_CHANGE);
                // Output_Offset marks where the last range starts. It is recomputed for every
                // slot, though its value does not depend on i.
                int Output_Offset = (MaxOutputChannels + MaxMixChannels);
                
                // Indices below Output_Offset get five solo entries, ids 415 to 419. Indices at or
                // past Output_Offset get one solo entry with id 598, and their OLED text is set
                // directly rather than through an assignment.
                if ((StartingChannelNumber + (i)) < Output_Offset)
                {
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)419, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)415, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)418, (UInt16)4, (UInt16)4, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)416, (UInt16)0, (UInt16)0, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)417, (UInt16)1, (UInt16)1, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
                else
                {
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[fader_slot_number], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))), (UInt16)598, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);

                    // mapingidx counts positions past Output_Offset. Example: the first index past
                    // the offset gives 0, which picks "Monitor L".
                    UInt16 mapingidx = (UInt16)((StartingChannelNumber + i) - MaxOutputChannels - MaxMixChannels);

                    // With MaxOutputChannels of 54 or 62, the count starts at 3, so the first such
                    // index picks "Phone L". mapingidx must stay below 5 or the monitorNames
                    // lookup throws IndexOutOfRangeException. That allows five indices, or two
                    // with the shift.
                    if (MaxOutputChannels == 54 || MaxOutputChannels == 62)
                    {
                        mapingidx += 3;
                    }

                    string[] monitorNames = { "Monitor L", "Monitor R", "Monitor C", "Phone L", "Phone R" };

                    OledArray[(UInt16)fader_slot_number].updateTextColours((UInt16)10, (byte)3);
                    OledArray[(UInt16)fader_slot_number].updateTextData((UInt16)2, monitorNames[mapingidx]);

                }

            }
            // PopModeSv is zeroed at the unshifted index i, while colours and entries go to
            // fader_slot_number. The two indices differ only when CustomScreenSideIsLeft is set.
            for (ushort i = 0; i < (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett); i++)
            {
                OledArray[(UInt16)i].PopModeSv.Data = 0;
                int Output_Offset = MaxOutputChannels + MaxMixChannels;
                int fader_slot_number = i;
   
                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    fader_slot_number = i + MySurfaceDM.ScreenOffsett;
                }

                // Output-range indices, from MaxMixChannels up to Output_Offset - 1, subtract
                // MaxMixChannels before adding 204 or 132 and one. Example: MaxMixChannels 16 and
                // index 16 give 205 and 133, the same ids the bus builder gives bus 0.
                if ((StartingChannelNumber + i) >= MaxMixChannels && (StartingChannelNumber + i) < Output_Offset)
                {
                    OledArray[fader_slot_number].updateTextColours((UInt16)6, (byte)12);
                    
                    FaderLayerAssignment.AddAssignment((OledArray[(UInt16)fader_slot_number].Name), Globals.STR_AudioDeviceName, (UInt16)((UInt16)204 + (UInt16)(i + StartingChannelNumber - MaxMixChannels + 1)), (UInt16)10, (UInt16)10, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                    FaderLayerAssignment.AddAssignment((OledArray[(UInt16)fader_slot_number].Name), Globals.STR_AudioDeviceName, (UInt16)((UInt16)132 + (UInt16)(i + StartingChannelNumber - MaxMixChannels + 1)), (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }
                else if (StartingChannelNumber <= MaxMixChannels)
                {
                    // This branch tests StartingChannelNumber, not the per-slot index. On a page
                    // starting at or below MaxMixChannels, any slot outside the output range gets
                    // 196 + index + 1; for example, index 0 gives 197. That includes indices past
                    // Output_Offset. A page starting above MaxMixChannels gives those slots no
                    // entry here.
                    OledArray[fader_slot_number].updateTextColours((UInt16)6, (byte)12);
                    FaderLayerAssignment.AddAssignment((OledArray[(UInt16)fader_slot_number].Name), Globals.STR_AudioDeviceName, (UInt16)((UInt16)196 + (UInt16)(i + StartingChannelNumber + 1)), (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                }

            }

            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);


        }

        /// <summary>
        /// Builds a page where every slot targets one output,
        /// Mapping.getMappedOutputChannel(Selected + OutputIndex), and the slot only changes the
        /// id. Four id blocks start at 469, 500, 531 and 562, each 31 apart. Slot i uses base + i +
        /// StartingChannelNumber; for example, StartingChannelNumber 0 and slot 3 give 472, 503,
        /// 534 and 565. Keeping i + StartingChannelNumber below 31 stops a block from reaching the
        /// next block's base. All NumberOfMultiChannelSlots are filled, with no ScreenOffsett
        /// shift.
        /// </summary>
        private void createAssignmentAndRunGEQExtracted(UInt16 StartingChannelNumber, UInt16 OutputIndex, UInt16 Selected, OutputOutputMappingObj Mapping)

        {
            for (ushort i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                FaderLayerAssignment.AddAssignment(LayerFaderNames[i], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))), (UInt16)((UInt16)469 + (UInt16)i + StartingChannelNumber), (UInt16)1, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            }


            for (ushort i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                OledArray[i].PopModeSv.Data = 0;
                // Two on-switch entries share one id, with value pairs 0–2 and 7–7. A third,
                // 531-based entry uses the system output name with 65535 and 5.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))), (UInt16)((UInt16)500 + (UInt16)i + StartingChannelNumber), (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))), (UInt16)((UInt16)500 + (UInt16)i + StartingChannelNumber), (UInt16)7, (UInt16)7, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))), (UInt16)((UInt16)531 + (UInt16)i + StartingChannelNumber), (UInt16)65535, (UInt16)5, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
                // Every OLED slot is recoloured to 6 and 11 before its 562-based entry, after
                // PopModeSv was zeroed at the top of the loop.
                OledArray[i].updateTextColours((UInt16)6, (byte)11);
                FaderLayerAssignment.AddAssignment((OledArray[i].Name), getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))), (UInt16)((UInt16)562 + (UInt16)i + StartingChannelNumber), (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.InformOns, Message.eEventMode.ON_CHANGE);
            }


            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);


        }

        /// <summary>
        /// Adds no entries itself. It hands FaderLayerDummyAssignment to
        /// AddAssignment_Status_to_Set with true, the only call in this file that passes true.
        /// </summary>
        private void createAssignmentDummyFaderSetExtracted()
        {

            AddAssignment_Status_to_Set(ref FaderLayerDummyAssignment, true);

        }


    }
}
