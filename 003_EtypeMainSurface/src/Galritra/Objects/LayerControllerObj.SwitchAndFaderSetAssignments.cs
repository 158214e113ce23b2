/*
 * Builds the tables that bind surface controls to state-variable ids on named devices: each
 * AddAssignment call pairs a control name (a switch, fader, on or solo switch, an OLED, or this
 * controller's own Name) with a target device or channel name, an id, two numeric values, the TCP
 * QoS6 connection code and an event mode. The CDC5 switch method fills a set passed in and also
 * subscribes the shift switch directly. The bus-follow, input, output and GEQ builders write into
 * the shared FaderLayerAssignment field, and the dummy builder writes into
 * FaderLayerDummyAssignment. The builders also set OLED state as they go: PopModeSv.Data is set to
 * 0 and text colours or text are updated. None of these methods clears a set before adding to it.
 */
using Etype_MainSurface;
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using System;
using System.Timers;
using System.Windows;

using Galritra.Messages;
using Galritra.Objects;
using System.Windows.Controls;
using Galritra.Data;

using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        //======================================================
        // Private Methods
        //======================================================
        private void AddCDC5SwitchAssignements(AssignmentSet SwitchAssignments)
        {
            // The mute-all switch goes to the "Audio Rack" device, not to the monitor controller
            // that the solo-clear and talkback switches below use.
            SwitchAssignments.AddAssignment(MuteAllSw.Name, "Audio Rack",
                (UInt16)(InputChannelSvIds.ToggleMainLREonASR), (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // A single switch can carry several assignments. SoloClearSw gets two here, to ids 107
            // and 108, each with its own numeric pair, (0, 2) and then (5, 5).
            SwitchAssignments.AddAssignment(SoloClearSw.Name, MonitorControllerName,
                (UInt16)107, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,Message.eEventMode.SendOnMsgMatchEvents);

            SwitchAssignments.AddAssignment(SoloClearSw.Name, MonitorControllerName,
                (UInt16)108, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

            // Talkback-on takes the same (0, 2) pair as the first solo-clear assignment but uses
            // id 100.
            SwitchAssignments.AddAssignment(TB_OnSw.Name, MonitorControllerName,
                (UInt16)100, (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,Message.eEventMode.SendOnMsgMatchEvents);

            // Menu, Back and Cue each first get a CDC5 wall-control id with the (0, 2) pair. Each
            // later gains a second assignment further down.
            SwitchAssignments.AddAssignment(MenuSw.Name, "Audio Rack",
                (UInt16)(WallControlSvIds.CDC5_Menu1), (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            SwitchAssignments.AddAssignment(BackSw.Name, "Audio Rack",
                (UInt16)(WallControlSvIds.CDC5_Back1), (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack",
                (UInt16)(WallControlSvIds.CDC5_Cue1), (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // Cue takes a third assignment, CDC5_Up2, with the pair (4, 7). This is the only pair
            // in this method whose two values differ apart from (0, 2).
            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack",
                (UInt16)(WallControlSvIds.CDC5_Up2), (UInt16)4, (UInt16)7, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // Ids 659, 660 and 661 go to Menu, Back and Cue in the same order as their first
            // assignments, each with the pair (5, 5).
            SwitchAssignments.AddAssignment(MenuSw.Name, "Audio Rack",
                (UInt16)659, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // Consecutive id to the Menu assignment above; keep the three in step if any id
            // changes.
            SwitchAssignments.AddAssignment(BackSw.Name, "Audio Rack",
                (UInt16)660, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // Last of the three consecutive ids; all of them use (5, 5).
            SwitchAssignments.AddAssignment(CueSw.Name, "Audio Rack",
                (UInt16)661, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                Message.eEventMode.SendOnMsgMatchEvents);

            // The shift switch is subscribed directly rather than added to SwitchAssignments. One
            // subscription is made for the Left status bit and one for the Right. Both use this
            // object's Handle and the parent's DeviceServerID, so whatever uses the assignment set
            // will not see these two.
            ShiftSw.SurfaceSubscription(ShiftSw.SvMap, (UInt16)SwitchStatusbits.Left, (UInt16)Message.eMessageIds.eGalritraSonySrc, Handle,
                Parent.DeviceServerID);
            // Same subscription as above, for the Right bit. Removing either line leaves that side
            // of the shift switch unsubscribed.
            ShiftSw.SurfaceSubscription(ShiftSw.SvMap, (UInt16)SwitchStatusbits.Right, (UInt16)Message.eMessageIds.eGalritraSonySrc, Handle,
                Parent.DeviceServerID);
        }

        /// <summary>
        /// Lays out EndPoint bus slots starting at StartingBusNumber, all following one input
        /// channel, ChannelNumber, through Mapping. Slot i stands for bus i + StartingBusNumber, so
        /// with StartingBusNumber 4 and EndPoint 3, slots 0 to 2 are buses 4 to 6. Four passes run
        /// in turn: faders, on and solo switches, OLEDs for every slot, then the slots from
        /// EndPoint onward. Status assignments are appended last. EndPoint must not be above the
        /// number of entries in the layer name arrays.
        /// </summary>
        private void createAssFollowBusRunFaderSetExtracted(int StartingBusNumber, int ChannelNumber, OutputOutputMappingObj OpMapping,
            InputOutputMappingObj Mapping, int EndPoint)
        {
            // bus faders
            for (UInt16 i = 0; i < EndPoint; i++)
            {
                // The bus mode picks what the fader drives. A bus in OutputChanConnectedToChannel
                // mode is bound to its own input channel's output. Any other bus gets the followed
                // channel's send level.
                if (GetBusMode((UInt16)(i + StartingBusNumber))
                    == OutputChannelBusModes.OutputChanConnectedToChannel)
                {
                    // The target is indexed by the bus number itself, not by the mapping. With
                    // StartingBusNumber 4, slot 2 uses SystemInputChannelNames[6].
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingBusNumber],
                        (UInt16)InputChannelSvIds.OutPut, (UInt16)65535, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
                else
                {
                    // Every slot in this branch targets the same mapped channel. Only the id
                    // changes per slot, taken from BusGainSvArray at index StartingBusNumber + i.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(ChannelNumber))],
                        (UInt16)BusGainSvArray[StartingBusNumber + i], (UInt16)(1), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
            }

            // bus ons
            for (UInt16 i = 0; i < EndPoint; i++)
            {
                // monitor ons
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))),
                    (UInt16)(OutputChannelSvIds.OutputClass), (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                // The output index is i + StartingBusNumber + MaxMixChannels, passed through
                // OpMapping. For example, with MaxMixChannels 16, StartingBusNumber 4 and slot 1,
                // output 21 is looked up. The OutputClass assignment above names it from the
                // scroll-order list; this one and the bus-mode id use the system output names.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getSystemOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))),
                    (UInt16)(OutputChannelSvIds.OutputBusMode), (UInt16)6, (UInt16)6, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                // The same BusOnSvArray id is bound twice on one switch, first with the pair (7,
                // 7) and then, in the next call, with (0, 2).
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)],
                    (UInt16)BusOnSvArray[StartingBusNumber + i], (UInt16)7, (UInt16)7, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                // The second binding of the same bus-on id, with the (0, 2) pair.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)],
                    (UInt16)BusOnSvArray[StartingBusNumber + i], (UInt16)0, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                // Every solo switch in range goes to the Soloing id of the one followed channel.
                // Because of that, each of them acts on the same channel.
                FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)],
                    (UInt16)InputChannelSvIds.Soloing, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);
            }


            // This loop covers every slot, not just the first EndPoint, and applies no screen
            // offset. OledArray must therefore hold NumberOfMultiChannelSlots entries.
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                OledArray[i].PopModeSv.Data = 0;

                // Ids are computed from the bus number. With StartingBusNumber 4, slot 1 gets 210
                // here and 138 in the next call. The output builder uses the same bases, less
                // MaxMixChannels.
                FaderLayerAssignment.AddAssignment(OledArray[i].Name, Globals.STR_AudioDeviceName, (UInt16)(205 + i + StartingBusNumber),
                    (UInt16)10, (UInt16)10, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(OledArray[i].Name, Globals.STR_AudioDeviceName, (UInt16)(133 + i + StartingBusNumber),
                    (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
            }

            // When EndPoint is below the slot count, slots are rebound with the status message, a
            // dark text colour, Soloing, id 598 and OutPut. The loop starts at
            // EndPoint, so with 8 slots and EndPoint 6 it covers slots
            // 6 to 7.
            if (EndPoint < NumberOfMultiChannelSlots)
            {
                for (UInt16 i = (UInt16)EndPoint; i < NumberOfMultiChannelSlots; i++)
                {
                    FaderLayerAssignment.AddAssignment(OledArray[i].Name, Globals.STR_AudioDeviceName,
                        (UInt16)OledStatusSvIds.Message, (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    OledArray[i].updateTextColours(6, (byte)eOledColourId.dark);


                    // Here i runs from EndPoint up to the slot count. LayerSoloSwNames,
                    // LayerOnSwNames and LayerFaderNames therefore need entries for every slot,
                    // whatever the value of EndPoint.
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[i], SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)ChannelNumber)],
                        (UInt16)InputChannelSvIds.Soloing, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[i], getScrollOrderOutputChannelNames(OpMapping.getMappedOutputChannel((UInt16)(i + StartingBusNumber + MaxMixChannels))),
                        (UInt16)598, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // Unlike the first loop, the bus mode is not checked here. Trailing faders are
                    // always bound to the output id of input channel i + StartingBusNumber.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[i], SystemInputChannelNames[i + StartingBusNumber],
                        (UInt16)InputChannelSvIds.OutPut, (UInt16)65535, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
            }
            // Status assignments are appended with false; the dummy builder passes true.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }

        /// <summary>
        /// Three passes over the visible slots: faders, on and solo switches, then OLEDs. Each pass
        /// repeats the same slot and mapping test. A slot counts as mapped when
        /// getMappedInputChannelFlag is not None. Mapped slots bind to the mapped channel. Unmapped
        /// slots either bind to the raw index i + StartingChannelNumber or show a status message.
        /// This method does not append status assignments.
        /// </summary>
        private void createAssignmentAndRunInputFaderSetExtracted(int StartingChannelNumber, InputOutputMappingObj Mapping)
        {
            // Only NumberOfMultiChannelSlots - ScreenOffsett slots are used. With 8 slots and an
            // offset of 2, i runs from 0 to 5. When the custom screen side is left, these map to
            // controls 2 to 7; otherwise they map to controls 0 to 5, and the skipped controls get
            // nothing here.
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                int _oledIndex = i;

                if (MySurfaceDM.CustomScreenSideIsLeft) _oledIndex = i + MySurfaceDM.ScreenOffsett;
                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.None)
                {
                    // This is the only assignment in the file that uses SendOnPropChange rather
                    // than SendOnMsgMatchEvents.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.GainLog10, (UInt16)(1), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnPropChange);
                }
                else
                {
                    // An unmapped fader is bound to the output id of the raw channel index with
                    // the pair (65535, 2), as the bus builder does for connected buses.
                    FaderLayerAssignment.AddAssignment(LayerFaderNames[_oledIndex],
                        SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)InputChannelSvIds.OutPut, (UInt16)65535,
                        (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    // For unmapped slots, the on switch and the solo switch are both bound to the
                    // same Soloing id with (5, 5).
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)InputChannelSvIds.Soloing,
                        (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[(UInt16)(i + StartingChannelNumber)], (UInt16)InputChannelSvIds.Soloing,
                        (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
            }



            // Second pass: for mapped slots, it adds the limiter reading, five on-switch bindings,
            // five solo-switch bindings and a name binding. Unmapped slots get only an empty-name
            // binding.
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                int _oledIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft) _oledIndex = i + MySurfaceDM.ScreenOffsett;
                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.None)
                {
                    // Owned by this controller's own Name rather than by a control. The second
                    // numeric value is 291 + i, which uses i rather than _oledIndex, so it does
                    // not move with the screen side. For example, i 3 gives 294.
                    FaderLayerAssignment.AddAssignment(Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.LimiterGrDb, (UInt16)65535, (UInt16)(291 + i),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);


                    // >> sort of mixer ONS
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.OutChannelOn, (UInt16)(0), (UInt16)2,
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // Each binding on the on switch uses a different numeric pair: 0/2, 4, 7, 5
                    // and 6. Reusing a pair for a new id would place it alongside an existing one.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputPostProcIedEnable, (UInt16)4, (UInt16)4,
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputPostProcDataEnable, (UInt16)(7), (UInt16)(7),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                    // The OutputClass id takes (5, 5), the pair the output builder also gives its
                    // on switches for OutputClass.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.OutputClass, (UInt16)(5), (UInt16)(5),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // LimiterOn takes (6, 6), the last pair still free on this switch.
                    FaderLayerAssignment.AddAssignment(LayerOnSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.LimiterOn, (UInt16)(6), (UInt16)(6),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);



                    // >> sort of solo ONS

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputMixIedEnable, (UInt16)(2), (UInt16)(2),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // The solo-switch bindings also each take a different pair: 2, 5, 4, 0 and 1.
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputMixDataEnable, (UInt16)(5), (UInt16)(5),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputPreProcIedEnable, (UInt16)(4), (UInt16)(4),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.ExtEngineInputPreProcDataEnable, (UInt16)(0), (UInt16)(0),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // Literal id 582, with the pair (1, 1).
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[_oledIndex],
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)582, (UInt16)(1), (UInt16)(1),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    // The pair is 185 + _oledIndex, so it follows the shifted control position. On
                    // the left side with an offset of 2, i 0 gives 187.
                    FaderLayerAssignment.AddAssignment(Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)InputChannelSvIds.Name, (UInt16)(185 + _oledIndex), (UInt16)(185 + _oledIndex),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
                else
                {
                    // Unmapped slots still resolve the target through getMappedInputChannel,
                    // unlike the raw index used in the first pass. They bind the ButtonNames_Empty
                    // id at the same 185 + _oledIndex position.
                    FaderLayerAssignment.AddAssignment(Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)(LayerCtlSvIds.ButtonNames_Empty), (UInt16)(185 + _oledIndex), (UInt16)(185 + _oledIndex),
                        Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
            }

            // Third pass: sets OLED state and the OLED bindings for each visible slot.
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                int oledIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft) oledIndex = i + MySurfaceDM.ScreenOffsett;

                OledArray[oledIndex].PopModeSv.Data = 0;

                if (Mapping.getMappedInputChannelFlag((UInt16)(i + StartingChannelNumber)) != ChannelModeTypeFlags.None)
                {
                    // Mapped OLEDs get literal ids 1 and 0, with the pairs (6, 6) and (2, 2).
                    FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)1, (UInt16)(6), (UInt16)(6), Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)0, (UInt16)2, (UInt16)2,
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
                }
                else
                {
                    // Unmapped OLEDs are set to a dark text colour and then bound to the status
                    // message id.
                    OledArray[oledIndex].updateTextColours(6, (byte)eOledColourId.dark);

                    FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name,
                        SystemInputChannelNames[Mapping.getMappedInputChannel((UInt16)(i + StartingChannelNumber))],
                        (UInt16)(OledStatusSvIds.Message), (UInt16)2, (UInt16)2,
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
                }
            }
        }

        /// <summary>
        /// Four passes over the visible slots, with slot i standing for output position i +
        /// StartingChannelNumber through Mapping. Positions below MaxOutputChannels +
        /// MaxMixChannels get solo bindings. Positions above that are labelled with monitor names.
        /// The last pass colours the OLEDs and binds them by range. Status assignments are appended
        /// at the end.
        /// </summary>
        private void createAssignmentAndRunOutputFaderSetExtracted(int StartingChannelNumber, OutputOutputMappingObj Mapping)
        {
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                int _oledIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft) _oledIndex = i + MySurfaceDM.ScreenOffsett;

                // Each fader is bound to the scaled fader id of the mapped output channel, named
                // from the scroll-order list.
                FaderLayerAssignment.AddAssignment(LayerFaderNames[_oledIndex],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)(OutputChannelSvIds.OutputFader0075_0bScaled),
                    (UInt16)(1), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
            }

            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                int oledIndex = i;
                if (MySurfaceDM.CustomScreenSideIsLeft) oledIndex = i + MySurfaceDM.ScreenOffsett;

                // Like the bus builder, this alternates between name lists. OutputClass and
                // OutputBusMode use the system output names, while the three ExtMonitorProc
                // enables use the scroll-order names.
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[oledIndex],
                    getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)OutputChannelSvIds.OutputClass, (UInt16)5, (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[oledIndex],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)OutputChannelSvIds.OutputExtMonitorProcAttenEnable, (UInt16)0, (UInt16)2,
                    Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[oledIndex],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)OutputChannelSvIds.OutputExtMonitorProcDimEnable, (UInt16)4, (UInt16)4,
                    Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[oledIndex],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)OutputChannelSvIds.OutputExtMonitorProcMuteEnable, (UInt16)7, (UInt16)7,
                    Message.eConnectionControlCodes.ConnectionTcpQos6,
                    Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[oledIndex],
                    getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                    (UInt16)OutputChannelSvIds.OutputBusMode, (UInt16)6, (UInt16)6,
                    Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                // Positions from LastMonitor onward take the monitor-name branch instead of solo
                // bindings.
                int LastMonitor = MaxOutputChannels + MaxMixChannels;

                if ((StartingChannelNumber + i) < LastMonitor)
                {
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)OutputChannelSvIds.OutputIedEnable, (UInt16)5, (UInt16)5,
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)OutputChannelSvIds.OutputIedDataEnable, (UInt16)(2), (UInt16)(2),
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    // Literal ids 418 and 416 take the pairs (4, 4) and (0, 0), alongside the
                    // named ids on the same solo switch.
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)418, (UInt16)4, (UInt16)4,
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)416, (UInt16)(0), (UInt16)(0),
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)OutputChannelSvIds.OutputMonitorMode, (UInt16)(1), (UInt16)(1),
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
                }
                else
                {
                    // Past LastMonitor, the solo switch gets id 598, which the bus builder also
                    // binds for its trailing on switches.
                    FaderLayerAssignment.AddAssignment(LayerSoloSwNames[oledIndex],
                        getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(i + StartingChannelNumber))),
                        (UInt16)598, (UInt16)5, (UInt16)5,
                        Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                    // tmpVal is the distance past LastMonitor. With MaxOutputChannels 40 and
                    // MaxMixChannels 16, LastMonitor is 56, so position 58 gives 2, which is
                    // "Monitor C".
                    UInt16 tmpVal = (UInt16)((StartingChannelNumber + i) - (MaxOutputChannels + MaxMixChannels));

                    // With 54 or 62 outputs the index moves up by 3, so the first position past
                    // LastMonitor reads "Phone L". Only two positions then fit in the five-name
                    // array; a larger index throws IndexOutOfRangeException.
                    if (MaxOutputChannels == 54 || MaxOutputChannels == 62) tmpVal = (UInt16)(tmpVal + 3);

                    string[] monitorNames = { "Monitor L", "Monitor R", "Monitor C", "Phone L", "Phone R" };

                    // Colour slot 10 is set to blue and text slot 2 to the monitor name. No
                    // assignment is added for this OLED in this pass.
                    OledArray[oledIndex].updateTextColours(10, (byte)eOledColourId.blue);
                    OledArray[oledIndex].updateTextData(2, monitorNames[tmpVal]);
                }
            }

            // Fourth pass: colours the OLEDs and binds them according to which range the position
            // falls in.
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett; i++)
            {
                OledArray[i].PopModeSv.Data = 0;

                int LastMonitor = MaxOutputChannels + MaxMixChannels;
                int oledIndex = i;

                if (MySurfaceDM.CustomScreenSideIsLeft)
                {
                    oledIndex = i + MySurfaceDM.ScreenOffsett;
                }

                // Positions from MaxMixChannels up to LastMonitor use the same 205 and 133 bases
                // as the bus builder, less MaxMixChannels. With MaxMixChannels 16, start 16 and i
                // 2, this gives 207 and 135.
                if ((StartingChannelNumber + i) >= MaxMixChannels && (StartingChannelNumber + i) < LastMonitor)
                {
                    OledArray[oledIndex].updateTextColours(6, (byte)eOledColourId.green);

                    FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name, Globals.STR_AudioDeviceName,
                        (UInt16)(205 + i + StartingChannelNumber - MaxMixChannels),
                        (UInt16)10, (UInt16)10, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);

                    FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name, Globals.STR_AudioDeviceName,
                        (UInt16)(133 + i + StartingChannelNumber - MaxMixChannels),
                        (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                        Message.eEventMode.SendOnMsgMatchEvents);
                }
                else
                {
                    // This covers positions outside that range, but only when the page starts at
                    // or below MaxMixChannels. Such slots get id 197 + i + StartingChannelNumber.
                    // Pages starting above it get no OLED binding for those positions here.
                    if (StartingChannelNumber <= MaxMixChannels)
                    {
                        OledArray[oledIndex].updateTextColours(6, (byte)eOledColourId.green);

                        FaderLayerAssignment.AddAssignment(OledArray[oledIndex].Name, Globals.STR_AudioDeviceName,
                            (UInt16)(197 + i + StartingChannelNumber),
                            (UInt16)2, (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6,
                            Message.eEventMode.SendOnMsgMatchEvents);
                    }
                }
            }
            // Appends the status assignments, as the bus and GEQ builders do.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }

        /// <summary>
        /// Every slot targets the single output channel that Mapping gives for Selected +
        /// OutputIndex. Each id is a base id plus i + StartingChannelNumber, so slots show
        /// consecutive entries: with StartingChannelNumber 8, slot 3 uses base + 11. All slots are
        /// used, with no screen offset.
        /// </summary>
        private void createAssignmentAndRunGEQExtracted(UInt16 StartingChannelNumber, UInt16 OutputIndex,
            UInt16 Selected, OutputOutputMappingObj Mapping)
        {
            for (UInt16 i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                FaderLayerAssignment.AddAssignment(LayerFaderNames[i],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))),
                    (UInt16)((UInt16)(OutputChannelSvIds.ExtMonitorProcLoCut62HzPreamp) + i + StartingChannelNumber),
                    (UInt16)(1), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
            }

            for (UInt16 i = 0; i < NumberOfMultiChannelSlots; i++)
            {
                OledArray[i].PopModeSv.Data = 0;

                // The same computed id is bound twice on the on switch, with the pairs (0, 2) and
                // then (7, 7).
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))),
                    (UInt16)((UInt16)(OutputChannelSvIds.ExtMonitorProcEqPred0db_0EqMaxGainScaled) + i + StartingChannelNumber),
                    (UInt16)(0), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i],
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))),
                    (UInt16)((UInt16)(OutputChannelSvIds.ExtMonitorProcEqPred0db_0EqMaxGainScaled) + i + StartingChannelNumber),
                    (UInt16)(7), (UInt16)7, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                // This binding uses the system output name, unlike the others here. Its pair is
                // (0xffff, 5).
                FaderLayerAssignment.AddAssignment(LayerOnSwNames[i],
                    getSystemOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))),
                    (UInt16)((UInt16)(OutputChannelSvIds.ExtMonitorProcGeqUserOut0_4GainScaled) + i + StartingChannelNumber),
                    (UInt16)(0xffff), (UInt16)5, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);

                // The text is set to dark before the OLED's gain binding is added.
                OledArray[i].updateTextColours(6, (byte)eOledColourId.dark);

                FaderLayerAssignment.AddAssignment(OledArray[i].Name,
                    getScrollOrderOutputChannelNames(Mapping.getMappedOutputChannel((UInt16)(Selected + OutputIndex))),
                    (UInt16)((UInt16)(OutputChannelSvIds.ExtMonitorProcGeqEq0_45GainScaled) + i + StartingChannelNumber),
                    (UInt16)(2), (UInt16)2, Message.eConnectionControlCodes.ConnectionTcpQos6, Message.eEventMode.SendOnMsgMatchEvents);
            }
            // Appends the status assignments with false.
            AddAssignment_Status_to_Set(ref FaderLayerAssignment, false);
        }

        /// <summary>
        /// The dummy set only ever receives status assignments, added with true, and binds no
        /// controls.
        /// </summary>
        private void createAssignmentDummyFaderSetExtracted()
        {
            AddAssignment_Status_to_Set(ref FaderLayerDummyAssignment, true);
        }
    }
}
