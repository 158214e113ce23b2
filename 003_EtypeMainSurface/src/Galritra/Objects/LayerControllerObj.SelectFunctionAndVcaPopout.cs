/*
 * Handles presses on a layer controller's select switches and remote requests to pop out a VCA
 * group. SelectFunction turns a switch ID into a strip slot, sends slots past the multichannel
 * area to the custom screen, and otherwise picks one mode in priority order: cue ripple, assign
 * copy or safe, press-and-hold, VCA popout, VCA show, or a normal strip select that retargets
 * whichever extended windows are open. processVcaPopouRequest opens, toggles or cancels a remote
 * popout. It records the current input or output position in SavedInputChannel and SavedOutputBus,
 * with 65535 meaning unused, so the cancel path can scroll back. SetSelectedLEDsForCueRipple
 * recolours the select switches, and SendChannelNameMapFunction publishes the on-screen input
 * names as one comma-joined string.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Timers;
using System.Threading;
using Galritra;
using Microsoft.Surface.Presentation.Controls;
using LorroFen;
using System.Threading.Tasks;
using System.Windows.Threading;
using Etype_MainSurface;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region SelectFunction
        /// <summary>
        /// ID minus 57 is the switch's slot on the surface. With the custom screen on the left, the
        /// first ScreenOffsett slots belong to it. With it on the right, the last ones do, and
        /// panel is rebased so the first custom slot becomes 0. For example, with the screen on the
        /// right, offset 4 and 16 multichannel slots, ID 69 gives SwitchNumber 12, which is at
        /// least 16 - 4, so panel 12 - 12 = 0 goes to CustomSelectFunction.
        /// </summary>
        private void SelectFunction(ushort ID)
        {
            // While RunningFlag is false every press is ignored, including custom-screen presses.
            if (RunningFlag)
            {
                int LeftOffset    = MySurfaceDM.ScreenOffsett;
                int RightOffset = 0;
                int panel         = (ushort)(ID - 57);

                //Keeps the input and output's seperate
                if (MySurfaceDM.CustomScreenSideIsLeft == false)
                {
                    LeftOffset  = 0;
                    RightOffset = MySurfaceDM.ScreenOffsett;
                    panel      -= NumberOfMultiChannelSlots - RightOffset;
                }

                // On the left-screen path, an ID below 57 + LeftOffset makes the int subtraction
                // negative, and the ushort cast wraps it to a large value. For example, ID 60 with
                // offset 4 gives 65535, which passes the test below and sends panel 3 to the
                // custom screen.
                ushort SwitchNumber = (ushort)(ID - 57 - LeftOffset);

                //Switches beyond the multichannel slots belong to the custom screen
                if (SwitchNumber >= NumberOfMultiChannelSlots - RightOffset)
                {
                    CustomSelectFunction((ushort)panel);
                    return;
                }

                // Stored before the branches because both VCA branches compare it with
                // VCA_PopoutChannel and pass it to the data model.
                SwitchNumberIndex   = SwitchNumber;

                // Cue ripple selection outranks every other mode. The work runs on a task so the
                // switch handler returns without waiting.
                if (MySurfaceDM.CueRippleParameterSelectFlag)
                {
                    Task.Factory.StartNew(() => { CueRippleStart(); });
                }
                else if (AssignActive && !MySurfaceDM.CueRippleParameterSelectFlag)
                { 
                    // Assign copy or safe is not started while a VCA layer, VCA popout, bus pans
                    // or GEQ layer is showing.
                    if (VcaLayerActive || VCA_PopoutActive || MySurfaceDM.BusBarMultiInfo.ShowBusPans || GEQLayerActive)
                    {
                        return;
                    }

                    // If both the copy and safe values are 1, only copy starts.
                    if (CopyAssignOnSV.Data == 1)
                    {
                        Task.Factory.StartNew(() => { CopyStart(); });
                    }
                    else if (SafeAssignOnSV.Data == 1)
                    {
                        // Neither assign mode set means the press does nothing further, because
                        // the remaining branches are else-ifs.
                        Task.Factory.StartNew(() => { SafeStart(); });
                    }
                }

                //
                // IGNORE ALL OTHERS / ASSIGN etc
                //

                else if (this.PressandHoldSelectActive == true)
                {
                    // With press-and-hold select active, a plain select press is discarded.
                    return;
                }



                //--------------------------------------------------------
                // Bring up VcaPopout
                // --------------------------------------------------------

                else if (VCA_PopoutActive)
                {
                    // Pressing a different strip moves the popout to that strip's group. Pressing
                    // the strip already popped out closes it.
                    if (VCA_PopoutChannel != SwitchNumberIndex)
                    {
                        //We want to Popout a different channel, first test to see if it's valid

                        bool VcaValid = MySurfaceDM.TestForVcaPopOutgroup(SwitchNumberIndex);

                        // The new channel is recorded even when it has no valid group, so a second
                        // press on the same strip takes the close path.
                        this.VCA_PopoutChannel = SwitchNumberIndex;

                        if (VcaValid)
                        {
                            MySurfaceDM.EnableVcaPopOutgroup(VCA_PopoutChannel);
                            // The group is enabled before the layer is reprocessed and before the
                            // popout is displayed. The same order is used by
                            // processVcaPopouRequest.
                            LayerProcessor(3);
                            VCA_PopoutActive = true;
                           
                            updateSelectVcaSwitches(VCA_PopoutChannel);

                            MySurfaceDM.DisplayVcaPopOutgroup();
                        }
                        else
                        {
                            //Technically, we should change this back, in case the remote is being used.
                            VCA_PopoutActive = false;
                            MySurfaceDM.HideVcaPopoutgroup();
                            MySurfaceDM.DisableVcaPopOutgroup(true);

                            // A popout raised from the remote is closed through
                            // processVcaPopouRequest(255). That path also restores the saved layer
                            // position and clears RemoteVcaPopupActive.
                            if (!RemoteVcaPopupActive) // If not remote Vca popup active, then call a layer processor
                                LayerProcessor(25);
                            else                      // If it is remote Vca popup active, then 
                                processVcaPopouRequest(255);         // Clear the remote popup

                            // Runs on both the local and remote paths, so no select LED stays lit
                            // for the closed popout.
                            ClearSelectedSwitch();
                        }
                    }
                    else
                    {
                        //We wish to close the current VCA PopOut
                        VCA_PopoutActive = false;
                        MySurfaceDM.HideVcaPopoutgroup();

                        if (!RemoteVcaPopupActive)
                        {
                            // The local close passes false and reprocesses the layer here. The
                            // remote close passes true and leaves the restore to
                            // processVcaPopouRequest.
                            MySurfaceDM.DisableVcaPopOutgroup(false);
                            LayerProcessor(25);
                        }
                        else
                        {
                            MySurfaceDM.DisableVcaPopOutgroup(true);
                            processVcaPopouRequest(255);
                        }

                        ClearSelectedSwitch();
                    }
                }

                //--------------------------------------------------------
                // Show Assigned VCAs
                // --------------------------------------------------------

                else if (VcaLayerActive)
                {
                    // Select presses are ignored while the VCA setup keyboard is up.
                    if (!MySurfaceDM.vcaSetupWndMain.IsVcaKeyBoardUp)
                    {
                        // Option 0, or a console with one screen, shows the popout on this
                        // surface. Otherwise the group is published for the other screen to show.
                        if (MySurfaceDM.UserOption_VcaPopOut_Alt_Screen_mode == 0 || !MySurfaceDM.ConsolehasTWOScreens)
                        {
                            //Bring up the Popout to show the channel's VCAs
                            bool VcaValid = MySurfaceDM.TestForVcaPopOutgroup(SwitchNumberIndex);

                            // An invalid group leaves VCA_PopoutChannel unchanged and shows
                            // nothing.
                            if (VcaValid)
                            {
                                this.VCA_PopoutChannel = SwitchNumberIndex;

                                MySurfaceDM.EnableVcaPopOutgroup(SwitchNumberIndex);

                                // Sets ActivateVcaPopOut rather than VCA_PopoutActive, and does so
                                // before LayerProcessor(3) runs.
                                ActivateVcaPopOut = true;

                                LayerProcessor(3);

                                updateSelectVcaSwitches(VCA_PopoutChannel);

                                // Topmost is a window property, so it is set through the
                                // Dispatcher rather than from the switch-handling thread.
                                base.Dispatcher.Invoke((Action)(() =>
                                {
                                    MySurfaceDM.VcaInfoBar.Topmost = true;
                                }));
                            }
                        }
                        else
                        {
                            //Say we want to popout a VCA group on the LH surface

                            if (VCA_PopoutChannel != SwitchNumberIndex)
                            {
                                // In two-screen mode a repeat press on the same strip closes the
                                // show instead of retesting the group.
                                bool VcaValid = MySurfaceDM.TestForVcaPopOutgroup(SwitchNumberIndex);

                                if (VcaValid)
                                {
                                    this.VCA_PopoutChannel = SwitchNumberIndex;

                                    //The Popout group on the left hand side is mirrored to the right h/s screen and vice versa 
                                    if (MySurfaceDM.IsThistheLefthandSurface)
                                    {
                                        // The left surface writes the right-hand property and the
                                        // right surface writes the left-hand one, then notifies
                                        // subscribers.
                                        MySurfaceDM.RightVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                        MySurfaceDM.RightVcaPopoutGroup_Notify();
                                    }
                                    else
                                    {
                                        MySurfaceDM.LeftVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                        MySurfaceDM.LeftVcaPopoutGroup_Notify(); 
                                    }

                                    updateSelectVcaSwitches(VCA_PopoutChannel);
                                }
                                else
                                {
                                    // 255 is the "no group" value. It is published so the other
                                    // screen clears any group it was showing.
                                    this.VCA_PopoutChannel = 255;

                                    if (MySurfaceDM.IsThistheLefthandSurface)
                                    {
                                        MySurfaceDM.RightVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                        MySurfaceDM.RightVcaPopoutGroup_Notify();
                                    }
                                    else
                                    {
                                        MySurfaceDM.LeftVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                        MySurfaceDM.LeftVcaPopoutGroup_Notify();
                                    }

                                    // Passing 255 updates the VCA select switches with no group
                                    // selected.
                                    updateSelectVcaSwitches(VCA_PopoutChannel);
                                }
                            }
                            else
                            {
                                //We wish to close the current VCA Show

                                this.VCA_PopoutChannel = 255;

                                if (MySurfaceDM.IsThistheLefthandSurface)
                                {
                                    MySurfaceDM.RightVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                    MySurfaceDM.RightVcaPopoutGroup_Notify();
                                }
                                else
                                {
                                    MySurfaceDM.LeftVcaPopoutGroup_Property = (byte)this.VCA_PopoutChannel;
                                    MySurfaceDM.LeftVcaPopoutGroup_Notify();
                                }

                                updateSelectVcaSwitches(VCA_PopoutChannel);
                            }
                        }
                    }
                }

                //--------------------------------------------------------
                // Normal input and output strips select function
                // --------------------------------------------------------

                else 
                {
                    // On the output layer the strip index may count past the inputs, so the input
                    // count is removed. For example, with 64 inputs, CurrentStripIndex 70 and
                    // switch 2 give AbsoluteChannel 6 + 2 = 8.
                    ushort AbsoluteChannel;  // this is the index that every layer except Follow Strip uses.
                    ushort SelectedChannel;

                    //When you select input strips, the absolute channel number = the strip index.
                    //When you select output strips, the input strip must be subtracted.
                    if (InputLayerActive)
                        AbsoluteChannel = (ushort)(CurrentStripIndex + SwitchNumber);
                    else
                    {
                        // An output strip index below MaxInputChannels is used unchanged.
                        ushort V = CurrentStripIndex;
                        if (CurrentStripIndex >= MaxInputChannels)
                            V = (ushort)(CurrentStripIndex - (ushort)MaxInputChannels);
                        AbsoluteChannel = (ushort)(V + SwitchNumber);
                    }


                    //Now, we return if the channel is a StereoSlave
                    if (InputLayerActive && ((MainSurfaceDm)this.Parent).I_O_MappingObj.getMappedInputChannelFlag(AbsoluteChannel) == ChannelModeTypeFlags.StereoSlave)
                        return;

                    //This sorts out some of the clones
                    if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)
                    {
                        // When the window shows inputs, the slot is passed through
                        // InputSelectMapping to the mapped channel used by the top-level updates.
                        // Outputs use CurrentOutputStripIndex directly with no mapping.
                        SelectedChannel = (ushort)(CurrentStripIndex + SwitchNumber);

                        SelectedChannel = InputSelectMapping.getMappedInputChannel(SelectedChannel);
                    }
                    else
                    {
                        SelectedChannel = (ushort)(CurrentOutputStripIndex + SwitchNumber);
                    }

                    // The select LEDs move to the new slot before any open window is retargeted.
                    updateSelectSwitches(SwitchNumber, false); 


                    if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)
                    {
                        //Top level controls for input channels on the left h/s screen

                        Etype_MainSurface.TopControls TopControls = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControl(SelectedChannel);

                        // Input gain is refreshed when either side's gain window is shown. The
                        // flag tells it whether the pair at SelectedChannel / 2 is a stereo
                        // master.
                        if ((MySurfaceDM.inputgainwnd_left != null) && (MySurfaceDM.inputgainwnd_left.IsShown) || (MySurfaceDM.inputgainwnd_right != null) && (MySurfaceDM.inputgainwnd_right.IsShown))
                        {
                            if (InputSelectMapping.GetStereoMode((ushort)(SelectedChannel / 2)) == ChannelModeStatusFlags.StereoMaster)
                                TopControls.UpdateInputGainToSelectedIndex(SelectedChannel, true);
                            else
                                TopControls.UpdateInputGainToSelectedIndex(SelectedChannel, false);
                        }

                        //EQ
                        if ((MySurfaceDM.EQSectionDisplay != null) && (MySurfaceDM.EQSectionDisplay.IsShown))
                        {
                            // EQ and dynamics both receive the mapped SelectedChannel and the
                            // unmapped AbsoluteChannel.
                            TopControls.UpdateEQToSelectedIndex(SelectedChannel, AbsoluteChannel);
                        }

                        if ((MySurfaceDM.dynext != null) && (MySurfaceDM.dynext.IsShown))
                        {
                            TopControls.UpdateDynamicsToSelectedIndex(SelectedChannel, AbsoluteChannel);
                        }


                        //Middle level controls for input channels

                        if ((MySurfaceDM.busextendwnd_left != null) && (MySurfaceDM.busextendwnd_left.IsShown) || (MySurfaceDM.busextendwnd_right != null) && (MySurfaceDM.busextendwnd_right.IsShown))
                        {
                            // Here the stereo test uses the pair of AbsoluteChannel, while the
                            // gain and pan tests use the pair of SelectedChannel. Bus sends are
                            // skipped for a stereo slave.
                            if (InputSelectMapping.GetStereoMode((ushort)(AbsoluteChannel / 2)) != ChannelModeStatusFlags.StereoSlave)
                            {
                                Etype_MainSurface.MiddleControls MiddleControls = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControl(AbsoluteChannel);
                                MiddleControls.UpdateBusesToSelectedIndex(SelectedChannel, AbsoluteChannel);
                            }
                        }

                        //Bottom level controls for input channels

                        if ((MySurfaceDM.InputPanWnd != null) && (MySurfaceDM.InputPanWnd.IsShown))
                        {
                            if (InputSelectMapping.GetStereoMode((ushort)(SelectedChannel / 2)) != ChannelModeStatusFlags.StereoSlave)
                            {
                                // The pan control is looked up by AbsoluteChannel, although the
                                // stereo test above uses SelectedChannel.
                                Etype_MainSurface.BottomControls BottomControls = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControl(AbsoluteChannel);
                                BottomControls.UpdatePan();
                            }
                        }
                    }
                    else  // strip Controls are output Channels
                    {
                        //if an eq isshown on a bus it should be in peak hold so need to make sure it gets updated
                        if (MySurfaceDM.GEQExtendedWnd.IsShown)
                        {
                            // The GEQ settings library is collapsed on the GEQ window's own
                            // dispatcher before that window moves to the new channel.
                            Etype_MainSurface.SettingsLibView.CollapseSettingsLib(
                               SettingsLibItem.Types.GRAPHIC_EQUALIZER, MySurfaceDM.GEQExtendedWnd.Dispatcher);
                            MySurfaceDM.GEQExtendedWnd.SetToSelectedIndex(SelectedChannel);
                        }

                        // This fetches the top control for SelectedChannel. The dynamics block
                        // below fetches the same control again.
                        TopControlsOutputChannels topControlOp = MySurfaceDM.MyMultiChannelWindow.
                        myStripController.SingleTopControlOutput(SelectedChannel);

                        //Top level controls for output channels

                        bool OPD = false, OPDY = false, PanDone = false, OPchanged = false;
                        
                        if (!OPD)
                        {
                            // The output trim is refreshed when either side's trim window is
                            // shown.
                            if ((MySurfaceDM.outputtrimwnd_left != null) && (MySurfaceDM.outputtrimwnd_left.IsShown) || (MySurfaceDM.outputtrimwnd_right != null) && (MySurfaceDM.outputtrimwnd_right.IsShown))
                            {
                                topControlOp.UpdateOutputTrim();
                                OPD = true;
                            }
                        }

                        if ((MySurfaceDM.EQSectionDisplay != null) && (MySurfaceDM.EQSectionDisplay.IsShown))
                        {
                            // Output EQ receives both channel indexes, as the input EQ update
                            // does.
                            topControlOp.UpdateEQToSelectedIndex(SelectedChannel, AbsoluteChannel);
                        }


                        if (OPDY == false)
                        {
                            TopControlsOutputChannels top = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControlOutput(SelectedChannel);

                            // Output dynamics follow the selection only while
                            // DynamicsIsShown_OutputChannels is set.
                            if (DynamicsIsShown_OutputChannels == true)
                            {
                                /* ---- UPDATE the dynamics data for the New selected index -----*/
                                top.UpdateDynamicsToSelectedIndex(SelectedChannel);
                                OPDY = true;
                            }

                        }

                        //middle level controls for output channels

                        if ((MySurfaceDM.matrixextendwnd_left != null) && (MySurfaceDM.matrixextendwnd_left.IsShown) || (MySurfaceDM.matrixextendwnd_right != null) && (MySurfaceDM.matrixextendwnd_right.IsShown))
                        {
                            // The matrix sends move to the new channel when either side's matrix
                            // window is shown.
                            Etype_MainSurface.MiddleControlsOutputChannels MiddleControls = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(SelectedChannel);
                            MiddleControls.UpdateBusesToSelectedIndex(SelectedChannel);
                        }


                        //bottom level controls

                        if (PanDone == false)
                        {
                            Etype_MainSurface.BottomControlsOutputChannels bottomControlOp = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(SelectedChannel);
                            // An OutPutExtWindow value of 255 means no output pan update is made.
                            if (MySurfaceDM.OutPutExtWindow.Data != 255)
                            {
                                bottomControlOp.UpdatePanLeftRightToSelectedIndex(SelectedChannel);
                                if (OPchanged == true)
                                    PanDone = true;

                            }

                        }

                    }


                    // In fader-follow-outputs mode, the bus popout is cleared to 255 and the
                    // follow fader set is rebuilt for the pressed strip.
                    if (BusFollowMode == FollowModes.FaderFollowOutputs)
                    {

                        MySurfaceDM.SelectBusPopOutgroup(255);
                        BUS_PopoutChannel = 255;

                        // This index comes from CurrentStripIndex with no input mapping or
                        // input-count offset.
                        BUS_PopoutChannelSelectedIndex = (ushort)(0 + CurrentStripIndex + SwitchNumber);

                        createAssFollowBusRunFaderSet(this.BusFollowIndex, BUS_PopoutChannelSelectedIndex);
                    }




                    // On the GEQ layer the assignment is rebuilt from the current output strip
                    // index and SelectedIndex.
                    if (this.GEQLayerActive == true)
                    {
                        GEQ_startingnumber = CurrentOutputStripIndex;
                        GEQ_Selectedswitch = SelectedIndex;
                        createAssignmentAndRunGEQ((ushort)(GEQ_SELECTEDINDEX), GEQ_startingnumber, GEQ_Selectedswitch);
                    }




                }
            }
          

        }
        #endregion

        #region updateCueRippleSelectedChannels

        /// <summary>
        /// Lights each select switch whose strip is in the cue ripple selection and turns the rest
        /// off. When delay is true, the calling thread sleeps 300 ms before updating.
        /// </summary>
        private void SetSelectedLEDsForCueRipple(bool delay = false)
        {
            //------------------------------------------------------------------
            //Only supports one Side at the moment

            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName != Galritra.Globals.STR_LeftMasterSurfaceName && MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName != Galritra.Globals.STR_LeftSlaveSurfaceName)
            {
                // Any process other than the left master or left slave surface returns without
                // touching the LEDs.
                return;
            }
            //-------------------------------------------------------------------

            SharedResources.StaticCueData.ChannelType channelType = InputLayerActive ? SharedResources.StaticCueData.ChannelType.InputChannel : SharedResources.StaticCueData.ChannelType.OutputChannel;

            InputOutputMappingObj myMapping = MySurfaceDM.I_O_MappingObj;

            if (delay)
                Thread.Sleep(300); //make sure cue ripple windows are closed

            // Each pass maps switch i to a channel, asks SelectedRippleParams whether that channel
            // is selected, then sets that switch's colour.
            for (int i = 0; i < SelectSwitchArray.Length; i++)
            {
                int ChannelindexSlot = CurrentStripIndex + i;

                //Need to know if there are any stereo channels before the current strip
              int multi = 0;
                // For inputs, every stereo master before the slot adds one, so slot positions
                // become channel indexes that count both legs of each pair. For example, with
                // CurrentStripIndex 0 and a stereo master at input 1, slot 3 maps to channel 4.
                if (channelType == SharedResources.StaticCueData.ChannelType.InputChannel)
                {
                    // This rescans every input from 0 for each switch rather than keeping a
                    // running count.
                    for (int input = 0; input < ChannelindexSlot; input++)
                    {
                        if (myMapping.getMappedInputChannelFlag((ushort)input) == ChannelModeTypeFlags.StereoMaster)
                        {
                            multi++;
                        }
                    }
                }

                int offset = ChannelindexSlot + multi;
                // Output channels are rebased to 0 by removing MaxInputChannels. Outputs get no
                // stereo count, because multi stays 0.
                int Channelindex = offset - ((channelType == SharedResources.StaticCueData.ChannelType.InputChannel) ? 0 : MaxInputChannels);

                bool isindexselected = SelectedRippleParams.IsChannelSelected(channelType, Channelindex, _CueRippleSelectedChannels);

                // With the custom screen on the left, the LEDs shift right by ScreenOffsett. Slots
                // pushed past the end of the array are skipped.
                int listIndex = MySurfaceDM.CustomScreenSideIsLeft ? i + MySurfaceDM.ScreenOffsett : i;
                if (listIndex < SelectSwitchArray.Length)
                {
                    if (isindexselected)
                    {

                        // The on colour is reconfigured only when it differs, so an unchanged
                        // switch gets only the status update.
                        if (SelectSwitchArray[listIndex].SwitchOnColour != OnRippleSelectColour)
                        {
                            SelectSwitchArray[listIndex].SetupSwitchColours(OnRippleSelectColour, SwitchDrv.SwitchColours.OFF);
                        }
                        SelectSwitchArray[listIndex].updateSwitchStatus((byte)OnRippleSelectColour);

                    }

                    else
                    {
                        // Unselected switches get Lemon back as their on colour, so later normal
                        // selects light in that colour, and are then switched off.
                        if (SelectSwitchArray[listIndex].SwitchOnColour != SwitchDrv.SwitchColours.Lemon)
                        {
                            SelectSwitchArray[listIndex].SetupSwitchColours(SwitchDrv.SwitchColours.Lemon, SwitchDrv.SwitchColours.OFF);
                        }
                        SelectSwitchArray[listIndex].updateSwitchStatus((byte)SwitchDrv.SwitchColours.OFF);
                    }
                }
            }
        }

        #endregion

        #region SendChannelNameMap
        /// <summary>
        /// Rebuilds MapofOnScreenChannelNames from scratch on each call. The ID argument is not
        /// read.
        /// </summary>
        public void SendChannelNameMapFunction(ushort ID=0)
        {
            InputOutputMappingObj myMapping = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

            // String.Remove(0) drops everything from index 0, leaving an empty string before the
            // names are appended.
            MapofOnScreenChannelNames.Data = MapofOnScreenChannelNames.Data.Remove(0);

            // Stereo slaves are skipped so each pair adds one name, looked up through the input
            // mapping. Each name gets a leading comma, so four inputs with input 1 a slave give
            // ",n0,n2,n3".
            for (ushort i = 0; i < MaxInputChannels; i++)
            {
                {
                    if (myMapping.getMappedInputChannelFlag(i) == ChannelModeTypeFlags.StereoSlave)
                        continue;
                    MapofOnScreenChannelNames.Data += ("," + BaseObject.SystemInputChannelNames[myMapping.getMappedInputChannel(i)]);
                }
            }

            // The string array is built from the new string before subscribers are notified, so
            // they never read a stale array.
            MapofOnScreenChannelNames.DatatoStringArray();
            MapofOnScreenChannelNames.NotifySubscriber();
        }
        #endregion


        #region DisplayDataBlockFunction
        public void DisplayDataBlockFunction(ushort SvID)
        { }
        #endregion

        #region processVcaPopouRequest

        // ID pushed in from the Remote via the efixio and the VcaControl App
        // Slightly different to that used for Gains remotes
        // Uses only the mix index.
        // 
        // Less complex than the Gains remote because there is no Remote Layer Control,
        // rather the correct Vca group is popped out as a convenience
        // until you close the Popout again. Then the two surfaces resume whatever
        // individual layers or bus follows they are currently on.
        // 
        // NOTE: Dual Remotes are not supported for this function, 
        // as there is no apparent need for it. If there was a use case we
        // know it is possible but will require more code.
        // 

        public void processVcaPopouRequest(byte VcaNumber)
        {
            // 128 toggles the popout, 255 cancels a remote popout, and any other value requests
            // that group number.
            if (VcaNumber == 128)
            {
                // toggle Vca PopOut 
                if (!VcaLayerActive)
                {
                    bool result = false;
                    byte VcaRequest = 255;

                    // The first group index from 0 that passes TestForVcaPopOutgroup is chosen. If
                    // none passes, result stays false and nothing opens.
                    for (int i = 0; i < MaxVcas; i++)
                    {
                        result = MySurfaceDM.TestForVcaPopOutgroup((byte)i);
                        if (result)
                        {
                            VcaRequest = (byte)i;
                            break;
                        }
                    }

                    if (result)
                    {
                        // The current position is saved for the cancel path. The side not in use
                        // is set to 65535 so restore knows which layer to scroll back to.
                        if (this.InputLayerActive)
                        {
                            SavedOutputBus = 65535;
                            SavedInputChannel = this.CurrentStripIndex;
                        }
                        else
                        {
                            SavedOutputBus = this.CurrentOutputStripIndex;
                            SavedInputChannel = 65535;
                        }
                        SavedChannelIndex = m_CurrentStripIndex;


                        this.VCA_PopoutChannel = VcaRequest;

                        result = MySurfaceDM.EnableVcaPopOutgroup(VcaRequest);

                        this.ActivateVcaPopOut = true;

                        // Marks the popout as remote-owned. SelectFunction checks this flag to
                        // close it through the 255 path.
                        this.RemoteVcaPopupActive = true;

                        MySurfaceDM.DisplayVcaPopOutgroup();

                        // The layer is reprocessed after the group is enabled and displayed.
                        LayerProcessor(3);
                    }
                }
                else
                {
                    // With the VCA layer already active, the toggle publishes 255 on this
                    // surface's own group value, not on the opposite side's.
                    if (MySurfaceDM.IsThistheLefthandSurface)
                    {
                        MySurfaceDM.LeftVcaPopoutGroupSv.Data = 255;
                        MySurfaceDM.LeftVcaPopoutGroupSv.NotifySubscriber();
                    }
                    else
                    {
                        MySurfaceDM.RightVcaPopoutGroupSv.Data = 255;
                        MySurfaceDM.RightVcaPopoutGroupSv.NotifySubscriber();
                    }
                }
            }
            else if (VcaNumber != 255)
            {
                // A requested group that fails the validity test is ignored, and the position is
                // not saved.
                if (MySurfaceDM.TestForVcaPopOutgroup(VcaNumber))
                {
                    if (this.InputLayerActive)
                    {
                        SavedOutputBus = 65535;
                        SavedInputChannel = this.CurrentStripIndex;
                    }
                    else
                    {
                        SavedOutputBus = this.CurrentOutputStripIndex;
                        SavedInputChannel = 65535;
                    }
                    SavedChannelIndex = m_CurrentStripIndex;


                    this.VCA_PopoutChannel = VcaNumber;

                    MySurfaceDM.EnableVcaPopOutgroup(VcaNumber);

                    this.ActivateVcaPopOut = true;

                    this.RemoteVcaPopupActive = true;

                    MySurfaceDM.DisplayVcaPopOutgroup();

                    LayerProcessor(3);

                    // Unlike the toggle path, a specific request also lights the VCA select
                    // switches for the group.
                    updateSelectVcaSwitches(VCA_PopoutChannel);
                }
            }
            else if (this.RemoteVcaPopupActive)
            {
                //Cancel the VCA request

                this.VCA_PopoutActive = false;
                // Hides and disables the popout, clears the LEDs, then drops the remote flag
                // before restoring the layer.
                MySurfaceDM.HideVcaPopoutgroup();
                MySurfaceDM.DisableVcaPopOutgroup(true);
                ClearSelectedSwitch();
                RemoteVcaPopupActive = false;

                //Go back to whatever we were doing before

                if (SavedOutputBus == 65535)
                {
                    // A saved input position switches back to the input layer and scrolls to the
                    // saved channel.
                    this.InputLayerActive = true;
                    ScrollToNewIpChanel(SavedInputChannel, 0, false, true);
                }
                else if (SavedInputChannel == 65535)
                {
                    this.InputLayerActive = false;
                    ScrollToNewOpChanel(SavedOutputBus, 0, false, true);
                }
                else
                {
                    // If neither value holds 65535, the layer is reprocessed without scrolling.
                    LayerProcessor(3);
                }

                // Both saved values are reset to 65535 so a later cancel does not restore a stale
                // position.
                SavedOutputBus = 65535;
                SavedInputChannel = 65535;

                //The Popout group on the left hand side is mirrored to the right h/s screen and vice versa 
                if (MySurfaceDM.IsThistheLefthandSurface)
                {
                    // Publishing 255 clears the group on this surface's own VCA popout value.
                    MySurfaceDM.LeftVcaPopoutGroupSv.Data = 255;
                    MySurfaceDM.LeftVcaPopoutGroupSv.NotifySubscriber();
                }
                else
                {
                    MySurfaceDM.RightVcaPopoutGroupSv.Data = 255;
                    MySurfaceDM.RightVcaPopoutGroupSv.NotifySubscriber();
                }


            }
            



        }



        #endregion

        #region General Functions

        /// <summary>
        /// Returns true for odd numbers. The 0 and 1 cases give the same result as the default. A
        /// negative odd value gives a remainder of -1, which is not 0, so -3 also returns true.
        /// </summary>
        public bool IsOdd(int value)
        {
            switch (value)
            {
                case 1: return true;
                case 0: return false;
                default: return (((value % 2) != 0));
            }
        }

        #endregion


        public void ManageAssignWindowInOutputChannels(int switchind)
        {
        }
    }
}
