/*
 * Puts the layer controller into and out of a press-and-hold select mode for copy, cue ripple
 * parameter and recall safe selection, and passes the chosen data on as spoof messages.
 * SelectModeActivation starts an assignment task and sends a block holding a direction flag and a
 * channel number. SelectIndexFunction then shows the matching selection window on the UI thread,
 * and SelectModeDeactivation clears the assignments and the switch LEDs again. The handlers that
 * take a state variable id look it up in SvMap and either notify its subscribers or push the
 * received data into windows and strip safe borders. VCA and bus info selection reuse the same
 * fields to open or close pop-outs and rebuild the fader sets. PressandHoldSelectActive, ModeSet,
 * SwitchNumberIndex and the pop-out channel fields are shared by these paths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using LorroFen;
using CDC_Globals;
using System.Threading.Tasks;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;
using static System.Int16;
using System.Linq;
using System.Timers;

namespace Galritra.Objects {
   public partial class LayerControllerObj : SurfaceObject {

      //-----------------------------------------------------------------
      // SelectModeActivation - starts the select-mode 
      //             [Current Faders control's Inputs or Outputs]
      //
      //-----------------------------------------------------------------
      public void SelectModeActivation(ushort ID,SelectionFrameWnd.FrameType frameType) {
         // During startup nothing is activated, so no flag, message or window changes.
         if (startup) {
            return;
         }
         // if the VCA, Bus, or Geq is open then don't allow the select mode to occur
         if ((VcaLayerActive || VCA_PopoutActive || MySurfaceDM.BusBarMultiInfo.ShowBusPans || GEQLayerActive)) {
            // Returning here leaves PressandHoldSelectActive and ModeSet untouched, so an open
            // VCA, bus pan or GEQ view keeps its own fader and switch state.
            return;
         }

         // The flag is raised before any message is sent, so code that reads it while the
         // assignment task runs already sees select mode.
         PressandHoldSelectActive = true;
        
         // Only in output-follow mode does a zero switch value go out on server 33 before the
         // selection message.
         if (BusFollowMode == FollowModes.FaderFollowOutputs) {
            var ofg = new SpoofSwitch(this);
            ofg.SetServer(Handle, 33, Handle);
            ofg.Data = 0;
            ofg.SpoofData();
            ofg.SendSpoof();
         }

         // ushort.MaxValue is the value passed to SelectIndexFunction when frameType matches none
         // of the three cases.
         ushort IndexNumber=ushort.MaxValue;
         ushort swNumber = ID;
         bool isLeftScreen = true;
         // The switch number is kept in SwitchNumberIndex so CopyStart, CueRippleStart and
         // SafeStart can activate again with the same switch.
         SwitchNumberIndex = swNumber;

         // Switches 0–7 count as the left screen and higher numbers as the right. For example, ID
         // 3 gives true and ID 10 gives false.
         if (SwitchNumberIndex < 8) {
            isLeftScreen = true;
         } else {
            isLeftScreen = false;
         }

         // Each case picks inputs or outputs by whether the multichannel window's left strip index
         // is below MaxInputChannels. It then sends a block whose byte 0 is 1 for an input and 0
         // for an output, with the channel number in byte 1.
         switch (frameType) {
         case SelectionFrameWnd.FrameType.Copy:
            //The Copy  Activation Start
            if ((MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)) {
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  // The lambda reads CurrentStripIndex when the thread-pool task runs, not when it
                  // is queued. The task and the spoof sent below are not ordered against each
                  // other.
                  createAssignmentandRunInputCopySelect(CurrentStripIndex);
               });
               IndexNumber = CurrentStripIndex;
               IndexNumber += swNumber;
               // Only input numbers pass through InputSelectMapping. Output numbers are sent as
               // strip index plus switch number.
               IndexNumber = InputSelectMapping.getMappedInputChannel(IndexNumber);
               var ofg = new SpoofBlock(this);
               ofg.SetServer(Handle, 40, Handle);
               ofg.Data[0] = 1;
               // The byte cast keeps only the low eight bits of the index.
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            } else {
               // Example: with CurrentOutputStripIndex 16 and switch 3, byte 1 of the block is 19.
               IndexNumber = CurrentOutputStripIndex;
               IndexNumber += swNumber;
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex);
               });

               var ofg = new SpoofBlock(this);
               // The server number is 40 when frameType equals zero and 43 otherwise.
               ofg.SetServer(Handle, (frameType == 0) ? (ushort)40 : (ushort)43, Handle);
               ofg.Data[0] = 0;
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            }
            break;
         // Cue ripple activation runs the same input and output copy-select assignments as Copy
         // but sends on server 43 for inputs.
         case SelectionFrameWnd.FrameType.CueRippleParams:
            //The Cue Ripple Activation Start
            if ((MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)) {
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  // ScrollTaskA is overwritten on each activation, so it refers only to the latest
                  // assignment task.
                  createAssignmentandRunInputCopySelect(CurrentStripIndex);
               });
               IndexNumber = CurrentStripIndex;
               IndexNumber += swNumber;
               IndexNumber = InputSelectMapping.getMappedInputChannel(IndexNumber);
               var ofg = new SpoofBlock(this);
               ofg.SetServer(Handle, 43, Handle);
               ofg.Data[0] = 1;
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            }
            else {
               IndexNumber = CurrentOutputStripIndex;
               IndexNumber += swNumber;
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex);
               });

               var ofg = new SpoofBlock(this);
               ofg.SetServer(Handle, (frameType == 0) ? (ushort)40 : (ushort)43, Handle);
               ofg.Data[0] = 0;
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            }
            break;
         // Safe selection sends on server 51 for both inputs and outputs.
         case SelectionFrameWnd.FrameType.Safe:
            if ((MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)) {
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  createAssignmentandRunInputCopySelect(CurrentStripIndex);
               });
               IndexNumber = CurrentStripIndex;
               IndexNumber += swNumber;
               IndexNumber = InputSelectMapping.getMappedInputChannel(IndexNumber);
               var ofg = new SpoofBlock(this);
               ofg.SetServer(Handle, 51, Handle);
               ofg.Data[0] = 1;
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            } else {
               IndexNumber = CurrentOutputStripIndex;
               IndexNumber += swNumber;
               // Submit an action to the stack
               MySurfaceDM.ScrollTaskA = Task.Factory.StartNew(() => {
                  createAssignmentandRunOutputCopySelect(CurrentOutputStripIndex);
               });

               var ofg = new SpoofBlock(this);
               ofg.SetServer(Handle, 51, Handle);
               ofg.Data[0] = 0;
               ofg.Data[1] = (byte)IndexNumber;
               ofg.SpoofData();
               ofg.SendSpoof();
            }
            break;
         }
         // Call Select Mode Put into switch and update the LEDS etc
         // Only update the Layer with the selected channels if they are selected for the LeftScreen

         // Add the Indication for the selected switch for the channel we are assigning the switches to
         SelectIndexFunction(swNumber, IndexNumber, isLeftScreen,frameType);
         // ModeSet is 1 while select mode is active and is reset to 0 by SelectModeDeactivation.
         ModeSet = 1; // Set Select Mode "Update Active"
         
      }

      //-----------------------------------------------------------------
      // SelectModeDeactivation - deactivates the Select-Mode 
      //
      //-----------------------------------------------------------------
      public void SelectModeDeactivation(bool updatelayer) {
         // Tells the Updating of the layer to "Stop" Assigning the Select Switches as they are in Select mode

         // Stop the Assignments of the Buttons
         if (InputSelectAssignment != null) {
            // The set is deactivated before it is cleared. Nothing happens here when no input
            // select assignment exists.
            InputSelectAssignment.DeActivateSet();
            InputSelectAssignment.ClearSet();
         }

         PressandHoldSelectActive = false;
         // Both flags set by SelectModeActivation are reset even when the LED handling below
         // follows the cue ripple path.
         ModeSet = 0;
         if (!MySurfaceDM.CueRippleParameterSelectFlag)
         {
            // Outside cue ripple selection every select switch is set to red/off colours with
            // status 0, and then the highlighted switch is cleared.
            for (int x = 0; x < SelectSwitchArray.Length; x++)
            {
               SelectSwitchArray[x].SetupSwitchColours(SwitchDrv.SwitchColours.RED, SwitchDrv.SwitchColours.OFF);
               SelectSwitchArray[x].updateSwitchStatus(0);
            }
            ClearSelectedSwitch();
         }
         else if (MySurfaceDM.CueRippleParameterSelectFlag)
         {
            // While cue ripple parameter selection is flagged, the select LEDs are redrawn from
            // the cue ripple selection instead of being switched off.
            SetSelectedLEDsForCueRipple(false);
         }
      }

      //-----------------------------------------------------------------
      // SelectIndexFunction - Highlights Switch and adds Name to Window
      //
      //-----------------------------------------------------------------
      public void SelectIndexFunction(ushort SwitchIndex, ushort Index, bool LeftScreen,SelectionFrameWnd.FrameType frameType) {
         // clear everything and show the panel
         SelectionFrameWnd WndSelect;
         // Safe and CueRippleParams get their own windows, and every other frame type, Copy
         // included, uses cpwnd.
         switch (frameType) {
         case SelectionFrameWnd.FrameType.Safe:
            WndSelect = MySurfaceDM.RecallSafeWnd;
            break;
         case SelectionFrameWnd.FrameType.CueRippleParams:
            WndSelect = MySurfaceDM.CueRippleParamsWnd;
            break;
         default:
            WndSelect = MySurfaceDM.cpwnd;
            break;
         }

         // update on the UI thread
         WndSelect.Dispatcher.Invoke(
            new Action(
               () => {
                  // Input Channels
                  if ((MySurfaceDM.MyMultiChannelWindow.LeftStripIndex < MaxInputChannels)) {
                     // Handle the Pop-Outs and move out of the way - DO EIther INPUT or OUTPUT
                     MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindows();

                     // Check the input Strips also
                     for (int x = 0; x < MaxInputChannels; x++) {
                        // Every input strip from 0 to MaxInputChannels - 1 has its opened controls
                        // closed so they cannot cover the selection frame.
                        MySurfaceDM.MyMultiChannelWindow.CloseOpenedControlsInInputChannelStrip(x);
                     }
                     // Input Channel Selection
                     WndSelect.UpdateandDisplayFrameWnd(false, SwitchIndex, Index, LeftScreen);
                  }
                  else {
                     // Output Channels
                     MySurfaceDM.MyMultiChannelWindow.MoveOutOfViewWindowsInOutputChannels();

                     // Check the output Strips also
                     for (int x = 0;
                        x < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots;
                        x++) {
                        // The output loop covers outputs, mixes and the extra slots, for example
                        // 16 + 8 + 2 gives strips 0–25.
                        MySurfaceDM.MyMultiChannelWindow.CloseOpenedControlsInOutputChannelStrip(x);
                     }
                     // Output Channel Selection
                     WndSelect.UpdateandDisplayFrameWnd(true, SwitchIndex, Index, LeftScreen);
                  }

                  // When cue ripple selection is active, the LEDs are refreshed after the frame is
                  // shown.
                  if (MySurfaceDM.CueRippleParameterSelectFlag) {
                     SetSelectedLEDsForCueRipple(false);
                  }
               }));
      }

      //-----------------------------------------------------------------
      // CopyDataChanged - Data used to bcst new Data
      //
      //-----------------------------------------------------------------
      public void CopyDataChanged(StateVarsBlock CopyData) {
         // Copy data is forwarded on server 41 through the usual sequence: set the server, fill
         // Data, then SpoofData and SendSpoof.
         SpoofBlock SD = new SpoofBlock(this);
         SD.SetServer(Handle, 41, Handle);
         int counter = 0;
         // Bytes are copied one by one from index 0, so the spoof block's Data must have room for
         // every byte of CopyData.
         foreach (var ofg in CopyData.Data) {
            SD.Data[counter] = ofg;
            counter++;
         }

         SD.SpoofData();
         SD.SendSpoof();
      }

      /// <summary>
      /// Cue ripple selections are forwarded on server 44 in the same byte-by-byte way as
      /// CopyDataChanged.
      /// </summary>
      public void CueRippleDataChanged(StateVarsBlock CueRippleSelectionBlock) {
         SpoofBlock SD = new SpoofBlock(this);
         SD.SetServer(Handle, 44, Handle);
         var counter = 0;
         foreach (var selection in CueRippleSelectionBlock.Data) {
            SD.Data[counter] = selection;
            counter++;
         }
         SD.SpoofData();
         SD.SendSpoof();
      }

      public void CueRippleResetData()
      {
         // A block of 27 zero bytes is sent through CueRippleDataChanged to reset the cue ripple
         // selection.
         var resetCueRippleSelectionBlock = new StateVarsBlock(new byte[27], false, false);
         CueRippleDataChanged(resetCueRippleSelectionBlock);
      }

      //-----------------------------------------------------------------
      // CopyDataFunction - Updates the Data. Calls
      //
      //-----------------------------------------------------------------
      private void CopyDataFunction(ushort Data) {
         // The ushort is cast to a LayerCtlSvIds key. The id must be registered in SvMap, because
         // the result is used without a null check.
         StateVars Svalue;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)Data, out Svalue);
         Svalue.NotifySubscriber();
      }

      /// <summary>
      /// Same lookup and subscriber notification as CopyDataFunction, for the cue ripple data id.
      /// </summary>
      private void CueRippleDataFunction(ushort SVid)
      {
         StateVars sVal;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVid, out sVal);
         sVal.NotifySubscriber();
      }

      /// <summary>
      /// Same lookup and notification, for the cue ripple channel data request id.
      /// </summary>
      private void CueRippleChannelDataReqFunction(ushort SVid)
      {
         StateVars sVal;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVid, out sVal);
         sVal.NotifySubscriber();
      }

      /// <summary>
      /// Builds the request text from a direction letter and the channel number. For example,
      /// output channel 12 gives "O12" and input channel 5 gives "I5".
      /// </summary>
      public void CueRippleChannelDataReq(ushort channel, bool isOutput)
      {
         StateVars sVal;
         SvMap.TryGetValue(StateVariableIDs.LayerCtlSvIds.CueRippleChannelDataReq, out sVal);
         var sstr1 = sVal as StateVarsString;
         // If the registered variable is not a StateVarsString, no request is sent.
         if (sstr1 != null) {
            string chanReqStr;
            if (isOutput) {
               chanReqStr = "O";
            }
            else {
               chanReqStr = "I";
            }
            chanReqStr += channel.ToString();
            sstr1.Data = chanReqStr;
            sstr1.NotifySubscriber();
         }
      }

      /// <summary>
      /// Stores the received selection block as the current cue ripple channel selection and
      /// redraws the LEDs from it. A value that is not a StateVarsBlock is ignored.
      /// </summary>
      private void CueRippleSelectedChannelsFunction(ushort SVid)
      {
         StateVars result;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)SVid, out result);
         var SelectionBlock = result as StateVarsBlock;
         if (SelectionBlock != null) {
            _CueRippleSelectedChannels = SelectionBlock.Data;
            SetSelectedLEDsForCueRipple(false);
         }
      }

      /// <summary>
      /// BeginInvoke queues the window update on this object's dispatcher and returns without
      /// waiting.
      /// </summary>
      private void CueRippleData4ChannelFunction(ushort SVid)
      {
         StateVars result;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds) SVid, out result);
         var PrevSelectionSV = result as StateVarsBlock;
         if (PrevSelectionSV != null)
            Dispatcher.BeginInvoke(new Action(() => {
               // The previously stored selection is loaded into the cue ripple window first, so
               // the LED refresh that follows reflects it.
               this.MySurfaceDM.CueRippleParamsWnd.UpdateWithExistingSelection(PrevSelectionSV.Data);
               SetSelectedLEDsForCueRipple(false);
            }));
      }

      // Actually Starts the Copy
      // must be here because this will exist all the time
      //-----------------------------------------------------------------
      // Copy Starters
      //-----------------------------------------------------------------
      private void CopyStart() {
         // Clear everything
         ClearSelectedSwitch();
         // Copy is activated with the switch number stored by the last activation, and then a zero
         // switch value goes out on server 42.
         SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.Copy);
         var ospSwValue = new SpoofSwitch(this);
         ospSwValue.SetServer(Handle, 42, Handle);
         ospSwValue.Data = 0;
         ospSwValue.SpoofData();
         ospSwValue.SendSpoof();
      }

      private void CueRippleStart() {
         // Only the surface whose process name matches the left master surface name starts cue
         // ripple selection. On any other surface this does nothing.
         if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Galritra.Globals.STR_LeftMasterSurfaceName) {
            // leave the current select mode when the cue ripple parameters window is already shown
            if (MainWindow.LargeScreenSurface.CueRippleParamsWnd.IsShown) {
               // If the cue ripple window is already shown, select mode is first left through the
               // main window's layer controller, which resets the LEDs and flags before activating
               // again.
               MainWindow.LargeScreenSurface.LayerController.SelectModeDeactivation(true);
            }
            ClearSelectedSwitch();
            SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.CueRippleParams);
            // The true argument is passed only here. Every other call of
            // SetSelectedLEDsForCueRipple in this class passes false.
            SetSelectedLEDsForCueRipple(true);
         }
      }

      private void SafeStart() {
         // Clear everything
         ClearSelectedSwitch();
         // Mirrors CopyStart for recall safe: activation with the stored switch number, then a
         // zero switch value on server 50.
         SelectModeActivation(SwitchNumberIndex, SelectionFrameWnd.FrameType.Safe);
         var ospSwValue = new SpoofSwitch(this);
         ospSwValue.SetServer(Handle, 50, Handle);
         ospSwValue.Data = 0;
         ospSwValue.SpoofData();
         ospSwValue.SendSpoof();
      }

      /// <summary>
      /// The safe window's block is forwarded on server 52, with the whole Data array assigned in
      /// one step instead of being copied byte by byte.
      /// </summary>
      public void RecallSafeChanged(StateVarsBlock SafeData) {
         SpoofBlock SD = new SpoofBlock(this);
         SD.SetServer(Handle, 52, Handle);
         SD.Data = SafeData.Data;
         SD.SpoofData();
         SD.SendSpoof();
      }

      /// <summary>
      /// Same lookup and subscriber notification as CopyDataFunction, for the safe data id.
      /// </summary>
      private void SafeDataFunction(ushort Data) {
         StateVars Svalue;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)Data, out Svalue);
         Svalue.NotifySubscriber();
      }

      // Called from the Safe Window telling us new Safe Indication Received
      private void SafeIndicationFunction(ushort Data) {
         // SafeInd holds the per-section safe flags. Its first five bytes drive the five borders
         // set below.
         byte[] SafeInd;
         StateVars Svalue;
         SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)Data, out Svalue);
         // Acts Like the DataChanged Below
         // Update the Data on the InputOutput Strip - 
         StateVarsBlock svBlock = (StateVarsBlock)Svalue;
         // Block layout: byte 0 is the direction (1 input, 0 output), byte 1 is the channel or
         // bus, and the safe sections start at byte 2. The cast to StateVarsBlock throws if the
         // variable is another type.
         byte[] SafeSections = svBlock.Data.Skip(2).ToArray();
         // A direction byte other than 0 or 1 updates nothing.
         if (svBlock.Data[0] == 1) {
            // input
            ushort inChan = InputSelectMapping.getMappedInputIndex(svBlock.Data[1]);
            // The indicator array is indexed by the raw channel byte, while the strip controls are
            // found by the mapped index inChan.
            MySurfaceDM.RecallSafeWnd.InputIndicators[svBlock.Data[1]] = SafeSections;

            // Do the If Statement to See IF the Controls Allow the SafeData to be Updated
            var tpctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControl(inChan);
            var mdctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControl(inChan);
            var btctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControl(inChan);

            // Blocks shorter than 11 bytes give 20 zero bytes, so every safe border is turned off.
            if (svBlock.Data.Length < 11) {
               SafeInd = new byte[20];
            }
            else {
               SafeInd = MySurfaceDM.RecallSafeWnd.CheckandReturnSafeIndication(svBlock.Data,false,5,false);
            }

            // update on the UI thread
            var dconvert = new BooleanToVisibilityConverter();
            // Convert.ToBoolean on a byte is true for any nonzero value.
            // BooleanToVisibilityConverter turns true into Visible and false into Collapsed for
            // the bus border.
            Dispatcher.Invoke(new Action(() => {
               tpctrl.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
               tpctrl.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
               tpctrl.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
               mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert(Convert.ToBoolean(SafeInd[3]), null, null, null);
               btctrl.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
            }));

            // is this channel on custom layout?
            if (MySurfaceDM.ScreenOffsett > 0) {
               // get the input items that are assigned
               var inputs = this.CurrentCustomLayer.FindAll(x => x.Type == LorroFen.LayerLibItem.Libitem.Types.InputChannel);
               // Inputs on a custom layout are matched by RealNumber against the mapped channel,
               // and their controls are found through the custom strip controller's index.
               bool found = inputs.Exists(x => x.RealNumber == inChan);
               if (found) {
                  var index = MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inChan,true);
                  tpctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControl(index);
                  mdctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(index);
                  btctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControl(index);

                  // update on the UI thread
                  Dispatcher.Invoke(new Action(() => {
                     tpctrl.TopControls_InputGainControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                     tpctrl.TopControls_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                     tpctrl.TopControls_DynamicsControl.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                     mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert(Convert.ToBoolean(SafeInd[3]), null, null, null);
                     btctrl.LeftRightCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
                  }));
               }
            }
         }
         else if (svBlock.Data[0] == 0) {
            // output
            int busnumber = svBlock.Data[1];
            // Bus numbers outside outputs plus mixes plus listen channels are dropped, so no
            // indicator or border changes.
            if (busnumber < MaxOutputChannels + MaxMixChannels + MaxListenChannels) {
               MySurfaceDM.RecallSafeWnd.OutputIndicators[busnumber] = SafeSections;

               // Do the If Statement to See IF the Controls Allow the SafeData to be Updated
               var tpctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControlOutput(busnumber);
               var mdctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(busnumber);
               var btctrl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(busnumber);

               if (svBlock.Data.Length < 11) {
                  SafeInd = new byte[20];
               }
               else {
                  // Outputs use the true flag and the value 2 where inputs use false and 5. The
                  // arguments are otherwise the same.
                  SafeInd = MySurfaceDM.RecallSafeWnd.CheckandReturnSafeIndication(svBlock.Data,true,2,false);
               }

               // update on the UI thread
               var dconvert = new BooleanToVisibilityConverter();
               Dispatcher.Invoke(new Action(() => {
                  tpctrl.TopControlsOutputChannels_TrimControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                  tpctrl.TopControlsOutputChannels_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                  tpctrl.topctrlOutputCompressor.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                  mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert(Convert.ToBoolean(SafeInd[3]), null, null, null);
                  btctrl.OutputPanCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
               }));

               // is this channel on custom layout?
               if (MySurfaceDM.ScreenOffsett > 0) {
                  // get the output items that are assigned
                  var outputs = this.CurrentCustomLayer.FindAll(x => x.Type == LorroFen.LayerLibItem.Libitem.Types.OutputChannel);
                  // Outputs on a custom layout are matched by Number against the raw bus number,
                  // unlike inputs, which use RealNumber.
                  bool found = outputs.Exists(x => x.Number == busnumber);
                  if (found) {
                     var index = MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(busnumber, false);
                     tpctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(index);
                     mdctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(index);
                     btctrl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(index);

                     // update on the UI thread
                     Dispatcher.Invoke(new Action(() => {
                        tpctrl.TopControlsOutputChannels_TrimControl.setSafeBorder(Convert.ToBoolean(SafeInd[0]));
                        tpctrl.TopControlsOutputChannels_FGQControl.setSafeBorder(Convert.ToBoolean(SafeInd[1]));
                        tpctrl.topctrlOutputCompressor.setSafeBorder(Convert.ToBoolean(SafeInd[2]));
                        mdctrl.BusSafeBorder.Visibility = (Visibility)dconvert.Convert(Convert.ToBoolean(SafeInd[3]), null, null, null);
                        btctrl.OutputPanCtrl.setSafeBorder(Convert.ToBoolean(SafeInd[4]));
                     }));
                  }
               }
            }
         }
      }

      /// <summary>
      /// Converts the pressed VCA info switch into a pop-out request. An ID of 0 means no button is
      /// pressed and changes nothing.
      /// </summary>
      private void VcaInfoSelectFunction(ushort ID) {
         // VCA Information Selected

         ushort SetId = 0;

         // Nothing happens unless RunningFlag is set.
         if (RunningFlag) {
            // go through to see what VCA has been requested to be popped-out

            // is anything selected - 0=no buttons selected
            if (ID != 0) {
               // Example: ID 92 gives SetId 3.
               SetId = (ushort)(ID - 89);

               // are we already viewing assignment AND is this button in that same group                  
               if ((VCA_PopoutChannel == SetId)) {
                  // Pressing the button of the VCA that is already popped out sends 0xff instead
                  // of its number.
                  SetId = 0xff;
               }

               // Update the Screen NOW!
               processVcaPopouRequest((byte)SetId);
            }
         }
      }

      //-----------------------------------------------------------------
      // InfoSelectFunction - Activates the Info On/off - only called on Left screen 
      //
      //-----------------------------------------------------------------
      private void InfoSelectFunction(ushort ID) {
         // Toggles a bus pop-out for the bus info switches relative to BusFollowIndex and rebuilds
         // the fader set for the new state.
         ushort SetId = 0;

         if (RunningFlag) {
            if (ID != 0) // something has been requested to be popped-out
            {
               // Example: ID 80 gives SetId 7. With BusFollowIndex 32 that selects bus 39.
               SetId = (ushort)(ID - 73);

               // Are we already viewing this bus?
               if (BUS_PopoutChannel == SetId) {
                  // set the current bus being selected to nothing
                  if (BusFollowIndex == 0) {
                     // The per-layer pop-out field is chosen by BusFollowIndex 0, 16, 32 or 40.
                     // Any other index leaves all four unchanged.
                     BUS_PopoutChannelLayerA = 255;
                  }
                  else if (BusFollowIndex == 16) {
                     BUS_PopoutChannelLayerB = 255;
                  }
                  else if (BusFollowIndex == 32) {
                     BUS_PopoutChannelLayerC = 255;
                  }
                  else if (BusFollowIndex == 40) {
                     BUS_PopoutChannelLayerD = 255;
                  }

                  // Just Set pop-out we deactivate everything
                  DisableFaders();
                  // Pressing the open bus again closes it: 255 is sent to the data manager and
                  // stored, and the normal follow fader set is rebuilt.
                  MySurfaceDM.SelectBusPopOutgroup(255);
                  BUS_PopoutChannel = 255; // close

                  // Back to Normal
                  createAssFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);
               }
               else {
                  // A bus at or past MaxOutputChannels is handled like a close, and no per-layer
                  // field is written.
                  if ((BusFollowIndex + SetId) >= MaxOutputChannels) {
                     // Just Set pop-out we deactivate everything
                     MySurfaceDM.SelectBusPopOutgroup(255);
                     BUS_PopoutChannel = 255; // close
                     DisableFaders();
                     createAssFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);
                  }
                  else {
                     // set the current bus being selected now
                     if (BusFollowIndex == 0) {
                        // The chosen bus is recorded for the current layer so it can be recalled
                        // for that layer later.
                        BUS_PopoutChannelLayerA = SetId;
                     }
                     else if (BusFollowIndex == 16) {
                        BUS_PopoutChannelLayerB = SetId;
                     }
                     else if (BusFollowIndex == 32) {
                        BUS_PopoutChannelLayerC = SetId;
                     }
                     else if (BusFollowIndex == 40) {
                        BUS_PopoutChannelLayerD = SetId;
                     }

                     // tell the Data Manager Class to update all relevant windows
                     MySurfaceDM.SelectBusPopOutgroup(SetId);
                     BUS_PopoutChannel = SetId;

                     DisableFaders();
                     // Faders are disabled before the reverse-follow set for the absolute bus
                     // number is built, and the strip index in use at that moment is stored.
                     createAssRevFollowBusRunFaderSet((ushort)(BusFollowIndex + SetId), CurrentStripIndex);
                     BUS_PopoutChannelSelectedIndex = CurrentStripIndex;
                     ClearSelectedSwitch();      // any previous selected button
                  }
               }
            }
            else //SetId==0, so nothing is selected now, so close it 
            {
               // ID 0 closes an open pop-out by sending 0 to the data manager and rebuilding the
               // reverse-follow set from BusFollowIndex itself.
               if (BUS_PopoutChannel != 255) {
                  // close is open by clearing the Selection
                  MySurfaceDM.SelectBusPopOutgroup(0);
                  BUS_PopoutChannel = 0;
                  DisableFaders();

                  createAssRevFollowBusRunFaderSet(BusFollowIndex, CurrentStripIndex);
                  BUS_PopoutChannel = 0;
                  BUS_PopoutChannelSelectedIndex = CurrentStripIndex;
                  ClearSelectedSwitch(); // any previous selected button
               }
            }
         }
      }
   }
} // End Of Namespace
