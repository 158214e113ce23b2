/*
 * Handles the layer controller's switch functions and describes the wiring of custom hardware
 * strips. Most switch handlers first check RunningFlag. They then write a value into a shared
 * state variable on the surface data module, such as the selected bus, the multi-bus copy or paste
 * flags or the popout channel, and call NotifySubscriber so listeners receive the change. Several
 * simpler handlers only look up a state variable by ID in SvMap and notify it. Scroll switch
 * colours are worked out from whichever layer is active and where the strip view sits. The nested
 * CustomHardware class turns a layer type into a fixed table of connection IDs for fader, switch,
 * solo, name and mode endpoints; for monitors the assignment name also picks the table.
 */
using System.Runtime.CompilerServices;
using System;
using System.Threading;

namespace Galritra.Objects
{
    using LorroFen;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using EcoIndependentWindows;
    using static Galritra.Globals;
    using Galritra.Objects.StateVariablesIds;
    using EcoIndependentWindows.StateVariables;
    using Etype_MainSurface;
    using static Etype_MainSurface.MainSurfaceDm;
    using static SharedResources.ObjectSystem.Encoders.EncoderEvents;
    using SharedResources;

    /// <summary>
    /// Encapsulates all behaviour for controlling the various Layered controls
    /// </summary>
    /// <seealso cref="Galritra.Objects.SurfaceObject" />
    public partial class LayerControllerObj : SurfaceObject
    {
        #region Public Declarations

        /// <summary>
        /// The layer folder path
        /// </summary>
        private static string LayerFolderPath = @"C:\Galritra\GalritraLayers";

        /// <summary>
        /// The custom layer assignment mutex
        /// </summary>
        private static readonly Mutex CustomLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// The faderdata table array
        /// </summary>
        public static FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[NumberOfLayerFaders];

        /// <summary>
        /// The eq dynamics control layer assignment mutex
        /// </summary>
        private static readonly Mutex EqDynamicsControlLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// The fader layer assignment mutex
        /// </summary>
        private static readonly Mutex FaderLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// The top bottom control layer assignment mutex
        /// </summary>
        private static readonly Mutex TopBottomControlLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// The centre bus layer assignment mutex
        /// </summary>
        private static readonly Mutex CentreBusLayerAssignmentMutex = new Mutex();

        /// <summary>
        /// The input busses mutex
        /// </summary>
        private static readonly Mutex InputBussesMutex = new Mutex();

        /// <summary>
        /// The input gainmutex
        /// </summary>
        private static readonly Mutex InputGainMutex = new Mutex();

        /// <summary>
        /// The top bottom gainmutex
        /// </summary>
        private static readonly Mutex TopBottomGainMutex = new Mutex();

        /// <summary>
        /// Updates the state of the scroll switches.
        /// </summary>
        private void UpdateScrollSwitches()
        {
            // Colours are picked by the active layer, checked in order: the VCA layer comes before
            // the input layer, and any other state is treated as the output layer. On the VCA
            // layer both scroll switches show the off colour.
            if (VcaLayerActive)
            {
                ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
            }
            else
                if (InputLayerActive)
            {
                // On a FareastSplit console that follows outputs, the switches show BusFollowIndex
                // instead of the strip position. Index 0 lights only the right switch in the
                // follow colour, and any other index lights only the left switch.
                if (BusFollowMode == FollowModes.FaderFollowOutputs && DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.FareastSplit)
                {
                    if (BusFollowIndex == 0)
                    {
                        ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                        ScrollRightSw.updateSwitchStatus((byte)OnFollowColour);
                    }
                    else
                    {
                        ScrollLeftSw.updateSwitchStatus((byte)OnFollowColour);
                        ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
                    }
                }
                else
                {
                    // Strip index 0 is the left end, so only the right switch is lit there. At any
                    // other position both switches are lit, because no upper bound is tested on
                    // the input layer.
                    if (CurrentStripIndex == 0)
                    {
                        ScrollLeftSw.updateSwitchStatus((byte)OffScrollColour);
                        ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                    }
                    else
                    {
                        ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                        ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                    }
                }
            }
            else
            {
                // The last output position is output channels plus mix channels plus extra slots,
                // minus multichannel slots, plus the screen offset. At that position only left
                // scrolling is lit. For example, 16 outputs, 8 mixes, 4 extra slots, 2
                // multichannel slots and offset 0 give an end index of 26.
                if (CurrentOutputStripIndex == MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots - NumberOfMultiChannelSlots + MySurfaceDM.ScreenOffsett)
                {
                    ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                    ScrollRightSw.updateSwitchStatus((byte)OffScrollColour);
                }
                else
                {
                    ScrollLeftSw.updateSwitchStatus((byte)OnScrollColour);
                    ScrollRightSw.updateSwitchStatus((byte)OnScrollColour);
                }
            }
        }

