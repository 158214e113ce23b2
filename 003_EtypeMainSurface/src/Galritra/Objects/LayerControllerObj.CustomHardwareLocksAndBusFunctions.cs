/*
 * Describes custom-layer strips, holds the static locks, and handles the scroll keys, VCA pop-outs
 * and the multi-bus row of the layer controller. CustomHardware takes a layer type and an
 * assignment, builds a table of state-variable ids with one slot per Connections member, and maps
 * a channel name into one index space where outputs follow inputs. The void(ushort) handlers take
 * a state-variable id and, where they test RunningFlag, act only while it is set. They change
 * values held on MySurfaceDM and then call NotifySubscriber to push the new values out. The
 * multi-bus handlers share BUS_PopoutChannel, where 255 means no bus is selected, and most layer
 * actions only refresh assignment status.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Effects;
using LorroFen;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;
#pragma warning disable CS0162, CA1403
namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        //----------------------------------------------------------------------------------------------------
        public enum FollowModes
        {
            /// <summary>
            /// Only FaderFollowOutputs is tested in this file, in UpdateScrollSwitches, and only
            /// for the NEWAGE console type.
            /// </summary>
            NofollowMode,
            FaderFollowOutputs,
            FadersFollowSingleBus,
            FadersFollowMultiBus
        } 

     //-------------------------------------------- Custom Layer  -------------------

        public class CustomHardware
        {
            /// <summary>
            /// Each member indexes a slot of ConnectionIds. The sixteen members before
            /// LastConnectionID fill indexes 0 to 15, which matches the array length of 16, so
            /// LastConnectionID is a count and indexing with it would fall outside the array.
            /// </summary>
            public enum Connections
            {
                Fader,
                OnSW,
                MutePnH,
                MutePnHStatus,
                OnColour,
                OnFlash,
                SoloStatus,
                SoloColour,
                SoloPnH,
                SoloPress,
                SoloRelease,
                Name,
                Mode,
                OpenLed,
                DummyPressandHold,
                DummyPressandHoldstatus,
                LastConnectionID
            }

            /// <summary>
            /// Chooses which branch of SetupforLayerType fills ConnectionIds and how ChannelIndex
            /// resolves the channel; VCA and BLANK are not handled there and give 0.
            /// </summary>
            public enum LayerType
            {
                INPUT,
                OUTPUT,
                VCA,
                MONITOR,
                BLANK
            }

            public string AudioChannelName { get; set; }

            public string AssignmentName { get; set; }

            public int AssignmentNumber { get; set; }

            public int StripIndex { get; set; }

            public LayerType Type { get; set; }

            /// <summary>
            /// Slots that a layer type does not write keep the ushort default of 0. For example,
            /// VCA never sets MutePnH, MutePnHStatus, Mode or OpenLed, and BLANK sets only Fader,
            /// OnSW and MutePnH.
            /// </summary>
            public ushort[] ConnectionIds = new ushort[16];

            public AssignmentSet CustomSet;

            private MainSurfaceDm Mysurface = null;

            /// <summary>
            /// The properties are assigned before SetupforLayerType runs because the OUTPUT branch
            /// and the MONITOR default branch read AssignmentNumber, and the MONITOR branch
            /// switches on AssignmentName.
            /// </summary>
            public CustomHardware(string AudioCh, LayerType WhatType, string Name, int Number, int strip, MainSurfaceDm Mydm)
            {
                AudioChannelName = AudioCh;
                AssignmentName = Name;
                AssignmentNumber = Number;
                StripIndex = strip;

                Mysurface = Mydm;
                SetupforLayerType(WhatType);
            }

            /// <summary>
            /// Writes the id for each connection of the given type into ConnectionIds. Only the
            /// constructor calls it, so assigning Type later through its public setter leaves the
            /// table as it was built.
            /// </summary>
            void SetupforLayerType(LayerType LType)
            {
                Type = LType;
            switch (Type)
                {
                    // Input ids depend on neither AssignmentNumber nor StripIndex, so every input
                    // strip gets the same table, with the literal 1 in the Mode slot.
                    case LayerType.INPUT:

                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomFader;
                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOnSw;
                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomMutePnH;
                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomMutePnHStatus;
                        ConnectionIds[(int)Connections.OnColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOnColour;
                        ConnectionIds[(int)Connections.OnFlash] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOnFlash;
                        ConnectionIds[(int)Connections.SoloStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomSoloStatus;
                        ConnectionIds[(int)Connections.SoloColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomSoloColour;
                        ConnectionIds[(int)Connections.SoloPnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomSoloPnH;
                        ConnectionIds[(int)Connections.SoloPress] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomSoloPress;
                        ConnectionIds[(int)Connections.SoloRelease] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomSoloRelease;
                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomItemName;
                        ConnectionIds[(int)Connections.Mode] = 1;
                        ConnectionIds[(int)Connections.OpenLed] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomChannelOpenled;

                        break;

                    case LayerType.OUTPUT:

                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelFader;
                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnSw;
                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelMutePnH;
                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelMutePnHStatus;
                        ConnectionIds[(int)Connections.OnColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnColour;
                        ConnectionIds[(int)Connections.OnFlash] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnFlash;
                        ConnectionIds[(int)Connections.SoloStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloStatus;
                        ConnectionIds[(int)Connections.SoloColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloColour;
                        ConnectionIds[(int)Connections.SoloPnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloPnH;
                        ConnectionIds[(int)Connections.SoloPress] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloPress;
                        ConnectionIds[(int)Connections.SoloRelease] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloRelease;
                        // Name and Mode are offset by how far the assignment lies past the mix
                        // channels. An AssignmentNumber of MaxMixChannels + 2 gives
                        // CustomChannelOutputBusMode + 2 for Name and CustomOutputChannelOpenled +
                        // 2 for Mode. OpenLed stays 0 for outputs.
                        ConnectionIds[(int)Connections.Name] = (ushort)((ushort)StateVariableIDs.LayerCtlSvIds.CustomChannelOutputBusMode + AssignmentNumber - BaseObject.MaxMixChannels);
                        ConnectionIds[(int)Connections.Mode] = (ushort)((ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOpenled + AssignmentNumber - BaseObject.MaxMixChannels);
                        break;

                    case LayerType.VCA:

                        // VCA strips set no mute press-and-hold slots. They fill the two Dummy
                        // press-and-hold slots instead, which no other layer type writes.
                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.VCAFader;
                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.VCAOnSw;
                        ConnectionIds[(int)Connections.OnColour] = (ushort)StateVariableIDs.LayerCtlSvIds.VCAOnColour;
                        ConnectionIds[(int)Connections.OnFlash] = (ushort)StateVariableIDs.LayerCtlSvIds.VCAOnFlash;
                        ConnectionIds[(int)Connections.SoloStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.VCASoloStatus;
                        ConnectionIds[(int)Connections.SoloColour] = (ushort)StateVariableIDs.LayerCtlSvIds.VCASoloColour;
                        ConnectionIds[(int)Connections.SoloPnH] = (ushort)StateVariableIDs.LayerCtlSvIds.VCASoloPnH;
                        ConnectionIds[(int)Connections.SoloPress] = (ushort)StateVariableIDs.LayerCtlSvIds.VCASoloPress;
                        ConnectionIds[(int)Connections.SoloRelease] = (ushort)StateVariableIDs.LayerCtlSvIds.VCASoloRelease;
                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.VCAName;
                        ConnectionIds[(int)Connections.DummyPressandHold] = (ushort)StateVariableIDs.LayerCtlSvIds.DummyPressandHold;
                        ConnectionIds[(int)Connections.DummyPressandHoldstatus] = (ushort)StateVariableIDs.LayerCtlSvIds.DummyPressandHoldstatus;
                        break;

                    case LayerType.MONITOR:
                        {
                            // Monitor strips are matched on the exact AssignmentName text. The
                            // four named cases all reuse the LCR mute press-and-hold ids, and any
                            // other name falls to the default branch.
                            switch (AssignmentName)
                            {
                                case "LCR":
                                    {
                                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.AuditionControlRoomFaderA; // LCR Level Fader
                                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMute;
                                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnH;
                                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnHStatus;
                                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRStatusColour;
                                        ConnectionIds[(int)Connections.Mode] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRStatusFlash;
                                        ConnectionIds[(int)Connections.OpenLed] = 123;
                                        break;
                                    }
                                case "Wedge":
                                    {
                                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.WedgeFader;
                                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.WedgeMute;
                                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnH;
                                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnHStatus;
                                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.WedCol;
                                        ConnectionIds[(int)Connections.Mode] = 121;
                                        ConnectionIds[(int)Connections.OpenLed] = 123;
                                        break;
                                    }
                                case "Phones":
                                    {
                                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.PhonesFader;
                                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.PhonesMute;
                                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnH;
                                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnHStatus;
                                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.PhonesCol;
                                        ConnectionIds[(int)Connections.Mode] = 121;
                                        ConnectionIds[(int)Connections.OpenLed] = 123;
                                        break;
                                    }
                                case "Monitor LR":
                                    {
                                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.AuditionControlRoomFaderB;
                                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.MonMute;
                                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnH;
                                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.LCRMutePnHStatus;
                                        ConnectionIds[(int)Connections.Name] = (ushort)StateVariableIDs.LayerCtlSvIds.MonCol;
                                        ConnectionIds[(int)Connections.Mode] = 121;
                                        ConnectionIds[(int)Connections.OpenLed] = 123;
                                        break;
                                    }
                                default: // Show Buttons
                                    {
                                        ConnectionIds[(int)Connections.Fader] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelFader;
                                        ConnectionIds[(int)Connections.OnSW] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnSw;
                                        ConnectionIds[(int)Connections.MutePnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelMutePnH;
                                        ConnectionIds[(int)Connections.MutePnHStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelMutePnHStatus;
                                        ConnectionIds[(int)Connections.OnColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnColour;
                                        ConnectionIds[(int)Connections.OnFlash] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelOnFlash;
                                        // Below MaxMixChannels the strip gets the full solo set,
                                        // with Name counting from 197 and Mode from 269, so
                                        // AssignmentNumber 3 yields 200 and 272. From
                                        // MaxMixChannels up, only SoloStatus is set (to
                                        // CustomOnFlash), Name counts from 200 and Mode is fixed
                                        // at 272. The first such strip, with AssignmentNumber
                                        // equal to MaxMixChannels, therefore also gets 200 and
                                        // 272.
                                        if (AssignmentNumber < BaseObject.MaxMixChannels)
                                        {
                                            ConnectionIds[(int)Connections.SoloStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloStatus;
                                            ConnectionIds[(int)Connections.SoloColour] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloColour;
                                            ConnectionIds[(int)Connections.SoloPnH] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloPnH;
                                            ConnectionIds[(int)Connections.SoloPress] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloPress;
                                            ConnectionIds[(int)Connections.SoloRelease] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOutputChannelSoloRelease;
                                            ConnectionIds[(int)Connections.Name] = (ushort)(197 + AssignmentNumber);
                                            ConnectionIds[(int)Connections.Mode] = (ushort)(269 + AssignmentNumber);
                                        }
                                        else
                                        {
                                            ConnectionIds[(int)Connections.SoloStatus] = (ushort)StateVariableIDs.LayerCtlSvIds.CustomOnFlash;
                                            ConnectionIds[(int)Connections.Name] = (ushort)(200 + AssignmentNumber - BaseObject.MaxMixChannels);
                                            ConnectionIds[(int)Connections.Mode] = 272;
                                        }

                                    }
                                    break;
                            }
                            break;
                        }

                    case LayerType.BLANK:

                        // Blank strips write only three slots, all with literal values, and
                        // MutePnH gets the same value as OnSW.
                        ConnectionIds[(int)Connections.Fader] = 646;
                        ConnectionIds[(int)Connections.OnSW] = 647;
                        ConnectionIds[(int)Connections.MutePnH] = 647;
                        break;
                }

            }

            /// <summary>
            /// Returns an index in one space where inputs come first and outputs follow. An input
            /// name gives its position in SystemInputChannelNames, or -1 when absent, as
            /// Array.IndexOf does. An output or monitor name at output position 2 gives
            /// MaxInputChannels + 2.
            /// </summary>
            public int ChannelIndex()
            {
                int Index = 0;
                switch (Type)
                {
                    case LayerType.INPUT:
                        Index = Array.IndexOf(BaseObject.SystemInputChannelNames, AudioChannelName);
                        break;

                    case LayerType.OUTPUT:
                    case LayerType.MONITOR:
                        Index = BaseObject.getIndexOfSystemOutputNames(AudioChannelName);
                        Index = Index + BaseObject.MaxInputChannels;
                        break;
                }
                return Index;
            }


            /// <summary>
            /// Applies the output mapping to any name, whatever this strip's Type, so an input name
            /// passed here is looked up among the output names.
            /// </summary>
            public int ChannelIndex(string Name)
            {

                int Index = BaseObject.getIndexOfSystemOutputNames(Name);
                return Index = Index + BaseObject.MaxInputChannels;

            }
        }

        private static string LayerFolderPath = @"C:\Galritra\GalritraLayers";

        #region Locks

        /// <summary>
        /// These unnamed System.Threading.Mutex objects are static, so each lock is shared by every
        /// LayerControllerObj in the process but not across processes. A Mutex is owned by the
        /// thread that acquires it and must be released on that same thread.
        /// </summary>
        private static readonly Mutex CustomLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// Static, with one slot per layer fader, so all controllers read and write the same
        /// NumberOfLayerFaders entries.
        /// </summary>
        public static FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[BaseObject.NumberOfLayerFaders];

        #region CalcEqDynamicsAssignmentMutex

        private static readonly Mutex EqDynamicsControlLayerAssignmentMutex = new Mutex();

        #endregion

        #region FaderLayerAssignmentMutex

        private static readonly Mutex FaderLayerAssignmentMutex = new Mutex();

        #endregion

        #region CalcTopBottomControlLayerAssignmentMutex

        private static readonly Mutex TopBottomControlLayerAssignmentMutex = new Mutex();

        #endregion CalcTopBottomControlLayerAssignmentMutex

        #region CalcCentreBusLayerAssignmentMutex

        private static readonly Mutex CentreBusLayerAssignmentMutex = new Mutex();

        #endregion CalcCentreBusLayerAssignmentMutex

        #region InputChannelBussesMutex

        private static readonly Mutex InputBussesMutex = new Mutex();

        #endregion InputChannelBussesMutex

        #region InputGainMutex

        private static readonly Mutex InputGainMutex = new Mutex();

        #endregion InputGainMutex

        #region TopBottomGainMutex

        private static readonly Mutex TopBottomGainMutex = new Mutex();

        #endregion TopBottomGainMutex

        #endregion

        /// <summary>
        /// Matches the void(ushort) handlers in this file, each of which takes a state-variable id.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);

        public delegate void CallBackFunction(ushort offset);

        /// <summary>
        /// Sets the colours of the two scroll keys and returns after the first case that applies.
        /// VcaLayerActive is tested before InputLayerActive, so the VCA layer darkens both keys
        /// even if the input flag is also set.
        /// </summary>
        private void UpdateScrollSwitches()
        {
            if (VcaLayerActive)
            {
                ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
                return;
            }
            if (InputLayerActive)
            {
                // In output-follow mode on a NEWAGE console the keys use the follow colour and act
                // as a two-way pair: at BusFollowIndex 0 only the right key lights, and at any
                // other index only the left one does.
                if (BusFollowMode == FollowModes.FaderFollowOutputs && BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_NEWAGE)
                {
                    if (BusFollowIndex == 0)
                    {
                        ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                        ScrollRightSw.updateSwitchStatus((byte)OnFollowColour);
                        return;
                    }
                    ScrollLeftSw.updateSwitchStatus((byte)OnFollowColour);
                    ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
                    return;
                }
                // Outside that mode the left key is dark only at strip 0. The right key stays lit
                // at every input position because no upper limit is tested.
                if (CurrentStripIndex == 0)
                {
                    ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                    ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                    return;
                }
                ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                return;
            }
            else
            {
                // On the output layer the right key goes dark only when CurrentOutputStripIndex
                // equals MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots -
                // NumberOfMultiChannelSlots + ScreenOffsett. The test is for equality, so an index
                // past that value still lights both keys.
                if (CurrentOutputStripIndex == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots - BaseObject.NumberOfMultiChannelSlots + MySurfaceDM.ScreenOffsett))
                {
                    ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                    ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
                    return;
                }
                ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                return;
            }
        }

        /// <summary>
        /// Sends the value 1 for the IOAnalogueRackPresent id through a SpoofSwitch, passing
        /// this.Handle for both handle arguments. The steps run in order: set the target, write
        /// Data, call SpoofData, then call SendSpoof.
        /// </summary>
        public void UpdateIORack()
        {
            SpoofSwitch spoofer1 = new SpoofSwitch(this);
            spoofer1.SetServer(this.Handle, (ushort)StateVariableIDs.LayerCtlSvIds.IOAnalogueRackPresent, this.Handle);
            spoofer1.Data = 1;
            spoofer1.SpoofData();
            spoofer1.SendSpoof();
        }

        /// <summary>
        /// Re-sends the current value of the state variable named by SVID to its subscribers
        /// without changing it. CopyAssignFunction, CueRippleAssignFunction and SafeAssignFunction
        /// below do the same for their own ids.
        /// </summary>
        public void UpdateIORackFunction(ushort SVID)
        {
            StateVars TestVal;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out TestVal);
            TestVal.NotifySubscriber();
            return;
        }

        public void CopyAssignFunction(ushort SVID)
        {
            StateVars TestVal;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out TestVal);
            TestVal.NotifySubscriber();
            return;

        }

        public void CueRippleAssignFunction(ushort SVID)
        {
            StateVars TestVal;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out TestVal);
            TestVal.NotifySubscriber();
            return;

        }

        public void SafeAssignFunction(ushort SvID)
        {

            StateVars TestVal;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out TestVal);
            TestVal.NotifySubscriber();
            return;
        }


        public void LCRStatusSwitchFunction(ushort SvID)
        {
        }



        /// <summary>
        /// Sets the LCR status variable to yellow when On is true and to off otherwise, then
        /// notifies so that subscribers receive the new colour.
        /// </summary>
        public void UpdateLCRColour(bool On)
        {

            if (On)
            {
                OutputlayerLCRstatusSv.Data = (byte)SwitchDrv.SwitchColours.statusYellow;
            }
            else
            {
                OutputlayerLCRstatusSv.Data = (byte)SwitchDrv.SwitchColours.statusOff;
            }

            OutputlayerLCRstatusSv.NotifySubscriber();
            return;


        }

       

        /// <summary>
        /// Acts on the pop-out only when SvID minus VCASPopEnable equals the popped-out VCA and a
        /// pop-out is active; for example, SvID VCASPopEnable + 4 selects VCA 4.
        /// TestForVcaPopOutgroup then decides whether the group is shown again with
        /// LayerProcessor(3) or torn down.
        /// </summary>
        public void VCAsUpdatedCallBack(ushort SvID)
        {

            if ((ushort)(SvID - (ushort)StateVariableIDs.LayerCtlSvIds.VCASPopEnable) == VCA_PopoutChannel && this.VCA_PopoutActive)
            {
                if (MySurfaceDM.TestForVcaPopOutgroup(VCA_PopoutChannel))
                {
                    MySurfaceDM.EnableVcaPopOutgroup(VCA_PopoutChannel);
                    LayerProcessor(3);

                    VCA_PopoutActive = true;

                    updateSelectSwitches(VCA_PopoutChannel, false);
                }
                else
                {
                    // The teardown runs in this order: hide the group, disable it, call
                    // LayerProcessor(25), then clear VCA_PopoutActive and the selected switch.
                    MySurfaceDM.HideVcaPopoutgroup();
                    MySurfaceDM.DisableVcaPopOutgroup(true);
                    LayerProcessor(25);
                    VCA_PopoutActive = false;
                    ClearSelectedSwitch();
                }
                // Runs after either branch, so the channel layout is refreshed whether the pop-out
                // stays or goes.
                updateChannelLayout(true);
            }

            // Separately from the pop-out check, whenever the VCA layer is active its fader set is
            // rebuilt after any VCA update.
            if (VcaLayerActive)
            {
                createAssignmentAndRunVcaFaderSet(false);
            }
        }



        #region BUS FUNCTIONS

        void UsergroupFunction(ushort ID)
        {
            if (RunningFlag)
            {
            }
        }




        /// <summary>
        /// Toggles collapsed bus mode. The collapse button is set to 0.5 opacity when expanded and
        /// full opacity when collapsed. In both states a popped-out bus (any value but 255) is sent
        /// again through Selected_Bus, and the encoder mode is evaluated last, after the flag has
        /// changed.
        /// </summary>
        void MultiBusRow_Collasped_Function(ushort Id)
        {
            if (RunningFlag)
            {
                if (MySurfaceDM.CollapsedBusMode)
                {
                    this.MySurfaceDM.CollapsedBusMode = false;
                    this.MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 0.5;
                    if (BUS_PopoutChannel != 255)
                    {
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                    }

                }
                else
                {
                    this.MySurfaceDM.CollapsedBusMode = true;
                    this.MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 1;
                    if (BUS_PopoutChannel != 255)
                    {
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                    }
                }
                MySurfaceDM.LowerEncoderCtrl.FindEncoderMode();
            }
        }

        /// <summary>
        /// Toggles MultiBusCopyFromMain between 255 and 1 and notifies in both cases. Switching it
        /// to 1 also sends the popped-out bus as MultiBusCopyDest, unless no bus is popped out.
        /// </summary>
        void MultiBusRow_CopyFromMain_Function(ushort Id)
        {
            if (RunningFlag)
            {
                if (MySurfaceDM.MultiBusCopyFromMain.Data == 255)
                {
                    MySurfaceDM.MultiBusCopyFromMain.Data = 1;
                    if ((byte)BUS_PopoutChannel != 255)
                    {
                        MySurfaceDM.MultiBusCopyDest.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.MultiBusCopyDest.NotifySubscriber();
                    }
                }
                else
                {
                    MySurfaceDM.MultiBusCopyFromMain.Data = 255;
                }
                MySurfaceDM.MultiBusCopyFromMain.NotifySubscriber();
            }
        }

        /// <summary>
        /// Uses the same 255/1 toggle as the copy-from-main handler, without the destination step.
        /// </summary>
        void MultiBusRow_CopyFromBus_Function(ushort Id)
        {
            if (RunningFlag)
            {
                if (MySurfaceDM.MultiBusCopyFromBus.Data == 255)
                {
                    MySurfaceDM.MultiBusCopyFromBus.Data = 1;
                }
                else
                {
                    MySurfaceDM.MultiBusCopyFromBus.Data = 255;
                }
                MySurfaceDM.MultiBusCopyFromBus.NotifySubscriber();
            }
        }

        /// <summary>
        /// Sends the popped-out bus to MultiBusPaste on every press, including 255 when none is
        /// popped out. Selected_Bus is sent again afterwards only in collapsed mode with a bus
        /// selected.
        /// </summary>
        void MultiBusRow_Paste_Function(ushort Id)
        {
            if (RunningFlag)
            {
                {
                    MySurfaceDM.MultiBusPaste.Data = (byte)BUS_PopoutChannel;
                    MySurfaceDM.MultiBusPaste.NotifySubscriber();
                }

                if (MySurfaceDM.CollapsedBusMode && BUS_PopoutChannel != 255)
                {
                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                    MySurfaceDM.Selected_Bus.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Sends the popped-out bus, or 255 when none is selected, as the solo-follow value.
        /// </summary>
        void MultiBusRow_SoloFollow_Function(ushort Id)
        {
            if (RunningFlag)
            {
                MySurfaceDM.MultiBusSoloFollow.Data = (byte)BUS_PopoutChannel;
                MySurfaceDM.MultiBusSoloFollow.NotifySubscriber();
            }
        }

        /// <summary>
        /// Handles a press on a multi-bus row key. The bus index is ID - MultiBusOutSel1, so
        /// MultiBusOutSel1 + 5 selects bus 5. Pressing the bus already popped out clears the
        /// selection, and any other index below MaxOutputChannels becomes the new selection. Larger
        /// indexes, an ID of 0, or RunningFlag being false do nothing.
        /// </summary>
        void MultiBusRowFunction(ushort ID)
        {
            ushort Selected = 0;
            if ((RunningFlag) && (ID != 0))
            {
                Selected = (ushort)(ID - (ushort)StateVariableIDs.LayerCtlSvIds.MultiBusOutSel1);

                #region TOGGLE BUS

                if (BUS_PopoutChannel == Selected)
                {
                    // On deselect, the fader layer set is deactivated before it is cleared and
                    // renamed. BUS_PopoutChannel goes back to 255 so that the next press on any
                    // bus takes the select path.
                    EnableChannelLayerSwitches(true);

                    //set to no selection
                    BUS_PopoutChannelLayerA = 255;
                    MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannelLayerA;
                    MySurfaceDM.Selected_Bus.NotifySubscriber();

                    DisableFaders();

                    MySurfaceDM.SelectMultiBusPopOutgroup(255, StateVariableIDs.OutputChannelBusModes.NotSet, 0);

                    FaderLayerAssignment.DeActivateSet();
                    FaderLayerAssignment.ClearSet();
                    FaderLayerAssignment.Name = "Multi Bus BusFollow";
                    BUS_PopoutChannel = 255;
                    _BUS_PopoutActive = false;

                    //turn off buttons and clear state as well 
                    for (int ret = 0; ret < 16; ret++)
                    {
                        // Resets the first 16 on-switches to green with status off and a switch
                        // status of 0, so OnSwitchArray needs at least 16 entries.
                        OnSwitchArray[ret].SetupSwitchColours(SwitchDrv.SwitchColours.GREEN, SwitchDrv.SwitchColours.statusOff);
                        OnSwitchArray[ret].putSwitchStatus(0);
                    }
                }

                #endregion



                #region SHOW BUS
                else
                {
                    if (Selected < BaseObject.MaxOutputChannels)
                    {
                        // Moving straight from one bus to another skips the deselect steps above,
                        // so faders and on-switches are not reset here. The group is shown with
                        // the mode and width MySurfaceDM reports for that bus.
                        BUS_PopoutChannel = Selected;    // Update the current Bus selected to find the Multi Bus channel to link.  
                        BUS_PopoutChannelLayerA = Selected;

                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();

                        MySurfaceDM.SelectMultiBusPopOutgroup(BUS_PopoutChannel, MySurfaceDM.GetCurrentBusMode(BUS_PopoutChannel), MySurfaceDM.GetBusWidth(BUS_PopoutChannel));
                    }
                }

                #endregion



            }
        }

        #endregion BUS FUNCTIONS



        /// <summary>
        /// Sets Data to 1 on each channel-open entry for this screen side and calls
        /// ChannelOpen_Function with the matching id, which starts at 185 plus the side offset and
        /// rises by one per slot. With ScreenOffsett 8 and 24 slots, the left side covers indexes 8
        /// to 23 with ids 193 to 208, and the other side covers 0 to 15 with ids 185 to 200. Data
        /// is written before each call.
        /// </summary>
        public void clearChannelOpenLeds()
        {
            int StartIndex = MySurfaceDM.ScreenOffsett;
            ushort CSvNum = (ushort)(185 + MySurfaceDM.ScreenOffsett);
            int reduction = 0;
            if (!MySurfaceDM.CustomScreenSideIsLeft)
            {
                StartIndex = 0;
                reduction = MySurfaceDM.ScreenOffsett;
                CSvNum = 185;
            }



            for (int ret = StartIndex; ret < BaseObject.NumberOfMultiChannelSlots - reduction; ret++)
            {
                ChannelOpenSvArray[ret].Data = 1;
                ChannelOpen_Function(CSvNum++);
            }
        }




        /// <summary>
        /// Sets the enable flag for every id from VCAFader up to, but not including, VCASoloColour.
        /// Incrementing the enum steps through every underlying number in that range, named or not,
        /// and ContainsKey keeps ids that are missing from the map from being written.
        /// </summary>
        private void EnableChannelLayerSwitches(bool NewState)
        {
                    for (StateVariableIDs.LayerCtlSvIds count = StateVariableIDs.LayerCtlSvIds.VCAFader; count < StateVariableIDs.LayerCtlSvIds.VCASoloColour; count++)
           
                {
                    if (HardwareEnableMap.ContainsKey(count))
                {
                    HardwareEnableMap[count] = NewState;
                }

               
                    }
        }

        /// <summary>
        /// Writes the GEQMode enable flag only when the map already holds a VCAFader entry;
        /// EnableFollowLayerSwitches does the same for Follow.
        /// </summary>
        private void EnableGEQLayerSwitches(bool NewState)
        {
            if (HardwareEnableMap.ContainsKey(StateVariableIDs.LayerCtlSvIds.VCAFader))
            {
                HardwareEnableMap[StateVariableIDs.LayerCtlSvIds.GEQMode] = NewState;
            }
        }
        private void EnableFollowLayerSwitches(bool NewState)
        {
            if (HardwareEnableMap.ContainsKey(StateVariableIDs.LayerCtlSvIds.VCAFader))
            {
                HardwareEnableMap[StateVariableIDs.LayerCtlSvIds.Follow] = NewState;
            }
        }

        #region BUS FOLLOW

        /// <summary>
        /// Adds one Login assignment, routed ToRouter, with Parent.Name and the audio device name,
        /// for the view id that matches this process's surface name. The four master and slave
        /// names select View_A to View_D, or the DummyView ids when IsDummy is true. Any other
        /// process name keeps the default id 100.
        /// </summary>
        private void AddAssignment_Status_to_Set(ref AssignmentSet SetToAdd, bool IsDummy = false)
        {
            ushort SurfaceName = 100;
            if (!IsDummy)
            {
                if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlView_A;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlView_B;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlView_C;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlView_D;
                }

            }
            else
            {
                if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlDummyView_A;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlDummyView_B;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlDummyView_C;
                }
                else if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
                {
                    SurfaceName = (ushort)StateVariableIDs.LayerCtlSvIds.LayerctlDummyView_D;
                }
            }
            // Switch Assignment Status LED
            SetToAdd.AddAssignment(Parent.Name, Globals.STR_AudioDeviceName, SurfaceName, 0, 0, Message.eConnectionControlCodes.Login, Message.eEventMode.ToRouter);
        }




        #endregion






        #region Layer Objects


        /// <summary>
        /// The custom input, output and multi layers, FX input, and both VCA layer actions only
        /// refresh assignment status through AssignMentSet_Status_Function.
        /// </summary>
        private void CustomInputActions()
        {
            AssignMentSet_Status_Function();
        }

        private void CustomOutputActions()
        {
            AssignMentSet_Status_Function();
        }

        private void multilayerAction()
        {
            AssignMentSet_Status_Function();
        }

        /// <summary>
        /// Waits 10 ms, then moves the GEQ window on screen for the strip at
        /// CurrentOutputStripIndex + SelectedIndex, cast to ushort. NoGEQLayerAction below moves it
        /// off screen with index 0.
        /// </summary>
        private void GEQLayerAction()
        {
            Thread.Sleep(10);
            ushort Chosenindex = (ushort)(CurrentOutputStripIndex + SelectedIndex);
            ShiftGEQWindowPosition(MainScreen.GEQWindowOnScreen, true, Chosenindex);
        }

        private void NoGEQLayerAction()
        {
            ShiftGEQWindowPosition(MainScreen.GEQWindowOffScreen, false, 0);
        }

        private void customMultiLayerAction()
        {
            AssignMentSet_Status_Function();
        }

        private void FxInputAction()
        {
            AssignMentSet_Status_Function();
        }

        private void FxWindowChange()
        {
            MySurfaceDM.SingleFXUnit.ShowFxWindow(false);
        }

        /// <summary>
        /// Moves all input windows and then the VCA display window, pausing 10 ms before each move,
        /// and marks the VCA display as shown only after it has moved.
        /// </summary>
        private void MFCLayerAction()
        {
            Thread.Sleep(10);
            MySurfaceDM.MyMultiChannelWindow.MoveTOTALLY_ALL_InputWindows();
            Thread.Sleep(10);
            MySurfaceDM.vcaDisplayWnd.MoveVCADisplayWnd(true);
            MySurfaceDM.vcaDisplayWnd.IsShown = true;
        }

        /// <summary>
        /// InputChangelayerExtracted runs first. VcaLayerActive is then cleared, so the index
        /// change for CurrentStripIndex runs with the VCA flag already off.
        /// </summary>
        private void InputLayerAction()
        {
            InputChangelayerExtracted();
            VcaLayerActive = false;
            processInputIndexChange(CurrentStripIndex, false, true);
        }

        private void VCALayerAction()
        {
            AssignMentSet_Status_Function();
        }

        private void CustomVCALayerAction()
        {
            AssignMentSet_Status_Function();
        }

        //AddLayerProcessor Commands
        #endregion
    }
}
