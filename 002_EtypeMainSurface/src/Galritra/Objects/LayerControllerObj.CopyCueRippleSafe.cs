/*
 * Handles the press-and-hold channel selection modes of the layer controller: copy, cue ripple
 * parameters and recall safe. It also routes the related state variables and the info-switch
 * popouts. A start method clears the selected switch and calls SelectModeActivation, which sends
 * the chosen strip as a spoofed state variable. It then starts a background assignment task and
 * hands the switch and strip to SelectIndexFunction, which shows the matching frame window on its
 * dispatcher. Incoming state-variable notifications are looked up in SvMap and passed to
 * subscribers, turned into cue ripple LEDs, or drawn as safe borders on the normal and custom
 * channel strips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Etype_MainSurface;
using Galritra.Properties;
using System.Windows.Threading;

namespace Galritra.Objects {
  public partial class LayerControllerObj : SurfaceObject {

    /// <summary>
    /// Activates a copy mode for channel selection for copy effect.
    /// </summary>
    /// <param name="ID">The switch number that is selected to initiate
    /// the copy effect. This is used to define the channel no in context
    /// of the current mapping.</param>
    ///     <param name="frameType">Type of Frame SA,Copy , Cue ripple</param>
    public void SelectModeActivation(ushort ID, SelectionFrameWnd.FrameType frameType) {
      // Selection is ignored while the surface is still starting up.
      if (startup == true) return;

      // Goes on only when the VCA layer, the VCA popout and bus pans are all off and the GEQ layer
      // is not active; any of these showing blocks selection.
      if (!(VcaLayerActive == false && VCA_PopoutActive == false && MySurfaceDM.BusBarMultiInfo.ShowBusPans == false) || GEQLayerActive == true) return;
      PressandHoldSelectActive = true;
      // In fader-follow-outputs mode a BUS_FAD_SM_SELECT switch spoof with data 0 is sent first,
      // before the selection state variable below.
      if (BusFollowMode == FollowModes.FaderFollowOutputs) {
        SpoofSwitch mySetRequest = new SpoofSwitch(this);
        mySetRequest.SetServer(Handle, (ushort)StateVariablesIds.StateVariableIDs.BusBarSvIds.BUS_FAD_SM_SELECT, Handle);
        mySetRequest.Data = 0;
        mySetRequest.SpoofData();
        mySetRequest.SendSpoof();
      }

      // 65535 stays as the strip index only if frameType matches none of the three cases, and
      // SelectIndexFunction then receives it unchanged.
      ushort stripIndex = 65535;
      ushort index = ID;
      bool LeftScreen = true;

      SwitchNumberIndex = index;
      // Switches 0–7 belong to the left screen and 8 and up to the right, so ID 10 gives
      // LeftScreen false.
      if (SwitchNumberIndex < 8) { LeftScreen = true; } else { LeftScreen = false; }
      switch (frameType) {
        case SelectionFrameWnd.FrameType.Copy:
            // The left strip index of the multichannel window decides the side: below
            // MaxInputChannels the input strips are showing, otherwise the outputs.
            if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels) {
                // The switch offset is added to the current input strip, so strip 16 with switch 3
                // gives 19; that value is then passed through the input mapping.
                stripIndex = (ushort)(CurrentStripIndex + index);
                // The assignment for input selection runs on a task stored in ScrollTaskA, so it
                // proceeds alongside the spoof sent below rather than before it.
                MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunInputCopySelect(CurrentStripIndex));
                stripIndex = InputSelectMapping.getMappedInputChannel(stripIndex);

                SpoofBlock mySpoofInputMod = new SpoofBlock(this);
                ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.COPYSELECT_INPUT;
                mySpoofInputMod.SetServer(Handle, SV, Handle);
                mySpoofInputMod.Data[0] = 1; // 1 is for input, 0 is for output
                // The mapped channel travels in a single byte after the input/output flag byte.
                mySpoofInputMod.Data[1] = (byte)stripIndex;
                mySpoofInputMod.SpoofData();
                mySpoofInputMod.SendSpoof();
            } else {
                // Output channels are offset from the current output strip and are sent without
                // going through the input mapping.
                stripIndex = (ushort)(CurrentOutputStripIndex + index);
                MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex));
                SpoofBlock mySpoof = new SpoofBlock(this);
                ushort statvar;
                if (frameType == SelectionFrameWnd.FrameType.Copy) {
                    statvar = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.COPYSELECT_INPUT;
                } else {
                    statvar = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CUERIPPLEPARAMS_INPUT;
                }
                mySpoof.SetServer(Handle, statvar, Handle);
                mySpoof.Data[0] = 0; // 1 is for input, 0 is for output
                mySpoof.Data[1] = (byte)stripIndex;
                mySpoof.SpoofData();
                mySpoof.SendSpoof();
            }
          break;
        case SelectionFrameWnd.FrameType.CueRippleParams:
            if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels) {
                // Same path as the Copy input branch, but the channel is reported on
                // CUERIPPLEPARAMS_INPUT.
                stripIndex = (ushort)(CurrentStripIndex + index);
                MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunInputCopySelect(CurrentStripIndex));
                stripIndex = InputSelectMapping.getMappedInputChannel(stripIndex);
                SpoofBlock mySpoofInputMod = new SpoofBlock(this);
                ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CUERIPPLEPARAMS_INPUT;
                mySpoofInputMod.SetServer(Handle, SV, Handle);
                mySpoofInputMod.Data[0] = 1; // 1 is for input, 0 is for output
                mySpoofInputMod.Data[1] = (byte)stripIndex;
                mySpoofInputMod.SpoofData();
                mySpoofInputMod.SendSpoof();
            } else {
                stripIndex = (ushort)(CurrentOutputStripIndex + index);
                MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex));
                SpoofBlock mySpoof = new SpoofBlock(this);
                ushort statvar;
                if (frameType == SelectionFrameWnd.FrameType.Copy) {
                    statvar = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.COPYSELECT_INPUT;
                } else {
                    statvar = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CUERIPPLEPARAMS_INPUT;
                }
                mySpoof.SetServer(Handle, statvar, Handle);
                mySpoof.Data[0] = 0; // 1 is for input, 0 is for output
                mySpoof.Data[1] = (byte)stripIndex;
                mySpoof.SpoofData();
                mySpoof.SendSpoof();
            }
            break;
        case SelectionFrameWnd.FrameType.Safe:
            // Recall safe uses the same side test and strip arithmetic, reporting both inputs and
            // outputs on RECALL_SAFE_SELECT with the flag byte telling them apart.
            if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels) {
             stripIndex = (ushort)(CurrentStripIndex + index);
             MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunInputCopySelect(CurrentStripIndex));
             stripIndex = InputSelectMapping.getMappedInputChannel(stripIndex);

             SpoofBlock mySpoofInputMod = new SpoofBlock(this);
             ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.RECALL_SAFE_SELECT;
             mySpoofInputMod.SetServer(Handle, SV, Handle);
             mySpoofInputMod.Data[0] = 1; // 1 is for input, 0 is for output
             mySpoofInputMod.Data[1] = (byte)stripIndex;
             mySpoofInputMod.SpoofData();
             mySpoofInputMod.SendSpoof();
           } else {
             stripIndex = (ushort)(CurrentOutputStripIndex + index);
             MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => this.createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex));
             SpoofBlock mySpoofInputMod = new SpoofBlock(this);
             ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.RECALL_SAFE_SELECT;
             mySpoofInputMod.SetServer(Handle, SV, Handle);
             mySpoofInputMod.Data[0] = 0; // 1 is for input, 0 is for output
             mySpoofInputMod.Data[1] = (byte)stripIndex;
             mySpoofInputMod.SpoofData();
             mySpoofInputMod.SendSpoof();
           }
          break;
      } //end switch frametype

      // The frame window is moved only after the selection has been sent; ModeSet is then recorded
      // as Copy for every frame type.
      SelectIndexFunction(index, stripIndex, LeftScreen, frameType);
      ModeSet = (int)CurrentActiveMode.Copy;
    }


    /// <summary>
    /// Deactivates copy mode for copy channel selection
    /// </summary>
      public void SelectModeDeactivation(bool updatelayer) {
          // The input selection assignment is deactivated and emptied first, but only if one was
          // ever built.
          if (InputSelectAssignment != null) {
              InputSelectAssignment.DeActivateSet();
              InputSelectAssignment.ClearSet();
          }
          PressandHoldSelectActive = false;
          ModeSet = (int)CurrentActiveMode.Off;
          // Outside cue ripple parameter selection, every select switch goes back to green with
          // status 0 and the selected switch is cleared. During cue ripple, the LEDs are redrawn
          // from the cue ripple selection instead.
          if (MySurfaceDM.CueRippleParameterSelectFlag == false) {
              for (int i = 0; i < SelectSwitchArray.Length; i++) {
                  SelectSwitchArray[i].SetupSwitchColours(SwitchDrv.SwitchColours.GREEN, SwitchDrv.SwitchColours.Green_OFF);
                  SelectSwitchArray[i].updateSwitchStatus(0);
              }
            ClearSelectedSwitch();
            } else {
            if (MySurfaceDM.CueRippleParameterSelectFlag == true) SetSelectedLEDsForCueRipple(false);
            }
        }

    /// <summary>
    /// Function to change the cursor based on the copy mode selected
    /// </summary>
    /// <param name="SwitchIndex">Index of the switch number that is linked
    /// to all the updated in the current mode. This is a LayerController
    /// index</param>
    /// <param name="Index">Used to choose the input or output channel that
    /// is mapped to the current switch index</param>
    /// <param name="LeftScreen">Used to set the left or right multichannel
    /// window or defining where to place the cursor.</param>
    public void SelectIndexFunction(ushort SwitchIndex, ushort Index, bool LeftScreen, SelectionFrameWnd.FrameType frameType) {
      SelectionFrameWnd so;
      // Any frame type other than Safe or CueRippleParams falls back to the copy window.
      switch (frameType) {
        case SelectionFrameWnd.FrameType.Safe:
                so = MySurfaceDM.RecallSafeWnd;
          break;
        case SelectionFrameWnd.FrameType.CueRippleParams:
            so = MySurfaceDM.CueRippleParamsWnd;
          break;
        case SelectionFrameWnd.FrameType.Copy:
        default:
                so = MySurfaceDM.cpwnd;
          break;
      }
      // Invoke blocks the caller until the window's dispatcher has run the update, so the frame is
      // placed before this method returns.
      so.Dispatcher.Invoke(
      (Action)(() => {

        // For inputs, the out-of-view windows are moved and the opened controls in each input
        // strip are closed before the frame is drawn. The first argument to
        // UpdateandDisplayFrameWnd is false for inputs and true for outputs.
        if (MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels) {
          MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindows();
          for (int i = 0; i < MaxInputChannels; i++) {
            MySurfaceDM.MyMultiChannelWindow.CloseOpenedControlsInInputChannelStrip(i);
          }
          so.UpdateandDisplayFrameWnd(false, SwitchIndex, Index, LeftScreen, false);
        } else {
          MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindowsInOutputChannels();
          // The output side covers the outputs, the mix channels and the extra slots, in that
          // order of count.
          for (int i = 0; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++) {
            MySurfaceDM.MyMultiChannelWindow.CloseOpenedControlsInOutputChannelStrip(i);
          }
          so.UpdateandDisplayFrameWnd(true, SwitchIndex, Index, LeftScreen, false);
        }

        // During cue ripple selection the LEDs are refreshed after the frame moves, still on the
        // dispatcher thread.
        if(MySurfaceDM.CueRippleParameterSelectFlag == true) SetSelectedLEDsForCueRipple(false);

      })
      );
    }

    /// <summary>
    /// Used to update changes to the copy statevariable through
    /// a block.
    /// </summary>
    /// <param name="CopyData">Datastructure holding the data to
    /// be updated.</param>
    public void CopyDataChanged(StateVarsBlock CopyData) {
      // Each byte of the incoming block is copied to the same index of the outgoing block, which
      // must already hold at least that many bytes, and the block is then sent on
      // COPYCHANNELSDATA.
      SpoofBlock mySpoofCopy = new SpoofBlock(this);
      ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.COPYCHANNELSDATA;
      mySpoofCopy.SetServer(Handle, SV, Handle);

      int i = 0;
      foreach (byte item in CopyData.Data) {
        mySpoofCopy.Data[i] = item;
        i++;
      }
      mySpoofCopy.SpoofData();
      mySpoofCopy.SendSpoof();
    }


    /// <summary>
    /// Used to update changes to the cue ripple statevariable through
    /// a block.
    /// </summary>
    /// <param name="CueRippleSelectionBlock">Datastructure holding the data to
    /// be updated.</param>
    public void CueRippleDataChanged(StateVarsBlock CueRippleSelectionBlock) {
      // Same byte-by-byte copy as CopyDataChanged, sent on CUERIPPLECHANNELSDATA instead.
      SpoofBlock mySpoofCopy = new SpoofBlock(this);
      ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CUERIPPLECHANNELSDATA;
      mySpoofCopy.SetServer(Handle, SV, Handle);

      int i = 0;
      foreach (byte item in CueRippleSelectionBlock.Data) {
        mySpoofCopy.Data[i] = item;
        i++;
      }
      mySpoofCopy.SpoofData();
      mySpoofCopy.SendSpoof();
    }

    /// <summary>
    /// Clears the cue ripple statevariable by sending an empty block.
    /// </summary>
    public void CueRippleResetData() {
      // A new 27-byte array is all zeros, so the cue ripple channel data is sent as zeros through
      // CueRippleDataChanged.
      byte[] ClearBlock = new byte[27];
      StateVarsBlock mySpoofCopy = new StateVarsBlock(ClearBlock, false, false);
      CueRippleDataChanged(mySpoofCopy);
    }

    /// <summary>
    /// Function to update the Statevariable associated with
    /// any notification of a change in copy statevariable.
    /// These StateVariables are from the controller
    /// </summary>
    /// <param name="Data">StateVariable Number</param>
    private void CopyDataFunction(ushort Data) {
      StateVars SV;
      // The received id is cast to a layer state-variable id, and the entry found in SvMap
      // notifies its subscribers.
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)Data, out SV);
      SV.NotifySubscriber();
    }

    private void CueRippleDataFunction(ushort SVid) {
      StateVars SV;
      // Same lookup-and-notify path as CopyDataFunction, used for cue ripple data.
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)SVid, out SV);
      SV.NotifySubscriber();
    }

    // for cue ripple channel data request
    private void CueRippleChannelDataReqFunction(ushort SVid) {
      StateVars SV;
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)SVid, out SV);
      SV.NotifySubscriber();
    }

    // received request to obtain cue ripple channel data, pass on to the subscribers
    public void CueRippleChannelDataReq(ushort channel, bool isOutput) {
      StateVars SV;
      // The request is encoded as a string on CUERIPPLEPARAMS_CHANNELDATAREQ: "I" or "O" followed
      // by the channel number, so output channel 5 becomes "O5". Nothing is sent if that entry is
      // not a string state variable.
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.CUERIPPLEPARAMS_CHANNELDATAREQ, out SV);
      if (SV is StateVarsString StrSV) {
        string v = isOutput ? "O" : "I";
        v += channel;
        StrSV.Data = v;
        StrSV.NotifySubscriber();
      }
    }

    private void CueRippleSelectedChannelsFunction(ushort SVid) {
      StateVars SV;
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)SVid, out SV);

      // The received block becomes the stored cue ripple selection, and the LEDs are redrawn from
      // it; a non-block entry is ignored.
      if (SV is StateVarsBlock BlkSV) {
        _CueRippleSelectedChannels = BlkSV.Data;
        SetSelectedLEDsForCueRipple(false);
      }
    }
    

    private void CueRippleData4ChannelFunction(ushort SVid) {
      StateVars SV;
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)SVid, out SV);
      var PrevSelectionSV = SV as StateVarsBlock;

      if (PrevSelectionSV != null) {
        // BeginInvoke queues the update without waiting. The parameters window first takes the
        // previous selection, and the LEDs are redrawn after it.
        Dispatcher.BeginInvoke(new Action(() =>
        {
          MySurfaceDM.CueRippleParamsWnd.UpdateWithExistingSelection(PrevSelectionSV.Data);
          SetSelectedLEDsForCueRipple(false);
        }));
      }
    }

    /// <summary>
    /// Function to activate copy effect
    /// </summary>
    private void CopyStart() {
      // The selected switch is cleared before activation, and COPYSTART with data 0 is sent only
      // after the selection and frame are in place.
      ClearSelectedSwitch();
      SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.Copy);
      SpoofSwitch mySpoofCopy = new SpoofSwitch(this);
      ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.COPYSTART;
      mySpoofCopy.SetServer(Handle, SV, Handle); // lgtm [cs/local-not-disposed] 
      mySpoofCopy.Data = 0;
      mySpoofCopy.SpoofData();
      mySpoofCopy.SendSpoof();
    }

    private void CueRippleStart() {
      // Cue ripple selection starts only on the process running as the left master surface. If its
      // parameters window is already shown, the large screen's controller deactivates the mode
      // first so that the new selection starts from a reset state.
      if (Etype_MainSurface.MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName) {
        if (MainWindow.LargeScreenSurface.CueRippleParamsWnd.IsShown)
          MainWindow.LargeScreenSurface.LayerController.SelectModeDeactivation(true);
        ClearSelectedSwitch();
        SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.CueRippleParams);
        // Unlike copy and safe, no start state variable is sent here; only the LEDs are switched
        // on for cue ripple.
        SetSelectedLEDsForCueRipple(true);
      }
    }

    /// <summary>
    /// Function to activate Safe Recall selection
    /// </summary>
    private void SafeStart() {
      // Same order as CopyStart, but selects the recall safe frame and sends SAFESTART.
      ClearSelectedSwitch();
      SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.Safe);
      SpoofSwitch mySpoofCopy = new SpoofSwitch(this);
      ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.SAFESTART;
      mySpoofCopy.SetServer(Handle, SV, Handle);
      mySpoofCopy.Data = 0;
      mySpoofCopy.SpoofData();
      mySpoofCopy.SendSpoof();
    }


    /// <summary>
    /// Used to update changes to the Safe statevariable through
    /// a block.
    /// </summary>
    /// <param name="SafeData">Datastructure holding the data to
    /// be updated.</param>
    public void RecallSafeChanged(StateVarsBlock SafeData) {
      SpoofBlock mySpoofCopy = new SpoofBlock(this);
      ushort SV = (ushort)StateVariablesIds.StateVariableIDs.LayerCtlSvIds.SafeData;
      mySpoofCopy.SetServer(Handle, SV, Handle);
      // The whole incoming data is assigned as the block's data rather than copied byte by byte,
      // then sent on SafeData.
      mySpoofCopy.Data = SafeData.Data;
      mySpoofCopy.SpoofData();
      mySpoofCopy.SendSpoof();
    }

    /// <summary>
    /// Function to log if there is a change in safe and notify 
    /// the Safe SV updation function in the recallsafewnd
    /// </summary>
    /// <param name="Data">StateVariable Number</param>
    private void SafeDataFunction(ushort Data) {
      StateVars SV;
      // Looks up the safe data entry and notifies its subscribers, as the copy and cue ripple
      // handlers do.
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)Data, out SV);
      SV.NotifySubscriber();
    }

    private void SafeIndicationFunction(ushort Data) {
      StateVars SV;
      SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.LayerCtlSvIds)Data, out SV);
      // The block layout is: byte 0 is the kind (1 input, 0 output, anything else ignored), byte 1
      // is the channel or bus, and the rest is the settings kept as indicators.
      StateVarsBlock Block = (StateVarsBlock)SV;
      byte[] SafeInd;
      byte[] dataArray = Block.Data.Skip(2).ToArray();
      if (Block.Data[0] == 1) { //inputchannel
        // The raw channel byte indexes InputIndicators, while the strip controls are fetched for
        // the mapped input index.
        ushort inChan = InputSelectMapping.getMappedInputIndex(Block.Data[1]);
        MySurfaceDM.RecallSafeWnd.InputIndicators[Block.Data[1]] = dataArray;
                                                                             // Safe setting block has one extra byte to hold information about Solo
        TopControls tpctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControl(inChan);
        MiddleControls mdctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControl(inChan);
        BottomControls btctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControl(inChan);
        // Need to update only if the data is different than the existing value
        if (((StateVarsBlock)SV).Data.Length < 11) // 11 corresponds to a different console family save so ignore processing
        {
          // Blocks shorter than 11 bytes get a zeroed indication array, so all five safe borders
          // are turned off.
          SafeInd = new byte[20];
        } else {
          SafeInd = MySurfaceDM.RecallSafeWnd.CheckandReturnSafeIndication(Block.Data, false, 5, false, 0);
        }
        BooleanToVisibilityConverter dconvert = new BooleanToVisibilityConverter();
        // The five indication bytes map in order to gain, filter/EQ, dynamics, the bus border
        // visibility and the left-right control; any nonzero byte counts as true.
        // BooleanToVisibilityConverter gives Visible for true and Collapsed for false.
        Dispatcher.Invoke(new Action(() => {
          tpctrl.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
          tpctrl.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
          tpctrl.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
          mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert((object)Convert.ToBoolean(SafeInd[3]), null, null, null);
          btctrl.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
        }));
        //Use the input channel custom mapping to update the indications in those channel strips
        if (MySurfaceDM.ScreenOffsett > 0) {
            // When a custom layer is on screen, the same borders are drawn on its strip if that
            // layer contains an input item whose RealNumber equals the mapped channel.
            List<LorroFen.LayerLibItem.Libitem> FilteredInputs = CurrentCustomLayer.FindAll(x => x.Type == LorroFen.LayerLibItem.Libitem.Types.InputChannel);
            bool FilterInputPresent = FilteredInputs.Exists(x => x.RealNumber == inChan);
            if (FilterInputPresent == true) {
                int StripIndex = MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inChan, true);
                tpctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControl(StripIndex);
                mdctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(StripIndex);
                btctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControl(StripIndex);
                Dispatcher.Invoke(new Action(() => {
                    tpctrl.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                    tpctrl.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                    tpctrl.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                    mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert((object)Convert.ToBoolean(SafeInd[3]), null, null, null);
                    btctrl.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
                }));

            }
        }// End of CUstom Mapping update Safe indication
      } else if (Block.Data[0] == 0) { //outputchannel
        // Bus numbers at or beyond outputs plus mixes plus listen channels are ignored entirely.
        int busnumber = Block.Data[1];
        if (busnumber < MaxOutputChannels + MaxMixChannels + MaxListenChannels) {
            MySurfaceDM.RecallSafeWnd.OutputIndicators[busnumber] = dataArray;
                                                                               // Safe setting block has one extra byte to hold information about Solo
                                                                               // need to set indication of safe in the right strip and left strip
            TopControlsOutputChannels tpctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControlOutput(busnumber);
            MiddleControlsOutputChannels mdctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(busnumber);
            BottomControlsOutputChannels btctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(busnumber);
            // Need to update only if the data is different than the existing value
            if (((StateVarsBlock)SV).Data.Length < 11) // 11 corresponds to a different console family save so ignore processing
            {
                // As for inputs, a block shorter than 11 bytes clears all five output safe
                // borders.
                SafeInd = new byte[20];
            } else {
            SafeInd = MySurfaceDM.RecallSafeWnd.CheckandReturnSafeIndication(Block.Data, true, 2, false, 0);
            }
            BooleanToVisibilityConverter dconvert = new BooleanToVisibilityConverter();
            // Output strips use trim, filter/EQ, compressor, bus border and pan in the same index
            // order as the input borders.
            Dispatcher.Invoke(new Action(() => {
                tpctrl.TopControlsOutputChannels_TrimControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                tpctrl.TopControlsOutputChannels_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                tpctrl.topctrlOutputCompressor.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert((object)Convert.ToBoolean(SafeInd[3]), null, null, null);
                btctrl.OutputPanCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
            }));
            //Use the output channel custom mapping to update the indications in those channel strips
            if (MySurfaceDM.ScreenOffsett > 0) {
                // Custom output items are matched on Number, not RealNumber, against the bus
                // number.
                List<LorroFen.LayerLibItem.Libitem> FilteredInputs = CurrentCustomLayer.FindAll(x => x.Type == LorroFen.LayerLibItem.Libitem.Types.OutputChannel);
                bool FilterInputPresent = FilteredInputs.Exists(x => x.Number == busnumber);
                if (FilterInputPresent == true) {
                    int StripIndex = MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(busnumber, false);
                    tpctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(StripIndex);
                    mdctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(StripIndex);
                    btctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(StripIndex);
                    Dispatcher.Invoke(new Action(() => {
                        tpctrl.TopControlsOutputChannels_TrimControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                        tpctrl.TopControlsOutputChannels_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                        tpctrl.topctrlOutputCompressor.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                        mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert((object)Convert.ToBoolean(SafeInd[3]), null, null, null);
                        btctrl.OutputPanCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
                    }));

                }
            } // End of CUstom Mapping update Safe indication
        }
      } else { //faders
        //Fader SV for safe, currently not used
      }
    }


    private void VcaInfoSelectFunction(ushort ID) {
      // Writes trace lines to the console before and after the index is worked out.
      Console.WriteLine("VcaInfoSelectFunction");
      ushort Index = 0;
      // Acts only while running and for a nonzero ID; the ID is offset to a VCA index, so ID 92
      // gives 3.
      if (RunningFlag == true) {
        if (ID != 0) {
          Index = (ushort)(ID - 89);
          Console.WriteLine("VcaInfoSelectFunction {0}", Index);
          // Pressing the VCA that is already popped out sends 255 instead, closing the popout.
          if (VCA_PopoutChannel == Index) {
            Index = 255;
          }
          processVcaPopouRequest((byte)Index);
        }
      }
    }

    /// <summary>
    /// Bus info switches are offset the same way, so ID 75 gives bus index 2 within the current
    /// follow layer.
    /// </summary>
    private void InfoSelectFunction(ushort ID) {
      ushort Index = 0;
      if (RunningFlag == true) {
        if (ID != 0) {
          // Only follow offsets 0, 16, 32 and 40 have their own stored popout (layers A to D); any
          // other offset updates none of them.
          Index = (ushort)(ID - 73);
          Console.WriteLine("InfoSelectFunction {0}", Index);
          if (BUS_PopoutChannel == Index) {
            if (BusFollowIndex == 0)
              BUS_PopoutChannelLayerA = 255;
            else if (BusFollowIndex == 16)
              BUS_PopoutChannelLayerB = 255;
            else if (BusFollowIndex == 32)
              BUS_PopoutChannelLayerC = 255;
            else if (BusFollowIndex == 40)
              BUS_PopoutChannelLayerD = 255;

            // Pressing the popped-out bus again closes it: faders are disabled, the group and
            // channel are set to 255, and the forward bus-follow fader set is rebuilt.
            DisableFaders();
            MySurfaceDM.SelectBusPopOutgroup(255);
            BUS_PopoutChannel = 255;
            createAssFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);
          } else {
              // The layer offset plus the index must stay below MaxOutputChannels, so offset 16
              // with index 2 opens bus 18 in reverse follow; indexes past the end fall back to the
              // closed state.
              if (BusFollowIndex + Index < MaxOutputChannels) {
                  if (BusFollowIndex == 0)
                      BUS_PopoutChannelLayerA = Index;
                  else if (BusFollowIndex == 16)
                      BUS_PopoutChannelLayerB = Index;
                  else if (BusFollowIndex == 32)
                      BUS_PopoutChannelLayerC = Index;
                  else if (BusFollowIndex == 40)
                      BUS_PopoutChannelLayerD = Index;
                  MySurfaceDM.SelectBusPopOutgroup(Index);
                  BUS_PopoutChannel = Index;
                  DisableFaders();
                  createAssRevFollowBusRunFaderSet(BusFollowIndex + Index, CurrentStripIndex);
                  // The strip that was current when the popout opened is remembered, and the
                  // selected switch is cleared afterward.
                  BUS_PopoutChannelSelectedIndex = CurrentStripIndex;
                  ClearSelectedSwitch();
              } else {
                MySurfaceDM.SelectBusPopOutgroup(255);
                BUS_PopoutChannel = 255;
                DisableFaders();
                createAssFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);
              }
          }
        } else {
          // An ID of 0 opens the first bus of the current layer in reverse follow, unless the
          // popout is closed (255).
          if (BUS_PopoutChannel != 255) {
            MySurfaceDM.SelectBusPopOutgroup(0);
            BUS_PopoutChannel = 0;
            DisableFaders();
            createAssRevFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);

            BUS_PopoutChannel = 0;
            BUS_PopoutChannelSelectedIndex = CurrentStripIndex;
            ClearSelectedSwitch();
          }
        }
      }
    }
  }
}
