/*
 * Keeps the surface's strip controls in step with the channel-mode block and the output bus
 * widths, and sets up the subscriptions and assignment sets that link surface state variables to
 * objects on the audio side. When the mode block changes, ProcessSetChannelBlockMode pushes each
 * pair's mode into the input mapping and rebuilds the channel list, then calls
 * processAllChannelModes. That method walks every strip slot and configures its bottom, top and
 * middle controls, and processMiddleIcons caches the last middle-strip state so a repeated call
 * can skip the redraw. SetOutputMode does similar work for output widths, and both handlers use a
 * startup counter that holds back the UI refresh while it is non-zero. UI changes go through each
 * control's Dispatcher, some synchronously with Invoke and some queued with BeginInvoke, while the
 * unassign overloads and assign helpers build and send messages or assignment sets.
 */
using System;
using Microsoft.Surface;
using System.Windows.Controls;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using System.Windows.Threading;
using System.Threading;
using static Galritra.MainScreen;
using System.Windows;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Messages;

namespace Etype_MainSurface
{
    /// <summary>
    /// Surface display server class. All Galritra.Interface devices must be a subclass of SurfaceDevice.
    /// </summary>
    public partial class MainSurfaceDm : Galritra.SurfaceDevice, INotifyPropertyChanged
    {
        #region PROCESS LOCAL SURFACE CHANNEL MODES
        /// <summary>
        /// For processing SetChannelBlock_Mode_Status
        /// </summary>
        /// <param name="SvID"></param>
        public void ProcessSetChannelBlockMode(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            Console.WriteLine("SetChannelBlockModeStatus");
            // While StartupCounter is non-zero, each call only decrements it, so early status
            // deliveries do not trigger a surface rebuild. The rebuild below happens only once the
            // counter has reached zero.
            if (StartupCounter == 0)
            {
                // The whole refresh is skipped when the status data is Object.Equals to
                // SavedChannelModeBlock.
                if (!Object.Equals(ChannelModeBlockDataStatus.Data, SavedChannelModeBlock))
                {
                    // Update the input mode based on the channels in the other widths than mono bwt bycompare it!
                    for (ushort i = 0; i < BaseObject.MaxInputChannels / 2; i++) // Loop through input channels
                    {
                        // Each byte of the block describes one channel pair, which is why the loop
                        // runs MaxInputChannels / 2 times. For example, with 48 inputs entries 0
                        // to 23 are pushed, and entry i covers channels 2i and 2i+1.
                        I_O_MappingObj.PutStereoMode(i, (ChannelModeStatusFlags)ChannelModeBlockDataStatus.Data[i]);
                    }
                    // Mirrors the status block onto the event state variable so that both hold the
                    // same mode data.
                    ChannelModeBlockDataEvent.Data = ChannelModeBlockDataStatus.Data;
                    // Update the channel list
                    I_O_MappingObj.generateNewChannelList();
                    // The channel list must be regenerated before this call, because
                    // processAllChannelModes reads getOutputIndex and getOutputMappedData from the
                    // mapping object for each slot.
                    processAllChannelModes(LayerController.VCA_PopoutActive, LayerController.BUS_PopoutActive, LayerController.MultiBus_PopoutActive);
                    // Process the change of number of channel modes
                    LayerController.updateChannelLayout(true);

                    /* Activate the current layer */
                    if (ScreenOffsett > 0)
                    {
                        // The current layer is reactivated only when ScreenOffsett is positive;
                        // the layout update above runs either way.
                        LayerController.ActivateCurrentLayer(true);

                    }

                    // Also check if any of the extended overlay screens are open and if so update these
                    if (inputgainwnd_left !=null && inputgainwnd_left.IsShown)
                    {
                        // The open left input gain overlay is reopened on its strip because the
                        // layout may have moved. For a stereo pair the index snaps to the even
                        // channel: for example, strip 5 reads pair entry 2, and if that entry is
                        // Channel_Stereo the index becomes 4.
                        ushort index = InputGainLeft.CurrentStripIndex;
                        // Special case to make sure we don't open a stereo channel on an odd channel number
                        if (ChannelModeBlockDataStatus.Data[index/2] == (byte)ChannelModeStatusFlags.Channel_Stereo)
                        {
                            /* If we request the odd channel flip to even */
                            if (InputGainLeft.CurrentStripIndex % 2 != 0)
                                index = (ushort)(InputGainLeft.CurrentStripIndex - 1);
                        }
                        // Converts the logical channel into its mapped strip position before the
                        // TopControls lookup.
                        index = I_O_MappingObj.getMappedInputIndex(index);
                        TopControls topctrlA = (TopControls) MyMultiChannelWindow.myStripController.SingleTopControl(index);
                        topctrlA.NoForceToTop = true;
                        // InputGainUp is queued on the top control's dispatcher rather than run
                        // inline. NoForceToTop is set around the call that queues it.
                        topctrlA.Dispatcher.BeginInvoke(new TopControls.OpenInputGain(topctrlA.InputGainUp), new Object[] {  });
                        topctrlA.NoForceToTop = false;
                    }
                    if (inputgainwnd_right != null && inputgainwnd_right.IsShown)
                    {
                        // Uses the same even-channel snapping and mapping as the left overlay,
                        // driven by InputGainRight's current strip index.
                        ushort index = InputGainRight.CurrentStripIndex;
                        // Special case to make sure we don't open a stereo channel on an odd channel number
                        if (ChannelModeBlockDataStatus.Data[index / 2] == (byte)ChannelModeStatusFlags.Channel_Stereo)
                        {
                            /* If we request the odd channel flip to even */
                            if (InputGainRight.CurrentStripIndex % 2 != 0)
                                index = (ushort)(InputGainRight.CurrentStripIndex - 1);
                        }
                        index = I_O_MappingObj.getMappedInputIndex(index);
                        TopControls topctrlA = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(index);
                        topctrlA.NoForceToTop = true;
                        topctrlA.Dispatcher.BeginInvoke(new TopControls.OpenInputGain(topctrlA.InputGainUp), new Object[] { });
                        topctrlA.NoForceToTop = false;
                    }
                }                
            }
            else
            {
                StartupCounter--;
            }
        }

