/*
 * Moves the fader layer across the input, mix and output strips of the surface and rebuilds
 * everything bound to the new strips: fader, bus, EQ/dynamics and top/bottom assignment sets,
 * encoder modes, and switch and LED states. processInputIndexChange is the main entry point. It
 * clamps a left strip index taken from one combined strip space and passes it to
 * ScrollToNewIpChanel or ScrollToNewOpChanel. Those routines first leave or re-evaluate any
 * bus-follow mode, then rebuild the assignments for whichever layer mode is active. DisableFaders
 * switches the faders off and starts FaderDisableTimer, and EnableFader or FaderDisableCallback
 * switch them back on. Encoder mode refreshes are queued with BeginInvoke on each encoder
 * control's dispatcher rather than run inline.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Timers;
using System.Threading.Tasks;
using Galritra.Objects.StateVariablesIds;
using System.Threading;
using Etype_MainSurface;
using Timer = System.Timers.Timer;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region variables
        /// <summary>
        /// Looks up the state variable for the ID, cast to LayerCtlSvIds, and notifies its
        /// subscribers. The value from TryGetValue is used without a check, so the ID must be
        /// present in SvMap.
        /// </summary>
        private void SafeActivateFunction(UInt16 SvID)
        {
            StateVars MyStateVarsval;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out MyStateVarsval);
            MyStateVarsval.NotifySubscriber();
        }

        /// <summary>
        /// When the state variable is a StateVarsBlock holding at least two data bytes, its second
        /// byte becomes SelectedIndex before subscribers are notified. For example, Data {x, 5}
        /// sets SelectedIndex to 5. Any other kind of state variable, or a shorter block, is only
        /// notified.
        /// </summary>
        private void CueRippleActivateFunction(UInt16 SvID)
        {
            StateVars MyStateVarsval;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out MyStateVarsval);
            StateVarsBlock MyMvSv = MyStateVarsval as StateVarsBlock;
            if (MyMvSv != null)
                if (MyMvSv.Data != null)
                    if (MyMvSv.Data.Length >= 2)
                        SelectedIndex = MyMvSv.Data[1];
            MyStateVarsval.NotifySubscriber();
        }

        /// <summary>
        /// Same lookup and notify as SafeActivateFunction, with the same need for the ID to be in
        /// SvMap.
        /// </summary>
        private void CopyActivateFunction(UInt16 SvID)
        {
            StateVars MyStateVarsval;
            SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SvID, out MyStateVarsval);
            MyStateVarsval.NotifySubscriber();
        }

        #endregion

        /// <summary>
        /// Brings the faders back after DisableFaders has turned them off. It stops
        /// FaderDisableTimer so it does not fire again and empties any pending layer list. Only
        /// while RunningFlag is set does it re-enable every fader and the channel, GEQ and follow
        /// layer switch groups. Unlike EnableFader, it does not turn the meters back on or refresh
        /// the scroll and layer switches.
        /// </summary>
        public void FaderDisableCallback(object sender, EventArgs e)
        {
            Logger.Write("FADER LOCKUP >>>>>>>>>>>FaderDisableCallback");
            FaderDisableTimer.Stop();
            if (myLayerList != null)
                myLayerList.Clear();
            if (RunningFlag)
            {
                for (int loop = 0; loop < faderArray.Length; loop++)
                { faderArray[loop].Enable = true; }
                EnableChannelLayerSwitches(true);
                EnableGEQLayerSwitches(true);
                EnableFollowLayerSwitches(true);
                
            }
        }
        /// <summary>
        /// Leaves the active bus-follow mode before an output scroll; in NofollowMode it does
        /// nothing. Both handled modes deactivate and clear FaderLayerAssignment, turn the follow
        /// switch off, set BusFollowMode to NofollowMode and set the popout channel to 255.
        /// Multi-bus follow also resets every fader map to 0, hides and disables the multi-bus
        /// popout group, and clears the input and VCA layer flags. Output follow hides and disables
        /// the single bus popout group instead.
        /// </summary>
        private void testForBusfollow()
        {
            if (BusFollowMode == FollowModes.FadersFollowMultiBus)
            {
                // Each fader's map is reset to 0 before the old assignment set is deactivated and
                // cleared.
                for (int loop = 0; loop < faderArray.Length; loop++)
                { faderArray[loop].UpdateMap(0); }
                FaderLayerAssignment.DeActivateSet();
                FaderLayerAssignment.ClearSet();
                FaderLayerAssignment.Name = "Multi Bus BusFollow";
                FollowSw.updateSwitchStatus(0);
                BusFollowMode = FollowModes.NofollowMode;

                // 255 is the value ScrollToNewIpChanel tests to decide that no bus popout is open.
                BUS_PopoutChannel = 255;
                MySurfaceDM.HideMultiBusPopoutgroup();
                MySurfaceDM.DisableMuitlBusPopOutgroup();
                _BUS_PopoutActive = false;

                InputLayerActive = false;
                VcaLayerActive = false;
            }
            else if (BusFollowMode == FollowModes.FaderFollowOutputs)
            {
                FaderLayerAssignment.DeActivateSet();
                FaderLayerAssignment.ClearSet();
                FaderLayerAssignment.Name = "Multi Bus BusFollow";

                FollowSw.updateSwitchStatus(0);
                BusFollowMode = FollowModes.NofollowMode;

                BUS_PopoutChannel = 255;// Stops Bus Popup
                _BUS_PopoutActive = false;
                MySurfaceDM.HideBusPopoutgroup();
                MySurfaceDM.DisableBusPopOutgroup();
            }
            else if (BusFollowMode == FollowModes.FaderFollowOutputs)
            {
                FaderLayerAssignment.DeActivateSet();
                FaderLayerAssignment.ClearSet();
                FaderLayerAssignment.Name = "Multi Bus BusFollow";

                FollowSw.updateSwitchStatus(0);
                BusFollowMode = FollowModes.NofollowMode;

                BUS_PopoutChannel = 255;// Stops Bus Popup
                _BUS_PopoutActive = false;
                MySurfaceDM.HideBusPopoutgroup();
                MySurfaceDM.DisableBusPopOutgroup();
            }
        }

        /// <summary>
        /// Moves the output strip window one place left and scrolls there without animation. For
        /// example, index 5 becomes 4 and ScrollToNewOpChanel(4, 0, false, false) runs. Nothing
        /// happens when not running or when the index is 0 or 3. layerOffset is not read.
        /// </summary>
        public void OutputScrollLeft(ushort layerOffset)
        {
            if (RunningFlag)
            {
                if (CurrentOutputStripIndex != 0)
                {
                    if (CurrentOutputStripIndex != 3)
                    {
                        CurrentOutputStripIndex -= 1;
                        ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the output window one place right while CurrentOutputStripIndex &lt;=
        /// MaxOutputChannels - 13, so the highest index reached is MaxOutputChannels - 12. If
        /// MaxOutputChannels were 24, index 11 would move to 12 and index 12 would stay put.
        /// layerOffset is not read.
        /// </summary>
        public void OutputScrollRight(ushort layerOffset)
        {
            if (RunningFlag)
            {
                if (CurrentOutputStripIndex <= BaseObject.MaxOutputChannels - 13)
                {
                    CurrentOutputStripIndex += 1;
                    ScrollToNewOpChanel(CurrentOutputStripIndex, 0, false, false);
                }
            }
        }

        /// <summary>
        /// The getter returns the stored position. The setter stores it, then sets the EQ section's
        /// follow blanking. Position 3 always gives (false, false). For any other position, nothing
        /// changes if BusBarMultiInfo is null. Otherwise, with the multi-bus popout active,
        /// blanking is on and the second flag follows IsGEQ_Shown; with no popout it is (false,
        /// false). Each call is skipped when EQSectionDisplay is null.
        /// </summary>
        public byte EQIsShown_Position
        {
            get { return m_EQIsShown_Position; }
            set
            {
                m_EQIsShown_Position = value;

                if (m_EQIsShown_Position != 3)
                {
                    if (MySurfaceDM.BusBarMultiInfo != null)
                        if (MultiBus_PopoutActive)
                        {
                            if (MySurfaceDM.BusBarMultiInfo.IsGEQ_Shown)
                            {
                                if (MySurfaceDM.EQSectionDisplay != null)
                                    MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(true, true);
                            }
                            else
                            {
                                if (MySurfaceDM.EQSectionDisplay != null)
                                    MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(true, false);
                            }
                        }
                        else
                        {
                            if (MySurfaceDM.EQSectionDisplay != null)
                                MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(false, false);
                        }
                }
                else
                {
                    if (MySurfaceDM.EQSectionDisplay != null)
                        MySurfaceDM.EQSectionDisplay.AdjustFollowBlanking(false, false);
                }
            }
        }
        /// <summary>
        /// In this file the four IsShown flags are only read, together with EQIsShown_Position, to
        /// decide whether the upper and lower encoder modes are re-queued after a scroll.
        /// </summary>
        public bool EQIsShown_InputChannels { get; set; }

        public bool EQIsShown_OutputChannels { get; set; }

        public bool DynamicsIsShown_InputChannels { get; set; }

        public bool DynamicsIsShown_OutputChannels { get; set; }
        

        /// <summary>
        /// Stores the mouse button state in localMouseDown.
        /// </summary>
        public void ProcessMouseDownState(bool IsMouseDown)
        {
            localMouseDown = IsMouseDown;
        }

        /// <summary>
        /// Routes a left strip index from one combined strip space. Indices below MaxInputChannels
        /// are input strips. The next MaxMixChannels indices are mix strips, shown at output
        /// positions 0 to 2. Higher indices are output and extra strips, handled only when the VCA
        /// layer is not active. ScreenUpdate is passed through as scrollCall, so true stops the
        /// scroll routines from moving the multichannel view, except in the mix-strip branch.
        /// </summary>
        public void processInputIndexChange(ushort LeftStripIndex,bool ScreenUpdate=true, bool animation = true)
        {
            int CustomSideOffset = 0;
            int CustomSideOffset2 = 0;

            // The screen offset goes into only one of the two variables, and both are always added
            // together in the clamps. The result is therefore the same on either side; the two
            // names only keep left and right apart.
            if (MySurfaceDM.CustomScreenSideIsLeft)
                CustomSideOffset = MySurfaceDM.ScreenOffsett;
              else
                CustomSideOffset2 = MySurfaceDM.ScreenOffsett;
            
            if (LeftStripIndex < BaseObject.MaxInputChannels)
            {
                // Clamps the start so the NumberOfMultiChannelSlots-wide window stays within the
                // input strips plus the screen offset. For example, with 64 inputs, 16 slots and
                // offset 0, index 60 becomes 48.
                if(LeftStripIndex > BaseObject.MaxInputChannels-BaseObject.NumberOfMultiChannelSlots+CustomSideOffset + CustomSideOffset2)
                {
                    LeftStripIndex = (UInt16)(BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots + CustomSideOffset + CustomSideOffset2);   
                }
                // On the input layer the follow switches are enabled and the GEQ layer switches
                // disabled; the two non-input branches do the reverse.
                InputChangelayerTestGEQ();
                EnableFollowLayerSwitches(true);
                EnableGEQLayerSwitches(false);
                clearChannelOpenLeds();
                ScrollToNewIpChanel(LeftStripIndex, CurrentBusIndex, ScreenUpdate, animation);
                // The upper encoders are re-queued unless input EQ is shown at position 3. The
                // lower encoders are re-queued unless input dynamics are shown or input EQ is at
                // position 0. Neither is refreshed while the single FX unit is shown.
                if ((!EQIsShown_InputChannels || (EQIsShown_InputChannels && EQIsShown_Position != 3)) && !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
                if (!(DynamicsIsShown_InputChannels || ((EQIsShown_InputChannels && (EQIsShown_Position == 0)))) &&  !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
                
                // This flag gates updateChannelLayout and ClearAllFollowModes. It is set only
                // after the scroll and switch setup above.
                InputLayerActive = true;

                UpdateScrollSwitches();
                UpdateLayerSwitches();
            }
            else if ((LeftStripIndex >= BaseObject.MaxInputChannels) & (LeftStripIndex < (BaseObject.MaxInputChannels + BaseObject.MaxMixChannels)))
            {
                EnableFollowLayerSwitches(false);
                EnableGEQLayerSwitches(true);
                EnableChannelLayerSwitches(true);
                clearChannelOpenLeds();
                // Any VCA popup is cleared and both layer flags are dropped before scrolling to a
                // mix strip.
                testForVcaPopupAndClear();
                VcaLayerActive = false;
                InputLayerActive = false;
                ushort LocalMainPosition = 0;
                // Mix strips 0, 1 and 2 map to output positions 0, 1 and 2. Any later mix strip
                // falls back to position 0.
                if(LeftStripIndex == BaseObject.MaxInputChannels)
                    LocalMainPosition = 0;
                else if (LeftStripIndex == (BaseObject.MaxInputChannels+1))
                    LocalMainPosition = 1;
                else if (LeftStripIndex == (BaseObject.MaxInputChannels+2))
                    LocalMainPosition = 2;
                else
                    LocalMainPosition = 0;

                // Animation is always true here, whatever the caller passed.
                ScrollToNewOpChanel(LocalMainPosition, 0, ScreenUpdate, true);
              
            }
            else if (!VcaLayerActive)
            {
                // Clamps like the input case, but over the whole strip space including outputs,
                // extras and mixes. The index is then shifted into output space by subtracting
                // MaxInputChannels, so mix strips come first there. For example, MaxInputChannels
                // + 5 becomes output position 5.
                if(LeftStripIndex > (BaseObject.MaxInputChannels+BaseObject.MaxOutputChannels+BaseObject.NumberOfExtraSlots-BaseObject.NumberOfMultiChannelSlots+CustomSideOffset + CustomSideOffset2+BaseObject.MaxMixChannels))
                {
                    LeftStripIndex = (UInt16)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots - BaseObject.NumberOfMultiChannelSlots + CustomSideOffset + CustomSideOffset2 + BaseObject.MaxMixChannels);
                }
                EnableFollowLayerSwitches(false);
                EnableGEQLayerSwitches(true);
                    EnableChannelLayerSwitches(true);
                
                clearChannelOpenLeds();
                testForVcaPopupAndClear();
                VcaLayerActive = false;
                InputLayerActive = false;
                ScrollToNewOpChanel((UInt16) (LeftStripIndex - BaseObject.MaxInputChannels), CurrentBusIndex,
                                    ScreenUpdate, true);
                
            }
        }

        /// <summary>
        /// Runs LayerProcessor(2) only when the surface is running, the input layer is active and
        /// RealUpDate is true.
        /// </summary>
        public void updateChannelLayout(bool RealUpDate)
        {
            if (RunningFlag & InputLayerActive & RealUpDate)
                LayerProcessor(2);
        }
        #region functions

        /// <summary>
        /// Together with Endof_VCA_Layout, marks an automated VCA recall by setting and clearing
        /// Automated_VCA_RecallActive. Both calls are ignored when not running, so a start made
        /// while stopped never sets the flag.
        /// </summary>
        public void Startof_VCA_Layout()
        {
            if (RunningFlag)
            {
                Automated_VCA_RecallActive = true;
            }
        }

        public void Endof_VCA_Layout()
        {
            if (RunningFlag)
            {
                Automated_VCA_RecallActive = false;
            }
        }
        
        /// <summary>
        /// On the input layer, if the follow switch state variable is on, turns it off and runs
        /// LayerProcessor(33). A second call finds the switch already off and does nothing.
        /// </summary>
        public void ClearAllFollowModes()
        {
            if (RunningFlag)
            {
                if (InputLayerActive)
                {
                    if (FollowSv.Data == BaseObject.Switch_ON)
                    {
                        FollowSv.Data = BaseObject.Switch_OFF;
                        LayerProcessor(33);
                    }
                }
            }
        }
        #endregion

        #region helpers



        /// <summary>
        /// Turns off the meters, disables every fader and starts FaderDisableTimer. EnableFader
        /// stops the timer again. Until that happens, the faders stay off unless
        /// FaderDisableCallback runs.
        /// </summary>
        private void DisableFaders()
        {
            MySurfaceDM.TurnOffMeters();
            
            for (int loop = 0; loop < faderArray.Length; loop++)
            { faderArray[loop].Enable = false; }
            FaderDisableTimer.Start();
        }

        /// <summary>
        /// Refreshes the scroll and layer switches first. It re-enables the faders only while
        /// running, but always turns the meters and fader popout group back on and stops
        /// FaderDisableTimer.
        /// </summary>
        private void EnableFader()
        {
            UpdateScrollSwitches();
            UpdateLayerSwitches();
            if (RunningFlag)
            {
                for (int loop = 0; loop < faderArray.Length; loop++)
                { faderArray[loop].Enable = true; }
            }
            MySurfaceDM.TurnOnMeters();

            MySurfaceDM.DisplayFaderPopOutgroup(true);

            FaderDisableTimer.Stop();
        }

        /// <summary>
        /// Scrolls the input layer to StartingChannel. The raw request is saved in the Local*
        /// fields before checking, so those fields keep it even when it is reset to 0.
        /// AutoBusFollowMode runs before the branch is chosen and can change BusFollowMode. The
        /// branches are output follow, multi-bus follow, VCA layer, press-and-hold select and plain
        /// input. Each builds the EQ/dynamics, bus and top/bottom sets for the new strip before the
        /// fader set. Nothing beyond selected-switch clearing happens when not running.
        /// </summary>
        private void ScrollToNewIpChanel(ushort StartingChannel, ushort StartingBusNumber, bool scrollCall,
                                         bool animation)
        {
            LocalStartingChannel = StartingChannel;
            LocalStartingBusNumber = StartingBusNumber;
            LocalscrollCall = scrollCall;
            // Values up to and including MaxInputChannels pass; anything larger is logged and
            // replaced with 0.
            if (StartingChannel > BaseObject.MaxInputChannels)
            {
                Logger.Write("Invalid ScrollToNewIpChanel Startingchannel");
                StartingChannel = 0;
            }
            // An int copy of the start channel is captured by the lambdas that move the view.
            int NewStartingChannel = (int)StartingChannel;
            ClearSelectedSwitch();

            if (RunningFlag)
            {
                AutoBusFollowMode();
                if (BusFollowMode == FollowModes.FaderFollowOutputs)
                {
                    CurrentStripIndex = StartingChannel;
                    ClearSelectedSwitch();
                    createAssignmentAndRunInputEqDynamics(StartingChannel);
                    createAssignmentAndRunInputBusses(StartingChannel);
                    createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
                    if (!scrollCall)
                    {
                        // The view move runs as a Task from Task.Factory.StartNew and is stored in
                        // MySurfaceDM.ScrollTaskE. It is not awaited, so the fader set below may
                        // be built before the view has finished moving.
                        MySurfaceDM.ScrollTaskE = Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation));    
                    }
                    // With no popout open (255), the faders follow bus BusFollowIndex and the
                    // select switches are refreshed. Otherwise they follow the reverse set of bus
                    // BusFollowIndex + BUS_PopoutChannel.
                    if (BUS_PopoutChannel == 255)
                    {
                        createAssFollowBusRunFaderSet(BusFollowIndex, StartingChannel);
                        updateSelectSwitches(0, false);
                    }
                    else
                    {
                        createAssRevFollowBusRunFaderSet(BusFollowIndex + BUS_PopoutChannel, StartingChannel);
                    }
                }
                else if (BusFollowMode == FollowModes.FadersFollowMultiBus)
                {
                    CurrentStripIndex = StartingChannel;
                    createAssignmentAndRunInputEqDynamics(StartingChannel);
                    createAssignmentAndRunInputBusses(StartingChannel);
                    createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
					if (!scrollCall)
					{
						// In the multi-bus path the view move runs on the calling thread, not as a
						// Task.
						MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);
					}
					if (BUS_PopoutChannel == 255)
                    {
                        CurrentStripIndex = StartingChannel;
                        createAssignmentAndRunInputFaderSet(StartingChannel);
                        if (!scrollCall)
                        {
                            MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);  
                        }
                       
                    }
                    else
                    {
                        // While the GEQ has focus, no fader set is rebuilt. The GEQ start
                        // frequency and bus property are copied from BusBarMultiInfo into the
                        // follow properties.
                        if (!MySurfaceDM.BusBarMultiInfo.GEQ_InFocus)
                        {
                          if (FollowBusVCAProperty != 255 && MySurfaceDM.Selected_Bus.Data != 255)
                            {

                            }
                          else
                          {
                            // After the reverse follow set is rebuilt, the lower encoders are
                            // re-queued under the same EQ, dynamics and FX conditions as the other
                            // refreshes.
                            createAssRevFollowBusRunFaderSet(BusFollowIndex + BUS_PopoutChannel, StartingChannel);
                            if (!DynamicsIsShown_InputChannels &&
                                ((!EQIsShown_InputChannels || (EQIsShown_InputChannels && (EQIsShown_Position != 0))) &&
                                 !MySurfaceDM.SingleFXUnit.IsShown))
                                MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(
                                    new EncoderCtrlObj.UpdateEncoders(
                                        MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
                          }  
                              
                        }
                        else
                        {
                            FollowGEQFreqProperty = (int)MySurfaceDM.BusBarMultiInfo.firstinthebox;
                            FollowGEQProperty = MySurfaceDM.BusBarMultiInfo.SelectedBusProperty;
                        }
                    }


                    if ((!EQIsShown_InputChannels || (EQIsShown_InputChannels && EQIsShown_Position != 3)) && !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
                    if (!(DynamicsIsShown_InputChannels || ((EQIsShown_InputChannels && (EQIsShown_Position == 0)))) && !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
                }
                else
                {
                    // The VCA branch does not call DisableFaders itself; the faders keep the VCA
                    // set, which is rebuilt after the strip sets.
                    if (VcaLayerActive)
                    {
                        CurrentStripIndex = StartingChannel;
                        createAssignmentAndRunInputEqDynamics(StartingChannel);
                        createAssignmentAndRunInputBusses(StartingChannel);
                        createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
                        if (!scrollCall)
                        {
                            MySurfaceDM.ScrollTaskE =
                                Task.Factory.StartNew(() =>
                                                          MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(
                                                              NewStartingChannel, true, animation));
                        }
                        createAssignmentAndRunVcaFaderSet(false);
                    }
                    else if (PressandHoldSelectActive)
                    {
                        // Press-and-hold select builds the copy-select set first, and always
                        // re-queues both encoder rows, whatever the EQ and dynamics flags.
                        DisableFaders();
                        CurrentStripIndex = StartingChannel;
                        createAssignmentandRunInputCopySelect(StartingChannel);
                        createAssignmentAndRunInputEqDynamics(StartingChannel);
                        createAssignmentAndRunInputBusses(StartingChannel);
                        createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(
                            new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(
                            new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
                        if (!scrollCall)
                        {
                            MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(NewStartingChannel, true, animation);  
                        }
                        createAssignmentAndRunInputFaderSet(StartingChannel);
                    }
                    else
                    {
						// Plain input scroll: the faders are disabled first, and the input fader
						// set is built last, after the view move and the encoder refreshes.
						DisableFaders();
						CurrentStripIndex = StartingChannel;
						createAssignmentAndRunInputEqDynamics(StartingChannel);
						createAssignmentAndRunInputBusses(StartingChannel);
						createAssignmentAndRunInputTopBottomSet(StartingChannel, false);
						if (!scrollCall)
						{
							MySurfaceDM.ScrollTaskE =
								Task.Factory.StartNew(() =>
														  MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(
															  NewStartingChannel, true, animation));  
						}
						if ((!EQIsShown_InputChannels || (EQIsShown_InputChannels && EQIsShown_Position != 3)) && !MySurfaceDM.SingleFXUnit.IsShown)
							MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
						if (!(DynamicsIsShown_InputChannels || ((EQIsShown_InputChannels && (EQIsShown_Position == 0)))) && !MySurfaceDM.SingleFXUnit.IsShown)
							MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
						createAssignmentAndRunInputFaderSet(StartingChannel);
                    }
                }
               // After any branch, the select LEDs are set again for cue ripple while its
               // parameter-select flag is on.
               if (MySurfaceDM.CueRippleParameterSelectFlag) { SetSelectedLEDsForCueRipple(false); }
          }
        }
       

        /// <summary>
        /// Reads the switch state variable at device ID BusNumber + 124 and casts its Data to
        /// OutputChannelBusModes. The direct cast throws InvalidCastException if that state
        /// variable is not a StateVarsSwitch.
        /// </summary>
        private StateVariableIDs.OutputChannelBusModes GetBusMode(int BusNumber)
        {
            return
                (StateVariableIDs.OutputChannelBusModes)
                ((StateVarsSwitch)MySurfaceDM.GetSV((StateVariableIDs.SurfaceDeviceIDs)(BusNumber + 124))).Data;
        }

        /// <summary>
        /// Only while audio is running: creates the dummy fader set once, or deactivates and clears
        /// the existing one and resets its name, then fills and activates it. Any exception is
        /// written to the console, and the set is left however far it got.
        /// </summary>
        public void createAssignmentDummyFaderSet()
        {
          
            if (MySurfaceDM.AudioRunningFlag)
            {
                try
                {
                    if (FaderLayerDummyAssignment == null)
                    {
                        FaderLayerDummyAssignment = new AssignmentSet("createAssignmentDummyFaderSet", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerDummyAssignment.DeActivateSet();
                        FaderLayerDummyAssignment.ClearSet();
                        FaderLayerDummyAssignment.Name = "createAssignmentDummyFaderSet";
                    }
                    createAssignmentDummyFaderSetExtracted();
                    FaderLayerDummyAssignment.ActivateSet();
                }
                catch (System.Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Rebuilds FaderLayerAssignment so the faders follow BusNumber's sends from
        /// StartingChannelNumber onward. It runs only while audio is running and waits up to five
        /// seconds for FaderLayerAssignmentMutex. On timeout it logs and returns with nothing
        /// changed. The finally block releases the mutex on every path after it is acquired. The
        /// outer catch logs the stack trace of any failure, including the Parent cast to
        /// MainSurfaceDm.
        /// </summary>
        public void createAssRevFollowBusRunFaderSet(int BusNumber, int StartingChannelNumber)
        {
            try
            {
                if (MySurfaceDM.AudioRunningFlag)
                {
                    if (!FaderLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        Logger.Write(
                            string.Format("createAssRevFollowBusRunFaderSet Mutex timed out.",
                                          ""));
                        return;
                    }
                    
                    try
                    {
                    OutputOutputMappingObj outputObj = ((MainSurfaceDm) Parent).O_O_MappingObj;
                    InputOutputMappingObj inputObj = ((MainSurfaceDm)Parent).I_O_MappingObj;

                    if (FaderLayerAssignment == null)
                    {
                        FaderLayerAssignment = new AssignmentSet("Fader Layer Assignments", MySurfaceDM);
                    }
                    else
                    {
                        FaderLayerAssignment.DeActivateSet();
                        FaderLayerAssignment.ClearSet();
                        FaderLayerAssignment.Name = "Multi Bus BusFollow";
                    }

					byte[] ChannelMap;
					// One byte per layer fader: 0 where the mapped input channel's flag is Input,
					// 255 otherwise. With StartingChannelNumber 8, entry 0 describes channel 8.
					ChannelMap = new byte[BaseObject.NumberOfLayerFaders];
					for (int loop = 0; loop < ChannelMap.Length; loop++)
					{
						if (inputObj.getMappedInputChannelFlag((ushort)(loop + StartingChannelNumber)) !=
							ChannelModeTypeFlags.Input)
							ChannelMap[loop] = 255;
						else
							ChannelMap[loop] = (byte)(0);
					}
					// Dispatcher.Invoke blocks this thread, still holding the mutex, until the pan
					// status has been updated on BusBarMultiInfo's dispatcher.
					MySurfaceDM.BusBarMultiInfo.Dispatcher.Invoke(new Action(() => MySurfaceDM.BusBarMultiInfo.UpDatePanStatus(ChannelMap)));
					
					createAssRevFollowBusRunFaderSetExtracted(BusNumber, StartingChannelNumber, outputObj, inputObj);
					
						// The faders are disabled, and FaderDisableTimer started, before the new
						// set is activated.
						DisableFaders();
						
						FaderLayerAssignment.ActivateSet();
                    }
                    finally
                    {
						FaderLayerAssignmentMutex.ReleaseMutex();
                    }
                       
                }
            }
            catch (System.Exception ex)
            {
					Logger.Write(
						String.Format("createAssRevFollowBusRunFaderSet {0}",
									  ex.StackTrace));
            }

        }


        /// <summary>
        /// Scrolls the output layer. StartingChannel may range from 0 to MaxOutputChannels +
        /// NumberOfExtraSlots + MaxMixChannels inclusive; anything larger is logged and set to 0.
        /// testForBusfollow always runs first, so any follow mode is dropped. With the VCA layer
        /// active, only the view and VCA set are refreshed. Otherwise, the output strip sets are
        /// rebuilt and the fader set comes last: the dummy set when the GEQ layer is active, or the
        /// output set otherwise.
        /// </summary>
        private void ScrollToNewOpChanel(ushort StartingChannel, ushort StartingBusNumber, bool scrollCall, bool animation)
        {
           
            if (StartingChannel > BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots + BaseObject.MaxMixChannels)
            {
                Logger.Write("Invalid ScrollToNewOpChanel Startingchannel");
                StartingChannel = 0;
            }
            ClearSelectedSwitch();
          
            if (RunningFlag)
            {
                testForBusfollow();

                if (VcaLayerActive)
                {
                    if (!scrollCall)
                    { 
						// In the VCA branch the view moves through BeginInvoke on the multichannel
						// window's dispatcher, not through layerMoveToChannel.
						MySurfaceDM.MyMultiChannelWindow.Dispatcher.BeginInvoke(
						new MultiChannelView.UpdateScreenStatus(MySurfaceDM.MyMultiChannelWindow.MoveToChannel), StartingChannel, false, animation); 
                    }
                    
                    createAssignmentAndRunVcaFaderSet(false);

                    if ((!EQIsShown_OutputChannels || (EQIsShown_OutputChannels && EQIsShown_Position != 3)) && !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
                    // Here the lower encoders are re-queued when output dynamics are not shown, or
                    // when output EQ is shown at a position other than 0.
                    if ((!DynamicsIsShown_OutputChannels || (EQIsShown_OutputChannels && (EQIsShown_Position != 0))) &&  !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);
                
                }
                else
                {
                    DisableFaders();

                    CurrentOutputStripIndex = StartingChannel;

                    // The combined index places output strips after the inputs. For example, with
                    // 64 inputs, output start 2 gives CurrentStripIndex 66.
                    CurrentStripIndex = (UInt16)(StartingChannel + BaseObject.MaxInputChannels);
                    if (PressandHoldSelectActive)
                    {
                        createAssignmentandRunOutputCopySelect(StartingChannel);  
                    }
                    createAssignmentAndRunOutputEqDynamics(StartingChannel);
                    createAssignmentAndRunOutputBusses(StartingChannel);
                    createAssignmentAndRunOutputTopBottomSet(StartingChannel);

                    if ((!EQIsShown_OutputChannels || (EQIsShown_OutputChannels && EQIsShown_Position != 3)) && !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.UpperEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.UpperEncoderCtrl.FindEncoderMode), null);
                    if (!(DynamicsIsShown_OutputChannels || ((EQIsShown_OutputChannels && (EQIsShown_Position == 0)))) &&  !MySurfaceDM.SingleFXUnit.IsShown)
                        MySurfaceDM.LowerEncoderCtrl.Dispatcher.BeginInvoke(new EncoderCtrlObj.UpdateEncoders(MySurfaceDM.LowerEncoderCtrl.FindEncoderMode), null);

                    if (!scrollCall)
                    {
                        // This view-move task is started but not stored in ScrollTaskE.
                        Task.Factory.StartNew(() => MySurfaceDM.MyMultiChannelWindow.layerMoveToChannel(StartingChannel, false, animation));   
                    }
                    if (GEQLayerActive)
                    {
                        createAssignmentDummyFaderSet();
                    }
                    else
                    {
                        createAssignmentAndRunOutputFaderSet(StartingChannel);   
                    }
                }
               if (MySurfaceDM.CueRippleParameterSelectFlag) { SetSelectedLEDsForCueRipple(false); }
            }
        }

        #endregion

        /// <summary>
        /// Returns the switch status of the select switch at that index. The index must be within
        /// SelectSwitchArray.
        /// </summary>
        public int Check_Select(int select)
        {
            return SelectSwitchArray[select].getSwitchStatus();
        }
    }
}