        /// <summary>
        /// Updates the io rack.
        /// </summary>
        public void UpdateIORack()
        {
            // The toggle is sent as a spoofed switch message. This object's Handle is both source
            // and server, and IORackToggleRelay is the target ID.
            Messages.SpoofSwitch ioRackToggleSpoof = new Messages.SpoofSwitch(this);
            ioRackToggleSpoof.SetServer(Handle, (UInt16)RelayClass.RelayIds.IORackToggleRelay, Handle);
            // Data is set before SpoofData and SendSpoof are called, so the value 1 is in place
            // when the message goes out.
            ioRackToggleSpoof.Data = 1;
            ioRackToggleSpoof.SpoofData();
            ioRackToggleSpoof.SendSpoof();
        }

        /// <summary>
        /// Updates the io rack function.
        /// </summary>
        /// <param name="SVID">The sv identifier.</param>
        public void UpdateIORackFunction(ushort SVID)
        {
            // The raw ID is cast to LayerCtlSvIds for the SvMap lookup. An ID with no entry is
            // ignored and nobody is notified. The state variable's data is not changed, so
            // subscribers re-read whatever value it already holds.
            if (SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out StateVars SV))
            {
                SV.NotifySubscriber();
            }
        }

        /// <summary>
        /// Copies the assign function.
        /// </summary>
        /// <param name="SVID">The sv identifier.</param>
        public void CopyAssignFunction(ushort SVID)
        {
            // This uses the same lookup-and-notify pattern as UpdateIORackFunction. The parameter
            // is used only to find the state variable to notify.
            if (SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out StateVars SV))
            {
                SV.NotifySubscriber();
            }
        }

        /// <summary>
        /// Cues the ripple assign function.
        /// </summary>
        /// <param name="SVID">The sv identifier.</param>
        public void CueRippleAssignFunction(ushort SVID)
        {
            // This is the same lookup-and-notify step. An unmapped ID does nothing.
            if (SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVID, out StateVars SV))
            {
                SV.NotifySubscriber();
            }
        }

        /// <summary>
        /// Safes the assign function.
        /// </summary>
        /// <param name="SvID">The sv identifier.</param>
        public void SafeAssignFunction(ushort SvID)
        {
            // This is the same lookup-and-notify step, keyed by SvID. The stored data is left as
            // it was.
            if (SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out StateVars SV))
            {
                SV.NotifySubscriber();
            }
        }

        /// <summary>
        /// l c rs the status switch function.
        /// </summary>
        /// <param name="SvID">The sv identifier.</param>
        public void LCRStatusSwitchFunction(ushort SvID)
        {
        }

        /// <summary>
        /// Updates the color of the LCR.
        /// </summary>
        /// <param name="On">if set to <c>true</c> [on].</param>
        public void UpdateLCRColour(bool On)
        {
            // Only two colours are used: Amber when On is true and OFF otherwise. The byte is
            // stored before NotifySubscriber runs, so subscribers read the new colour.
            if (On) { OutputlayerLCRstatusSv.Data = (byte)SwitchDrv.SwitchColours.Amber; }
            else { OutputlayerLCRstatusSv.Data = (byte)SwitchDrv.SwitchColours.OFF; };
            OutputlayerLCRstatusSv.NotifySubscriber();
        }

        #endregion Public Declarations

        #region Public Methods

        /// <summary>
        /// Vcases the updated call back.
        /// </summary>
        /// <param name="SvID">The sv identifier.</param>
        public void VCAsUpdatedCallBack(UInt16 SvID)
        {
            // The channel is the offset of SvID from vcaInputXtalk, so the IDs run one per channel
            // from that base. For example, vcaInputXtalk + 3 gives channel 3. An SvID below the
            // base wraps around in the ushort cast.
            ushort SourceCh = (ushort)(SvID - (ushort)StateVariableIDs.LayerCtlSvIds.vcaInputXtalk);
            if (SourceCh == VCA_PopoutChannel)
            {
                // A popout is re-checked only when this update is for the popout channel and the
                // popout is open. Updates for any other channel go straight to the VCA layer
                // refresh below.
                if(VCA_PopoutActive)
                {
                    // If the group still passes TestForVcaPopOutgroup, the window is re-enabled,
                    // the layer moves to VCAmaster and the select switches are updated. Otherwise
                    // the window is hidden and disabled, the layer falls back to SCI and the
                    // selected switch is cleared.
                    if (MySurfaceDM.TestForVcaPopOutgroup(VCA_PopoutChannel))
                    {
                        //Show the vca window
                        MySurfaceDM.EnableVcaPopOutgroup(VCA_PopoutChannel);
                        LayerProcessor((int)StateVariableIDs.LayerCtlSvIds.VCAmaster);
                        VCA_PopoutActive = true;
                        updateSelectSwitches(VCA_PopoutChannel, false);
                    }
                    else
                    {
                        //hide, close the vca window
                        MySurfaceDM.HideVcaPopoutgroup();
                        MySurfaceDM.DisableVcaPopOutgroup(true);
                        LayerProcessor((int)StateVariableIDs.LayerCtlSvIds.SCI);
                        VCA_PopoutActive = false;
                        ClearSelectedSwitch();
                    }
                    // The channel layout is refreshed in both outcomes, after VCA_PopoutActive
                    // holds its new value.
                    updateChannelLayout(true);

                }
            }
            // This step is independent of the popout handling. While the VCA layer is active, its
            // fader assignment set is rebuilt and run, with false passed in.
            if (VcaLayerActive)
            {
                createAssignmentAndRunVcaFaderSet(false);
            }
        }

        /// <summary>
        /// Usergroups the function.
        /// </summary>
        /// <param name="ID">The identifier.</param>
        private void UsergroupFunction(ushort ID)
        {
            // Index stays 0 when the handler is not running or ID is 0. Otherwise it is the offset
            // from UsergroupA; for example, UsergroupA + 2 gives 2. The value is written to the
            // console and no other state changes.
            ushort Index = 0;
            if (RunningFlag)
            {
                if (ID != 0)
                {
                    Index = (ushort)(ID - ((ushort)StateVariableIDs.LayerCtlSvIds.UsergroupA));
                    Console.WriteLine("UsergroupFunction {0}", Index);
                }
            }
        }

        /// <summary>
        /// multis the bus row f collapsed function.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        private void MultiBusRow_Collasped_Function(UInt16 Id)
        {
            // This handler toggles CollapsedBusMode. The collapse button is dimmed to half opacity
            // when leaving collapsed mode and set to full opacity when entering it.
            if (RunningFlag)
            {
                Console.WriteLine("MultiBusRow_Collasped_Function");
                if (MySurfaceDM.CollapsedBusMode == true)
                {
                    //close columns
                    MySurfaceDM.CollapsedBusMode = false;
                    MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 0.5;

                    // A popout channel of 255 means no bus popout is open. Only a real popout
                    // channel is sent again as the selected bus after the mode change.
                    if (!(BUS_PopoutChannel == 255))
                    {
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                    }
                }
                else
                {
                    //open columns
                    MySurfaceDM.CollapsedBusMode = true;
                    MySurfaceDM.BusBarMultiInfo.Collapse_Bus_btn.Opacity = 1;

                    if (!(BUS_PopoutChannel == 255))
                    {
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                    }
                }
                // The lower encoder mode is evaluated again after either branch, once
                // CollapsedBusMode holds its new value.
                MySurfaceDM.LowerEncoderCtrl.FindEncoderMode();
            }
        }

        /// <summary>
        /// Multis the bus row f copy from main function.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        private void MultiBusRow_CopyFromMain_Function(UInt16 Id)
        {
            if (RunningFlag)
            {
                Console.WriteLine("MultiBusRow_CopyFromMain_Function");
                // MultiBusCopyFromMain is a toggle where 255 means off and 1 means on. Turning it
                // on also publishes the open bus popout as the copy destination. Turning it off
                // leaves MultiBusCopyDest as it was.
                if (MySurfaceDM.MultiBusCopyFromMain.Data == 255)
                {
                    MySurfaceDM.MultiBusCopyFromMain.Data = 1;

                    // The test is made on the byte value, the same byte that is stored in
                    // MultiBusCopyDest.
                    if (!((byte)BUS_PopoutChannel == 255))
                    {
                        MySurfaceDM.MultiBusCopyDest.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.MultiBusCopyDest.NotifySubscriber();
                    }

                }
                else
                {
                    MySurfaceDM.MultiBusCopyFromMain.Data = 255;
                }

                // The flag is notified in both branches, after its Data has been set.
                MySurfaceDM.MultiBusCopyFromMain.NotifySubscriber();

            }
        }

        /// <summary>
        /// multis the bus row f copy from bus function.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        private void MultiBusRow_CopyFromBus_Function(UInt16 Id)
        {
            if (RunningFlag)
            {
                Console.WriteLine("MultiBusRow_CopyFromBus_Function");
                // This is the same 255/1 toggle as the copy-from-main flag, but no copy
                // destination is published.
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
        /// multis the bus row f paste function.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        private void MultiBusRow_Paste_Function(UInt16 Id)
        {
            if (RunningFlag)
            {
                Console.WriteLine("MultiBusRow_Paste_Function");
                // The paste value is the popout channel byte and is sent even when it is 255.
                // Selected_Bus is refreshed afterwards only in collapsed mode when a real popout
                // is open.
                MySurfaceDM.MultiBusPaste.Data = (byte)BUS_PopoutChannel;
                MySurfaceDM.MultiBusPaste.NotifySubscriber();

                if (MySurfaceDM.CollapsedBusMode == true)
                {
                    if (!(BUS_PopoutChannel == 255))
                    {
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                    }

                }
            }
        }

        /// <summary>
        /// multis the bus row f solo follow function.
        /// </summary>
        /// <param name="Id">The identifier.</param>
        private void MultiBusRow_SoloFollow_Function(UInt16 Id)
        {
            if (RunningFlag)
            {
                Console.WriteLine("MultiBusRow_SoloFollow_Function");
                // The solo-follow request carries the popout channel as a byte, which is 255 when
                // no popout is open.
                MySurfaceDM.MultiBusSoloFollow.Data = (byte)BUS_PopoutChannel;
                MySurfaceDM.MultiBusSoloFollow.NotifySubscriber();
            }
        }

        /// <summary>
        /// multis the bus row function.
        /// </summary>
        /// <param name="ID">The identifier.</param>
        private void MultiBusRowFunction(UInt16 ID)
        {
            ushort Index = 0;
            if (RunningFlag)
            {
                if (ID != 0)
                {
                    // The row index is the offset from MultiBusRowA; for example, MultiBusRowA + 5
                    // gives bus 5. Pressing the row of the bus that is already popped out closes
                    // the popout. Pressing any other row tries to open that bus.
                    Index = (ushort)(ID - ((ushort)StateVariableIDs.LayerCtlSvIds.MultiBusRowA));
                    Console.WriteLine("MultiBusRowAFunction {0}", Index);
                    if (BUS_PopoutChannel == Index)  //Pop Out Already Open so just deseltect
                    {
                        // Closing turns the channel layer switches back on, publishes 255 as the
                        // selected bus and disables the faders. It then clears the multi-bus
                        // popout group, with the Disabled mode and Centre width, before touching
                        // the fader assignment set.
                        EnableChannelLayerSwitches(true);  //ENABLE CHANNEL Layer Switches
                        //BUS MULTIROW
                        BUS_PopoutChannelLayerA = 255;
                        MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannelLayerA;
                        MySurfaceDM.Selected_Bus.NotifySubscriber();
                        DisableFaders();
                        MySurfaceDM.SelectMultiBusPopOutgroup(255, StateVariableIDs.OutputChannelBusModes.Disabled, StateVariableIDs.OutputChannelBusWidths.Centre);
                        // The fader set is deactivated first and then cleared and renamed. This
                        // leaves an empty set under the follow name.
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Multi Bus BusFollow";
                        BUS_PopoutChannel = 255;
                        _BUS_PopoutActive = false;

                        // The first 16 On switches are reset to red and off colours and shown off.
                        // OnSwitchArray must therefore hold at least 16 entries.
                        for (int i = 0; i < 16; i++)
                        {
                            OnSwitchArray[i].SetupSwitchColours(SwitchDrv.SwitchColours.RED, SwitchDrv.SwitchColours.OFF);
                            OnSwitchArray[i].putSwitchStatus((byte)SwitchDrv.SwitchStatus.Off);
                        }
                    }
                    else //Make This POp Out
                    {
                        // An index at or above MaxOutputChannels is ignored, and the current
                        // popout stays as it is.
                        if (Index < MaxOutputChannels)
                        {
                            BUS_PopoutChannel = Index;
                            BUS_PopoutChannelLayerA = Index;
                            MySurfaceDM.Selected_Bus.Data = (byte)BUS_PopoutChannel;
                            MySurfaceDM.Selected_Bus.NotifySubscriber();
                            // The popout group opens with the bus's current mode and width. These
                            // are looked up after BUS_PopoutChannel and the selected bus have been
                            // set.
                            MySurfaceDM.SelectMultiBusPopOutgroup(BUS_PopoutChannel, MySurfaceDM.GetCurrentBusMode(BUS_PopoutChannel), MySurfaceDM.GetBusWidth(BUS_PopoutChannel));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clear all the "Open" LEd's for the Multi-channel rows.
        /// </summary>
        public void clearChannelOpenLeds()
        {
            // Where the loop starts and the first ID both depend on which side the custom screen
            // is on. On the left, slots start at ScreenOffsett and IDs start at 185 plus that
            // offset. Otherwise slots start at 0, IDs start at 185, and the offset is removed from
            // the end of the range. For example, with 8 slots and offset 2, the left side covers
            // slots 2 to 7 with IDs 187 to 192. The right side covers slots 0 to 5 with IDs 185 to
            // 190.
            int x = MySurfaceDM.ScreenOffsett;
            ushort z = (ushort)(185 + x);
            int localscreenoffset = 0;
            if (!MySurfaceDM.CustomScreenSideIsLeft)
            {
                x = 0;
                localscreenoffset = MySurfaceDM.ScreenOffsett;
                z = 185;
            }
            for (int i = x; i < NumberOfMultiChannelSlots - localscreenoffset; i++)
            {
                // Each slot's Data is set to 1 before ChannelOpen_Function is called with the
                // matching ID. The ID is then advanced, keeping slot and ID in step.
                ChannelOpenSvArray[i].Data = 1;
                ChannelOpen_Function(z++);
            }
        }

        #endregion Public Methods

        /// <summary>
        ///  Enable or disable the Channel Layer Switches.
        /// </summary>
        /// <param name="NewState"></param>
        private void EnableChannelLayerSwitches(bool NewState)
        {
            // The loop walks every LayerCtlSvIds value from InputLayer up to, but not including,
            // BottomLayer. Only IDs already in HardwareEnableMap are changed, so the loop never
            // adds keys.
            for (StateVariableIDs.LayerCtlSvIds i = StateVariableIDs.LayerCtlSvIds.InputLayer; i < StateVariableIDs.LayerCtlSvIds.BottomLayer; i++)
            {
                if (HardwareEnableMap.ContainsKey(i))
                {
                    HardwareEnableMap[i] = NewState;
                }
            }
        }

        /// <summary>
        /// Enable or disable the GEQ Layer Switches.
        /// </summary>
        /// <param name="NewState"></param>
        private void EnableGEQLayerSwitches(bool NewState)
        {
            // The indexer writes GEQInput whenever InputLayer is in the map, and adds GEQInput if
            // it is not there yet.
            if (HardwareEnableMap.ContainsKey(StateVariableIDs.LayerCtlSvIds.InputLayer))
            {
                HardwareEnableMap[StateVariableIDs.LayerCtlSvIds.GEQInput] = NewState;
            }
        }

        /// <summary>
        /// Enable or disable the FOllow layer Switches.
        /// </summary>
        /// <param name="NewState"></param>
        private void EnableFollowLayerSwitches(bool NewState)
        {
            // The indexer writes Follow whenever InputLayer is in the map, and adds Follow if it
            // is not there yet.
            if (HardwareEnableMap.ContainsKey(StateVariableIDs.LayerCtlSvIds.InputLayer))
            {
                HardwareEnableMap[StateVariableIDs.LayerCtlSvIds.Follow] = NewState;
            }
        }

        /// <summary>
        /// Add Assignment to AssignmentSet.
        /// </summary>
        /// <param name="SetToAdd">Set to add Assignment to.</param>       
        private void AddAssignment_Status_to_Set(ref AssignmentSet SetToAdd, bool IsDummy = false)
        {
            // The event ID depends on which surface process this is and whether the assignment is
            // a dummy. Real assignments use 100 to 103 and dummies use 104 to 107, in the order
            // left master, right master, left slave, right slave. A process name that matches none
            // of these keeps the starting value of 100.
            ushort eventID = 100;
            if (!IsDummy)
            {
                if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftMasterSurfaceName)
                {
                    eventID = 100;
                }
                else
                    if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_RightMasterSurfaceName)
                {
                    eventID = 101;
                }
                else
                        if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftSlaveSurfaceName)
                {
                    eventID = 102;
                }
                else
                            if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_RightSlaveSurfaceName)
                {
                    eventID = 103;
                }
            }
            else
            {
                if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftMasterSurfaceName)
                {
                    eventID = 104;
                }
                else
                    if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_RightMasterSurfaceName)
                {
                    eventID = 105;
                }
                else
                        if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_LeftSlaveSurfaceName)
                {
                    eventID = 106;
                }
                else
                            if (MySurfaceDM.MyMainWindows.ProcessParameters.IpProcessName == STR_RightSlaveSurfaceName)
                {
                    eventID = 107;
                }
            }
            
            // One assignment is added from the parent's name to the audio device, using the chosen
            // event ID. Both following ushort arguments are 0, with all connection control codes
            // and the NULL event mode.
            SetToAdd.AddAssignment(Parent.Name,
            STR_AudioDeviceName, 
            eventID,
            (ushort)0,
            (ushort)0,
            Messages.Message.eConnectionControlCodes.All,
            Messages.Message.eEventMode.NULL);
        }

        /// <summary>
        /// a custom hardware
        /// </summary>
        public class CustomHardware
        {
            /// <summary>
            /// Enum Connections
            /// </summary>
            public enum Connections
            {
                /// <summary>
                /// The fader
                /// </summary>
                Fader = 0,

                /// <summary>
                /// The on sw
                /// </summary>
                OnSW = 1,

                /// <summary>
                /// The mute p n h
                /// </summary>
                MutePnH = 2,

                /// <summary>
                /// The mute p n h status
                /// </summary>
                MutePnHStatus = 3,

                /// <summary>
                /// The on colour
                /// </summary>
                OnColour = 4,

                /// <summary>
                /// The on flash
                /// </summary>
                OnFlash = 5,

                /// <summary>
                /// The solo status
                /// </summary>
                SoloStatus = 6,

                /// <summary>
                /// The solo colour
                /// </summary>
                SoloColour = 7,

                /// <summary>
                /// The solo p n h
                /// </summary>
                SoloPnH = 8,

                /// <summary>
                /// The solo press
                /// </summary>
                SoloPress = 9,

                /// <summary>
                /// The solo release
                /// </summary>
                SoloRelease = 10,

                /// <summary>
                /// The name
                /// </summary>
                Name = 11,

                /// <summary>
                /// The mode
                /// </summary>
                Mode = 12,

                /// <summary>
                /// The open led
                /// </summary>
                OpenLed = 13,

                /// <summary>
                /// The dummy press and hold
                /// </summary>
                DummyPressandHold = 14,

                /// <summary>
                /// The dummy press and holdstatus
                /// </summary>
                DummyPressandHoldstatus = 15,

                /// <summary>
                /// The last connection identifier
                /// </summary>
                LastConnectionID = 16
            }

            /// <summary>
            /// Enum LayerType
            /// </summary>
            public enum LayerType
            {
                /// <summary>
                /// The input
                /// </summary>
                INPUT = 0,

                /// <summary>
                /// The output
                /// </summary>
                OUTPUT = 1,

                /// <summary>
                /// The vca
                /// </summary>
                VCA = 2,

                /// <summary>
                /// The monitor
                /// </summary>
                MONITOR = 3,

                /// <summary>
                /// The blank
                /// </summary>
                BLANK = 4
            };

            /// <summary>
            /// Gets or sets the custom set.
            /// </summary>
            /// <value>
            /// The custom set.
            /// </value>
            public AssignmentSet CustomSet;

            /// <summary>
            /// My surface dm
            /// </summary>
            private MainSurfaceDm Mysurface;

            /// <summary>
            /// The connection ids
            /// </summary>
            public UInt16[] ConnectionIds = new UInt16[(int)Connections.LastConnectionID];

            /// <summary>
            /// Gets or sets the name of the audio channel.
            /// </summary>
            /// <value>
            /// The name of the audio channel.
            /// </value>
            public string AudioChannelName { get; set; }

            /// <summary>
            /// Gets or sets the name of the assignment.
            /// </summary>
            /// <value>
            /// The name of the assignment.
            /// </value>
            public string AssignmentName { get; set; }

            /// <summary>
            /// Gets or sets the assignment number.
            /// </summary>
            /// <value>
            /// The assignment number.
            /// </value>
            public int AssignmentNumber { get; set; }

            /// <summary>
            /// Gets or sets the index of the strip.
            /// </summary>
            /// <value>
            /// The index of the strip.
            /// </value>
            public int StripIndex { get; set; }

            /// <summary>
            /// Gets or sets the type.
            /// </summary>
            /// <value>
            /// The type.
            /// </value>
            public LayerType Type { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="CustomHardware"/> class.
            /// </summary>
            /// <param name="AudioCh">The audio chanel name.</param>
            /// <param name="WhatType">Type of the what.</param>
            /// <param name="Name">The name.</param>
            /// <param name="Number">The number.</param>
            /// <param name="strip">The index of the strip.</param>
            /// <param name="Mydm">My DataMoule.</param>
            public CustomHardware(String AudioCh, LayerType WhatType, String Name, Int32 Number, Int32 strip, MainSurfaceDm Mydm)
            {
                // The properties are stored before SetupforLayerType runs, because the OUTPUT and
                // MONITOR cases work out IDs from AssignmentNumber and pick their table by
                // AssignmentName.
                AudioChannelName = AudioCh;
                AssignmentName = Name;
                AssignmentNumber = Number;
                StripIndex = strip;
                Mysurface = Mydm;
                SetupforLayerType(WhatType);
            }

            /// <summary>
            /// Setups the type of the for layer.
            /// </summary>
            /// <param name="LType">Type of the l.</param>
            private void SetupforLayerType(LayerType LType)
            {
                // Each layer type fills its own slots of ConnectionIds. A slot that a type does
                // not set keeps the array's default value of 0.
                Type = LType;
                switch (Type)
                {
                    case LayerType.INPUT:
                        ConnectionIds[(int)Connections.Fader] = 592;
                        ConnectionIds[(int)Connections.OnSW] = 593;
                        ConnectionIds[(int)Connections.MutePnH] = 595;
                        ConnectionIds[(int)Connections.MutePnHStatus] = 596;
                        ConnectionIds[(int)Connections.OnColour] = 594;
                        ConnectionIds[(int)Connections.OnFlash] = 598;
                        ConnectionIds[(int)Connections.SoloStatus] = 580;
                        ConnectionIds[(int)Connections.SoloColour] = 584;
                        ConnectionIds[(int)Connections.SoloPnH] = 583;
                        ConnectionIds[(int)Connections.SoloPress] = 581;
                        ConnectionIds[(int)Connections.SoloRelease] = 582;
                        ConnectionIds[(int)Connections.Name] = 0;
                        ConnectionIds[(int)Connections.Mode] = 1;
                        ConnectionIds[(int)Connections.OpenLed] = 599;
                        break;

                    case LayerType.OUTPUT:
                        ConnectionIds[(int)Connections.Fader] = 425;
                        ConnectionIds[(int)Connections.OnSW] = 427;
                        ConnectionIds[(int)Connections.MutePnH] = 430;
                        ConnectionIds[(int)Connections.MutePnHStatus] = 431;
                        ConnectionIds[(int)Connections.OnColour] = 429;
                        ConnectionIds[(int)Connections.OnFlash] = 432;
                        ConnectionIds[(int)Connections.SoloStatus] = 415;
                        ConnectionIds[(int)Connections.SoloColour] = 419;
                        ConnectionIds[(int)Connections.SoloPnH] = 418;
                        ConnectionIds[(int)Connections.SoloPress] = 416;
                        ConnectionIds[(int)Connections.SoloRelease] = 417;
                        // Output name and mode IDs are offset by AssignmentNumber minus
                        // MaxMixChannels. For example, with MaxMixChannels 8 and AssignmentNumber
                        // 10 they become 135 and 207.
                        ConnectionIds[(int)Connections.Name] = (UInt16)(133 + AssignmentNumber - MaxMixChannels);
                        ConnectionIds[(int)Connections.Mode] = (UInt16)(205 + AssignmentNumber - MaxMixChannels);
                        break;

                    case LayerType.VCA:
                        // The VCA table leaves MutePnH, MutePnHStatus, Mode and OpenLed at 0. It
                        // is the only table that sets the two dummy press-and-hold slots.
                        ConnectionIds[(int)Connections.Fader] = 3;
                        ConnectionIds[(int)Connections.OnSW] = 2;
                        ConnectionIds[(int)Connections.OnColour] = 12;
                        ConnectionIds[(int)Connections.OnFlash] = 16;
                        ConnectionIds[(int)Connections.SoloStatus] = 4;
                        ConnectionIds[(int)Connections.SoloColour] = 10;
                        ConnectionIds[(int)Connections.SoloPnH] = 7;
                        ConnectionIds[(int)Connections.SoloPress] = 5;
                        ConnectionIds[(int)Connections.SoloRelease] = 6;
                        ConnectionIds[(int)Connections.Name] = 0;
                        ConnectionIds[(int)Connections.DummyPressandHold] = 8;
                        ConnectionIds[(int)Connections.DummyPressandHoldstatus] = 9;
                        break;

                    case LayerType.MONITOR:
                        // Monitor wiring is chosen by an exact, case-sensitive match on
                        // AssignmentName. The four named monitors share the same MutePnH,
                        // MutePnHStatus and OpenLed IDs, and none of them sets OnColour, OnFlash
                        // or any solo slot.
                        switch (AssignmentName)
                        {
                            case "LCR":
                                ConnectionIds[(int)Connections.Fader] = 97;
                                ConnectionIds[(int)Connections.OnSW] = 95;
                                ConnectionIds[(int)Connections.MutePnH] = 115;
                                ConnectionIds[(int)Connections.MutePnHStatus] = 116;
                                ConnectionIds[(int)Connections.OpenLed] = 123;
                                ConnectionIds[(int)Connections.Name] = 117;
                                ConnectionIds[(int)Connections.Mode] = 122;
                                break;

                            case "Wedge":
                                ConnectionIds[(int)Connections.Fader] = 90;
                                ConnectionIds[(int)Connections.OnSW] = 114;
                                ConnectionIds[(int)Connections.MutePnH] = 115;
                                ConnectionIds[(int)Connections.MutePnHStatus] = 116;
                                ConnectionIds[(int)Connections.Name] = 119;
                                ConnectionIds[(int)Connections.Mode] = 121;
                                ConnectionIds[(int)Connections.OpenLed] = 123;
                                break;

                            case "Phones":
                                ConnectionIds[(int)Connections.Fader] = 88;
                                ConnectionIds[(int)Connections.OnSW] = 86;
                                ConnectionIds[(int)Connections.MutePnH] = 115;
                                ConnectionIds[(int)Connections.MutePnHStatus] = 116;
                                ConnectionIds[(int)Connections.Name] = 120;
                                ConnectionIds[(int)Connections.Mode] = 121;
                                ConnectionIds[(int)Connections.OpenLed] = 123;
                                break;

                            case "Monitor LR":
                                ConnectionIds[(int)Connections.Fader] = 89;
                                ConnectionIds[(int)Connections.OnSW] = 87;
                                ConnectionIds[(int)Connections.MutePnH] = 115;
                                ConnectionIds[(int)Connections.MutePnHStatus] = 116;
                                ConnectionIds[(int)Connections.Name] = 118;
                                ConnectionIds[(int)Connections.Mode] = 121;
                                ConnectionIds[(int)Connections.OpenLed] = 123;
                                break;

                            // Any other monitor name uses the output fader and switch IDs. An
                            // assignment below MaxMixChannels also gets the output solo IDs, with
                            // name and mode at 197 and 269 plus AssignmentNumber; for example,
                            // AssignmentNumber 3 gives 200 and 272.
                            default:
                                ConnectionIds[(int)Connections.Fader] = 425;
                                ConnectionIds[(int)Connections.OnSW] = 427;
                                ConnectionIds[(int)Connections.MutePnH] = 430;
                                ConnectionIds[(int)Connections.MutePnHStatus] = 431;
                                ConnectionIds[(int)Connections.OnColour] = 429;
                                ConnectionIds[(int)Connections.OnFlash] = 432;
                                if (AssignmentNumber < MaxMixChannels)
                                {
                                    ConnectionIds[(int)Connections.SoloStatus] = 415;
                                    ConnectionIds[(int)Connections.SoloColour] = 419;
                                    ConnectionIds[(int)Connections.SoloPnH] = 418;
                                    ConnectionIds[(int)Connections.SoloPress] = 416;
                                    ConnectionIds[(int)Connections.SoloRelease] = 417;
                                    ConnectionIds[(int)Connections.Name] = (UInt16)(197 + AssignmentNumber);
                                    ConnectionIds[(int)Connections.Mode] = (UInt16)(269 + AssignmentNumber);
                                }
                                else
                                {
                                    // From MaxMixChannels upward, only SoloStatus is set among the
                                    // solo slots. The name continues at 200 plus the offset past
                                    // MaxMixChannels, and the mode is fixed at 272. So an
                                    // AssignmentNumber equal to MaxMixChannels gives name 200 and
                                    // mode 272.
                                    ConnectionIds[(int)Connections.SoloStatus] = 598;
                                    ConnectionIds[(int)Connections.Name] = (UInt16)(200 + AssignmentNumber - MaxMixChannels);
                                    ConnectionIds[(int)Connections.Mode] = 272;
                                }
                                break;
                        }
                        break;

                    case LayerType.BLANK:
                        // Blank strips use one ID for both OnSW and MutePnH, and every other slot
                        // stays at 0.
                        ConnectionIds[(int)Connections.Fader] = 646;
                        ConnectionIds[(int)Connections.OnSW] = 647;
                        ConnectionIds[(int)Connections.MutePnH] = 647;
                        break;

                    // A LayerType value outside the declared members leaves every connection ID at
                    // 0.
                    default:
                        break;
                }
            }

            /// <summary>
            /// Channels the index.
            /// </summary>
            /// <returns>System.Int32.</returns>
            public Int32 ChannelIndex()
            {
                // Inputs are found by their position in SystemInputChannelNames, and Array.IndexOf
                // returns -1 when the name is absent. Outputs and monitors are shifted by
                // MaxInputChannels so both kinds share one index space; for example, output 2 with
                // 64 inputs gives 66. VCA and BLANK return 0.
                Int32 Index = 0;
                if (Type == LayerType.INPUT)
                {
                    Index = Array.IndexOf<String>(SystemInputChannelNames, AudioChannelName);
                }
                else
                    if (Type == LayerType.OUTPUT || Type == LayerType.MONITOR)
                {
                    Index = getIndexOfSystemOutputNames(AudioChannelName);
                    Index += MaxInputChannels;
                }
                return Index;
            }

            /// <summary>
            /// Channels the index.
            /// </summary>
            /// <param name="Name">The name.</param>
            /// <returns>System.Int32.</returns>
            public Int32 ChannelIndex(String Name)
            {
                // This overload treats Name as an output name whatever Type is, and applies the
                // same MaxInputChannels shift as the overload without parameters.
                int index = getIndexOfSystemOutputNames(Name);
                index += MaxInputChannels;

                return index;
            }
        }
    }
}