        /// <summary>
        /// Writes a mode into the pair-level status block by halving the channel number. For
        /// example, channel 7 and channel 6 both write entry 3. Indexes past the end of the block
        /// are ignored, and a negative channel becomes a large ushort after the cast, so it falls
        /// outside the block as well. No controls are refreshed here.
        /// </summary>
        public void setCurrentChannelWidth(short ChannelNo, StateVariableIDs.InputChannelModes Mode)
        {
            ushort tmpMode;
            tmpMode = (ushort)((ushort)ChannelNo >> 1);
            if (tmpMode < ChannelModeBlockDataStatus.Data.Length)
            {
                ChannelModeBlockDataStatus.Data[tmpMode] = (byte)Mode;
            }
        }

        #endregion
        /// <summary>
        /// When the console is set up in 5.1 or 7.1 Mode the surface should maintain these modes
        /// </summary>
        /// <param name="SvID"></param>
        public void SetChannelMode(StateVariableIDs.SurfaceDeviceIDs SvID)
        {

        }

        /// <summary>
        /// Configures the middle strip of one slot: spacer visibility and height for any active
        /// popout, the stereo flag on each bus control, and whether the bus controls or the
        /// talkback ident are shown. Called once per slot from processAllChannelModes.
        /// </summary>
        private void processMiddleIcons(bool VcaPopOutActive,
            bool BusPopOutActive, bool MultiBusPopOutActive, ushort SlotNumber,
            System.Windows.Visibility TalkbackVisibilty, bool StereoBusFlag)
        {
            // Returns early when all six arguments match the cached local* values from the
            // previous call. The cache holds one slot at a time, so calling for slot 3 and then
            // slot 4 with otherwise equal arguments still redraws, because localSlotNumber
            // differs.
            if ((LocalVcaPopOutActive == VcaPopOutActive) && (LocalBusPopOutActive == BusPopOutActive)
                && (LocalMultiBusPopOutActive == MultiBusPopOutActive) && (localSlotNumber == SlotNumber)
                && (localTalkbackVisibilty == TalkbackVisibilty) && (localStereoBusFlag == StereoBusFlag))
            {
                return;
            }
            // The first four cache fields are updated here on the calling thread. The talkback and
            // stereo-bus cache fields are updated inside the dispatched action.
            LocalVcaPopOutActive = VcaPopOutActive;
            LocalBusPopOutActive = BusPopOutActive;
            LocalMultiBusPopOutActive = MultiBusPopOutActive;
            localSlotNumber = SlotNumber;

            MiddleControls middlectrlA = (MiddleControls)MyMultiChannelWindow.myStripController.SingleMiddleControl(SlotNumber);
                   
            // Invoke is synchronous, so the caller waits until the middle strip has been updated
            // on its UI thread.
            middlectrlA.Dispatcher.Invoke(new System.Action(() =>
            {

                // Any active popout shows the spacer. When several flags are set, the bus popout
                // wins over the VCA popout, which wins over the multibus popout.
                if (VcaPopOutActive | BusPopOutActive | MultiBusPopOutActive)
                {
                    middlectrlA.Input_Spacer.Visibility = System.Windows.Visibility.Visible;
                    if (BusPopOutActive)
                    {
                        // STU24 consoles use the 24-output multibus spacer height even for the
                        // plain bus popout.
                        if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.STU24)
                        {
                            middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer24;
                        }
                        else
                        {
                            middlectrlA.Input_Spacer.Height = BusInfoBarMiddleSpacer;
                        }
                    }
                    else if (VcaPopOutActive)
                    {
                        middlectrlA.Input_Spacer.Height = VcaInfoBarMiddleSpacer;

                    }
                    else if (MultiBusPopOutActive)
                    {
                        // The spacer height is chosen by output count. An unlisted count, such as
                        // 32, falls back to the 62-output height.
                        switch (BaseObject.MaxOutputChannels)
                        {
                            case 24:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer24;
                                break;
                            case 30:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer30;
                                break;
                            case 48:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer48;
                                break;
                            case 54:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer54;
                                break;
                            case 56:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer56;
                                break;
                            case 62:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer62;
                                break;
                            default:
                                middlectrlA.Input_Spacer.Height = MultiBusInfoBarMiddleSpacer62;
                                break;
                        }
                        // The level display is turned off only on the multibus popout path.
                        middlectrlA.UpdateLevelDisplay(false);
                    }
                }
                else
                {
                    // With no popout active, STU24 consoles leave the spacer and level display as
                    // they were. Other console types collapse the spacer and turn the level
                    // display back on.
                    if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.STU24)
                    {
                        middlectrlA.Input_Spacer.Visibility = System.Windows.Visibility.Collapsed;
                        middlectrlA.UpdateLevelDisplay(true);
                    }
                }

                // There is one bus control per output pair; for example, 24 outputs give bus
                // controls 0 to 11.
                for (int i = 0; i < BaseObject.MaxOutputChannels / 2; i++)
                {
                    middlectrlA.getBusControl(i).BusStereoChannel_Value = StereoBusFlag;
                }

                localStereoBusFlag = StereoBusFlag;

                // Collapsed shows the bus controls and hides the talkback ident. Any other value
                // hides the buses and shows the ident instead.
                if (TalkbackVisibilty == System.Windows.Visibility.Collapsed)
                {
                    for (int i = 0; i < BaseObject.MaxOutputChannels / 2; i++)
                    {
                        middlectrlA.getBusControl(i).Visibility = System.Windows.Visibility.Visible;
                    }
                    middlectrlA.TalkBackIdent.Visibility = System.Windows.Visibility.Collapsed;
                    localTalkbackVisibilty = TalkbackVisibilty;
                }
                else
                {
                    for (int i = 0; i < BaseObject.MaxOutputChannels / 2; i++)
                    {
                        middlectrlA.getBusControl(i).Visibility = System.Windows.Visibility.Collapsed;
                    }
                    middlectrlA.TalkBackIdent.Visibility = System.Windows.Visibility.Visible;
                    // localTalkbackVisibilty is cached whether the talkback ident is shown or hidden.
                    localTalkbackVisibilty = TalkbackVisibilty;
                }
            }));
        }

        /// <summary>
        /// Applies the current mode of every slot to its strip controls, then lets
        /// processAllCustomChannelModes adjust the result. The popout flags are passed through
        /// unchanged to processMiddleIcons for each slot.
        /// </summary>
        private void processAllChannelModes(bool VcaPopOutActive, bool BusPopOutActive, bool MultiBusPopOutActive)
        {

            for (ushort i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                // Each slot's mode is found through its output index, halved to a pair entry. For
                // example, output index 9 reads entry 4, the same entry as index 8.
                ushort index = I_O_MappingObj.getOutputIndex(i);
                ushort stateIndex = (ushort)(index >> 1);
                ChannelModeStatusFlags Mode = (ChannelModeStatusFlags)ChannelModeBlockDataStatus.Data[stateIndex];
                OutputMappingData oData = I_O_MappingObj.getOutputMappedData(i);

                Console.WriteLine("{0}", oData.OutputFlag);
                Console.WriteLine("SlotCount {0} Channel [{1}] Mode:{2}", i, index, Mode);

                // Custom modes should override 
                if (oData.OutputFlag == ChannelModeTypeFlags.Mode_Output)
                {
                    // A slot whose mapping data carries Mode_Output is always drawn as stereo,
                    // whatever its pair's mode says, and the continue skips the mode switch.
                    BottomControls btmctrlA = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                    btmctrlA.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Stereo;
                    TopControls topctrlA = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(i);

                    // The stereo gain view update is queued with BeginInvoke. The
                    // StereoChannelModeValue change and the closing of the bus extended windows
                    // run synchronously on the gain control's dispatcher.
                    topctrlA.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new Object[] { topctrlA, (ushort)ChannelModeStatusFlags.Channel_Stereo });
                    // Output slots pass false to SetChannelModeView, while every case in the
                    // switch below passes true.
                    SetChannelModeView(i, false);
                    topctrlA.TopControls_InputGainControl.Dispatcher.Invoke(new System.Action(() =>
                    {
                        topctrlA.TopControls_InputGainControl.StereoChannelModeValue = true;
                        // Both bus extended windows are closed if they exist; the null-conditional
                        // call skips any window that has not been created.
                        topctrlA.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
                        topctrlA.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
                    }));

                    // Output slots keep their bus controls visible (talkback Collapsed) and set
                    // the stereo-bus flag.
                    processMiddleIcons(VcaPopOutActive, BusPopOutActive, MultiBusPopOutActive, i, System.Windows.Visibility.Collapsed, true);
                    continue;
                }

                // Each case sets the bottom control's ChannelMode, the visibility of
                // LeftRightCtrl, the queued top gain mode, the channel mode view, the stereo flag
                // on the gain control and the middle strip.
                switch ((ChannelModeStatusFlags)Mode)
                {
                    case ChannelModeStatusFlags.Channel_Mono:

                        BottomControls btmctrlA = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                        btmctrlA.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Mono;
                        btmctrlA.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Mono strips hide the left/right control.
                            btmctrlA.LeftRightCtrl.Visibility = System.Windows.Visibility.Collapsed;
                        }));

                        TopControls topctrlA = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(i);
                        topctrlA.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new Object[] { topctrlA, (ushort)ChannelModeStatusFlags.Channel_Mono });
                        SetChannelModeView(i, true);

                        topctrlA.TopControls_InputGainControl.Dispatcher.Invoke(new System.Action(() =>
                        {
                            topctrlA.TopControls_InputGainControl.StereoChannelModeValue = false;
                        }));

                        processMiddleIcons(VcaPopOutActive, BusPopOutActive, MultiBusPopOutActive, i, System.Windows.Visibility.Collapsed, false);
                        break;

                    case ChannelModeStatusFlags.Mode_LCR:
                        BottomControls btmctrlB = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                        btmctrlB.ChannelMode = (ushort)ChannelModeStatusFlags.Mode_LCR;
                        btmctrlB.Dispatcher.Invoke(new System.Action(() =>
                        {
                            btmctrlB.LeftRightCtrl.Visibility = System.Windows.Visibility.Visible;
                            // LCR shows the left/right control and forces Left_Right to true.
                            btmctrlB.LeftRightCtrl.Left_Right = true;
                        }));

                        TopControls topctrlB = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(i);
                        topctrlB.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new Object[] { topctrlB, (ushort)ChannelModeStatusFlags.Mode_LCR });
                        SetChannelModeView(i, true);

                        topctrlB.TopControls_InputGainControl.Dispatcher.Invoke(new System.Action(() =>
                        {
                            topctrlB.TopControls_InputGainControl.StereoChannelModeValue = false;
                        }));

                        processMiddleIcons(VcaPopOutActive, BusPopOutActive, MultiBusPopOutActive, i, System.Windows.Visibility.Collapsed, false);
                        break;

                    case ChannelModeStatusFlags.Channel_Stereo:
                        BottomControls btmctrlD = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                        btmctrlD.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Stereo;
                        btmctrlD.Dispatcher.Invoke(new System.Action(() =>
                        {
                            // Stereo shows the left/right control but leaves its Left_Right value
                            // unchanged.
                            btmctrlD.LeftRightCtrl.Visibility = System.Windows.Visibility.Visible;
                        }));
                        TopControls topctrlD = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(i);

                        topctrlD.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new Object[] { topctrlD, (ushort)ChannelModeStatusFlags.Channel_Stereo });
                        SetChannelModeView(i, true);

                        topctrlD.TopControls_InputGainControl.Dispatcher.Invoke(new System.Action(() =>
                        {
                            topctrlD.TopControls_InputGainControl.StereoChannelModeValue = true;
                            // As for output slots, a stereo strip closes any open bus extended
                            // windows.
                            topctrlD.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
                            topctrlD.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
                        }));

                        processMiddleIcons(VcaPopOutActive, BusPopOutActive, MultiBusPopOutActive, i, System.Windows.Visibility.Collapsed, true);
                        break;

                    case ChannelModeStatusFlags.Channel_TalkBack:
                        BottomControls btmctrlF = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                        btmctrlF.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_TalkBack;
                        btmctrlF.Dispatcher.Invoke(new System.Action(() =>
                        {
                            btmctrlF.LeftRightCtrl.Visibility = System.Windows.Visibility.Collapsed;
                        }));

                        TopControls topctrlF = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(i);
                        topctrlF.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new Object[] { topctrlF, (ushort)ChannelModeStatusFlags.Channel_TalkBack });
                        SetChannelModeView(i, true);

                        topctrlF.TopControls_InputGainControl.Dispatcher.Invoke(new System.Action(() =>
                        {
                            topctrlF.TopControls_InputGainControl.StereoChannelModeValue = false;
                        }));

                        // Talkback is the only case that passes Visible, so its middle strip hides
                        // the bus controls and shows the talkback ident.
                        processMiddleIcons(VcaPopOutActive, BusPopOutActive, MultiBusPopOutActive, i, System.Windows.Visibility.Visible, false);
                        break;

                    // An invalid or unknown mode byte leaves the slot's controls as they were.
                    case ChannelModeStatusFlags.invalid:
                    default:
                        break;
                }

            }

            // Runs after every slot has been handled, so the settings it makes take precedence
            // over those made by the loop.
            processAllCustomChannelModes(); //Override;
        }

        /// <summary>
        /// This function is used to get the input chhannel object from the Local Channel Number on any screen
        /// </summary>
        /// <param name="index">Local Channel Number</param>
        /// <returns></returns>
        public InputChannelCtrlObj GetInputChannelCtrlObj(int index)
        {
            // The local channel number is used directly as the index into IpCtlObjArray, with no
            // range check of its own.
            return IpCtlObjArray[index];
        }

        #region Output Modes
        /// <summary>
        /// Handles a change of output bus width: it records the width in the output mapping, and
        /// once startup is over it reapplies the input pair modes to the strip controls and updates
        /// the channel layout.
        /// </summary>
        public void SetOutputMode(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            StateVars switchSV;
            // The TryGetValue result is not checked. An unknown SvID leaves switchSV null, and the
            // Data read below then throws.
            SvMap.TryGetValue(SvID, out switchSV);
            // The output pair index is the ID minus 196; for example, an ID of 197 gives pair 1.
            // The third loop in assignBusMode also starts its surface counter at 196.
            ushort i = (ushort)((int)SvID - 196);
                                               
            // The width is stored even while OpStartupCounter is counting down, so the mapping
            // already holds it when the full refresh runs.
            O_O_MappingObj.PutStereoMode(i, (StateVariableIDs.OutputChannelBusWidths)((StateVarsSwitch)switchSV).Data);  // Update the output mappings 

            if (OpStartupCounter == 0)
            {
                // The output channel list is regenerated before the strip modes are reapplied.
                O_O_MappingObj.generateChannelList();

                /*Update the bus modes here*/
                for (ushort j = 0; j < (BaseObject.MaxInputChannels - 1); j++)
                {

                    // Walks adjacent strip positions j and j+1 through the input mapping. The loop
                    // ends at MaxInputChannels - 2, so j+1 stays within the channel range. The
                    // mode is read from pair entry j >> 1, so j = 4 and j = 5 both read entry 2.
                    ushort mapfrom = I_O_MappingObj.getMappedInputIndex(j);
                    ushort mapTo = I_O_MappingObj.getMappedInputIndex((ushort)(j + 1));

                    TopControls fromTopCtrl = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(mapfrom);
                    TopControls toTopCtrl = (TopControls)MyMultiChannelWindow.myStripController.SingleTopControl(mapTo);

                    BottomControls fromBtmCtrl = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(mapfrom);
                    BottomControls toBtmCtrl = (BottomControls)MyMultiChannelWindow.myStripController.SingleBottomControl(mapTo);

                    switch ((ChannelModeStatusFlags)ChannelModeBlockDataStatus.Data[j >> 1])
                    {
                        case ChannelModeStatusFlags.Channel_Mono:
                            {
                                fromTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Mono;
                                toTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Mono;

                                fromBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Mono;
                                toBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Mono;
                                break;
                            }
                        case ChannelModeStatusFlags.Mode_LCR:
                            {
                                fromTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Mode_LCR;
                                toTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Mode_LCR;

                                fromBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Mode_LCR;
                                toBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Mode_LCR;
                                break;
                            }
                        // For stereo, only the first strip of the two has its ChannelMode set; the
                        // second strip keeps its previous mode.
                        case ChannelModeStatusFlags.Channel_Stereo:
                            {
                                fromTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Stereo;
                                fromBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_Stereo; ;
                                break;
                            }
                        case ChannelModeStatusFlags.Channel_TalkBack:
                            {
                                fromTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_TalkBack;
                                toTopCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_TalkBack;

                                fromBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_TalkBack;
                                toBtmCtrl.ChannelMode = (ushort)ChannelModeStatusFlags.Channel_TalkBack;
                                break;
                            }
                        // Invalid or unknown mode bytes leave both strips untouched.
                        default:
                            break;
                    }
                }

                // Process the change of number of channel modes
                LayerController.updateChannelLayout(false);
            }
            else
            {
                OpStartupCounter--;
            }
        }
        #endregion

        /// <summary>
        /// Reads the state variable for SvID as a percentage and passes its Data straight to
        /// SetSurfaceBrightness.
        /// </summary>
        public void SurfaceBrightness_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            StateVarsPercentage brightnessSV;
            brightnessSV = (StateVarsPercentage)GetSV(SvID);
            SetSurfaceBrightness(brightnessSV.Data);
        }

        /// <summary>
        /// Sends an audio unsubscribe from this device to the named audio channel. A second,
        /// surface-side unsubscribe goes to the surface control only when SurfaceEventSvID is not
        /// INT_NotSubscribed. Any exception, including one caused by an unknown control name
        /// leaving SurfaceCtrl null, is logged together with a stack dump and is not rethrown.
        /// </summary>
        public override void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, ushort AudioSubscriberSvID,
            ushort SurfaceEventSvID, ushort SurfaceStatusSvID)
        {
            try
            {
                BaseObject SurfaceCtrl;
                ObjectNameMap.TryGetValue(SurfaceCtrlName, out SurfaceCtrl);
                AudioUnSubscribeMsg subscribemsg = new AudioUnSubscribeMsg();
                subscribemsg.SrcHandle = Handle;
                subscribemsg.DestHandle = GetAudioHandle(AudioChannelName);
                subscribemsg.SourceServerID = DeviceServerID;
                subscribemsg.AudioSubscriberSvID = AudioSubscriberSvID;
                subscribemsg.SurfaceSubscriberSvID = SurfaceStatusSvID;
                // The surface handle comes from the control found by name in ObjectNameMap.
                subscribemsg.SurfaceSubscriberHandle = SurfaceCtrl.Handle;
                DmSendMessage(subscribemsg);

                if (SurfaceEventSvID != INT_NotSubscribed)
                {
                    SurfaceUnSubscribeMsg surfacesubscribemsg = new SurfaceUnSubscribeMsg();
                    surfacesubscribemsg.SrcHandle = Handle;
                    surfacesubscribemsg.DestHandle = SurfaceCtrl.Handle;
                    surfacesubscribemsg.SourceServerID = DeviceServerID;
                    surfacesubscribemsg.DestServerID = DeviceServerID;
                    surfacesubscribemsg.AudioSubscriberSvID = AudioSubscriberSvID;
                    surfacesubscribemsg.SurfaceSubscriberSvID = SurfaceEventSvID;
                    // The direction is reversed here: the message is addressed to the surface
                    // control and carries the audio channel's handle as the subscriber.
                    surfacesubscribemsg.SurfaceSubscriberHandle = GetAudioHandle(AudioChannelName);
                    DmSendMessage(surfacesubscribemsg);
                }

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("UnAssignment Error"), "General");
                Logger.Write(string.Format(ex.ToString()), "General");
                BaseObject.dumpStack();
            }
        }



        /// <summary>
        /// Disconnects one surface control from an audio channel by sending two
        /// SingleObjectDisConnectMsg messages, one for each direction, with the same connection
        /// code. The audio handle is looked up through MyDeviceManager cast to SurfaceDevice.
        /// </summary>
        public override void UnAssignControlToAudio(string SurfaceCtrlName, string AudioChannelName, 
            Message.eConnectionControlCodes ConectionCode)
        {
            try
            {
                BaseObject SurfaceCtrl;

                ObjectNameMap.TryGetValue(SurfaceCtrlName, out SurfaceCtrl);
                SingleObjectDisConnectMsg UnAssignMsg = new SingleObjectDisConnectMsg();

                UInt16 SurfaceHandle = SurfaceCtrl.Handle;
                UInt16 AudioLinkValue = ((Galritra.SurfaceDevice)MyDeviceManager).GetAudioHandle(AudioChannelName);

                //For surface side
                UnAssignMsg.DestServerID = Message.eServerIDs.AUDIO_SERVER_ID;
                // The first message goes to the audio server and names the surface control's
                // handle as the subscriber.
                UnAssignMsg.SourceServerID = DeviceServerID;
                UnAssignMsg.SrcHandle = Handle;
                UnAssignMsg.SurfaceSubscriberHandle = SurfaceHandle;
                UnAssignMsg.DestHandle = AudioLinkValue;
                UnAssignMsg.SurfaceControlCode = ConectionCode;
                DmSendMessage(UnAssignMsg);

                // For audio side
                SingleObjectDisConnectMsg UnAssignMsg2 = new SingleObjectDisConnectMsg();
                // The second message mirrors the first: its source is the audio server and its
                // destination is this device, with the audio handle as the subscriber.
                UnAssignMsg2.DestHandle = SurfaceHandle;
                UnAssignMsg2.AudioSubscriberHandle = AudioLinkValue;
                UnAssignMsg2.SourceServerID = Message.eServerIDs.AUDIO_SERVER_ID;
                UnAssignMsg2.DestServerID = DeviceServerID;
                UnAssignMsg2.SurfaceControlCode = ConectionCode;
                DmSendMessage(UnAssignMsg2);
            }
            catch (Exception ex)
            {
                // Errors here are logged under the process-name category, unlike the other
                // overload, which uses "General".
                Logger.Write(string.Format("Assignment Error"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }

        }

        public void UpdateDynamicsCompressor(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            // Refreshes the compressor gain reduction and gate state for 16 strips starting at
            // LeftStripIndex; for example, a LeftStripIndex of 16 covers strips 16 to 31. Both
            // meter arrays are indexed by strip number and are read before the null check on the
            // top control.
            for (int i = MyMultiChannelWindow.LeftStripIndex; i < MyMultiChannelWindow.LeftStripIndex + 16; i++)
            {
                TopControls topctrl = MyMultiChannelWindow.myStripController.SingleTopControl(i);
                float gainReduction = RawMeterBlockInputComp[i];
                float gateState = RawMeterBlockInputGateState[i];
                if (topctrl != null)
                {
                    topctrl.TopControls_DynamicsControl.Compressor_GainReduction_Value = gainReduction;
                    topctrl.TopControls_DynamicsControl.Gate_GateState_Value = gateState;
                }
            }
        }

        public void VcaSetup_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
        }

        /// <summary>
        /// Builds one bulk subscription to the audio rack in three runs. Audio IDs from 133 are
        /// linked to surface IDs from 52, and audio IDs from 205 to surface IDs from 124, each run
        /// MaxOutputChannels long. A final run links audio IDs from 274 to surface IDs from 196 for
        /// half as many entries. All links are sent together in one message at the end.
        /// </summary>
        private void assignBusMode()
        {
            BulkAudioSubscriptionMsg subscribemsg = new BulkAudioSubscriptionMsg();
            subscribemsg.SrcHandle = Handle;
            subscribemsg.DestHandle = GetAudioHandle(Galritra.Globals.STR_AudioRackName);
            subscribemsg.SourceServerID = DeviceServerID;
            int counter = 52;
            for (int i = 133; i < 133 + BaseObject.MaxOutputChannels; i++)
            {
                // Every link added ticks the splash progress bar synchronously on the splash
                // screen's dispatcher.
                MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
                subscribemsg.addedAudioChannelIn(new SingleAudioLink((ushort)i, Handle, (ushort)counter));
                counter++;
            }

            counter = 124;
            for (int i = 205; i < 205 + BaseObject.MaxOutputChannels; i++)
            {
                MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
                subscribemsg.addedAudioChannelIn(new SingleAudioLink((ushort)i, Handle, (ushort)counter));
                counter++;
            }

            counter = 196;
            // This run covers pairs only; for example, 24 outputs link audio IDs 274 to 285 to
            // surface IDs 196 to 207.
            for (int i = 274; i < 274 + BaseObject.MaxOutputChannels / 2; i++)
            {
                MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
                subscribemsg.addedAudioChannelIn(new SingleAudioLink((ushort)i, Handle, (ushort)counter));
                counter++;
            }

            DmSendMessage(subscribemsg);
        }

        private void assignChannelMode()
        {
            // Replaces the setAsg field with a set named "CHANNEL MODES". It passes 478, 232 and
            // 233 as the assignment's three IDs, in bulk strict mode, and activates the set at
            // once.
            setAsg = new AssignmentSet("CHANNEL MODES", (Galritra.SurfaceDevice)MyDeviceManager);
            setAsg.AddAssignment(Name, Galritra.Globals.STR_AudioRackName, (ushort)478,
                (ushort)232,
                (ushort)233,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);

            setAsg.ActivateSet();
        }

        private void assignExtRack()
        {
            // Sixteen links are sent first, joining audio IDs 480 to 495 with surface IDs 234 to
            // 249.
            BulkAudioSubscriptionMsg subscribemsg = new BulkAudioSubscriptionMsg();
            subscribemsg.SrcHandle = Handle;
            subscribemsg.DestHandle = GetAudioHandle(Galritra.Globals.STR_AudioRackName);
            subscribemsg.SourceServerID = DeviceServerID;

            int counter = 234;
            for (int i = 480; i < 496; i++)
            {
                MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
                subscribemsg.addedAudioChannelIn(new SingleAudioLink((ushort)i, Handle, (ushort)counter));
                counter++;
            }

            DmSendMessage(subscribemsg);

            // setAsg is overwritten again, so once both assignChannelMode and assignExtRack have
            // run it refers to the rack set.
            setAsg = new AssignmentSet("Rack MODES", (Galritra.SurfaceDevice)MyDeviceManager);
            // Five rack controllers are linked to surface IDs 250 to 254 in the name order 2, 3,
            // 1, 0, 4, so controller 2 gets 250 and controller 4 gets 254.
            setAsg.AddAssignment(Name, BaseObject.RackControllerNames[2], (ushort)1,
                (ushort)250,
                (ushort)250,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            setAsg.AddAssignment(Name, BaseObject.RackControllerNames[3], (ushort)1,
                (ushort)251,
                (ushort)251,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            setAsg.AddAssignment(Name, BaseObject.RackControllerNames[1], (ushort)1,
                (ushort)252,
                (ushort)252,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            setAsg.AddAssignment(Name, BaseObject.RackControllerNames[0], (ushort)1,
                (ushort)253,
                (ushort)253,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            setAsg.AddAssignment(Name, BaseObject.RackControllerNames[4], (ushort)1,
                (ushort)254,
                (ushort)254,
                Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            setAsg.ActivateSet();
        }

        private void assignGEQ()
        {
            // The GEQ assignment set is created and its SV IDs are mapped to the extended window
            // before the object is handed to the window's control.
            GEQobj.CreateAssignementSetForGEQ(GEQobj.Name);
            GEQobj.MapSVIdsToWndObjMap(GEQExtendedWnd);
            ((MainSurfaceDm)MyDeviceManager).GEQExtendedWnd.Dispatcher.Invoke(new System.Action(() =>
            {
                // The 60 ms sleep runs on the window's dispatcher thread, so the window's UI is
                // blocked for that time before GEQ_SurfaceObjectSV_Value is set.
                Thread.Sleep(60); //For error SurfaceCtrlObj.Equals();
                GEQExtendedWnd.GEQCtrl.GEQ_SurfaceObjectSV_Value = GEQobj; // Putting GEQObj in GEQ_SurfaceObjectSV; subscribing to GEQCtrlObject (Server)
            }));
            
        }

        private void assignSettingsLib()
        {
            SettingsLibObj.Assignments();
        }

        private void assignFX()
        {
            // Each FX object is named by its base name with "01" appended, giving a single
            // instance per FX kind.
            SingleFXUnit.CreateAssignementSetForFxUnit(BaseObject.FxUnitName + "01");
            SingleFXModulation.CreateAssignementSetForFxModulation(BaseObject.FxModulationName + "01");
            SingleFXDelay.CreateAssignementSetForFxDelay(BaseObject.FxDelayName + "01");
            SingleFXReverb.CreateAssignementSetForFxReverb(BaseObject.FxReverbName + "01");
            // All four FX objects map their SV IDs into the same FxExtendedWnd.
            SingleFXUnit.MapSVIdsToWndObjMap(FxExtendedWnd);
            SingleFXModulation.MapSVIdsToWndObjMap(FxExtendedWnd);
            SingleFXDelay.MapSVIdsToWndObjMap(FxExtendedWnd);
            SingleFXReverb.MapSVIdsToWndObjMap(FxExtendedWnd);
            ((MainSurfaceDm)MyDeviceManager).FxExtendedWnd.Dispatcher.Invoke(new System.Action(() =>
            {
                Thread.Sleep(60); //For error SurfaceCtrlObj.Equals();
                // Only SingleFXUnit is handed to the window's control, after the same 60 ms wait
                // on the dispatcher thread.
                FxExtendedWnd.FxUnitCtrl.FxUnit_SurfaceObjectSV_Value = SingleFXUnit;
            }));
            
        }

        public void AssignVCA_Layers()
        {
            // Uses a local setAsg, so the field used by the other assign helpers is left
            // unchanged.
            AssignmentSet setAsg = new AssignmentSet("VcaLayers", (Galritra.SurfaceDevice)MyDeviceManager);
            for (ushort i = 0; i < BaseObject.MaxVcas; i++)
            {
                // For each VCA i, two assignments target VcaControllerNames[i + 1]. The first
                // passes 1 with surface ID 284 + i and the second passes 0 with 300 + i; for
                // example, i = 3 gives 287 and 303.
                setAsg.AddAssignment(Name, BaseObject.VcaControllerNames[i + 1],
                    (ushort)1,
                    (ushort)(284 + i),
                    (ushort)(284 + i),
                    Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
                setAsg.AddAssignment(Name, BaseObject.VcaControllerNames[i + 1],
                    (ushort)0,
                    (ushort)(300 + i),
                    (ushort)(300 + i),
                    Message.eConnectionControlCodes.Bulk, Message.eEventMode.STRICT);
            }
            // The set is activated only after every VCA has been added, so all of them go live
            // together.
            setAsg.ActivateSet();
        }

    }
}
