using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa.GUIControls;
using static Galritra.Objects.BaseObject;

namespace Etype_MainSurface
{
    /// <summary>
    /// Pop-out groups, window positions, delay groups and the bus control updates of the main
    /// surface device manager.
    /// </summary>
    public partial class MainSurfaceDm
    {
        /// <summary>
        /// Screen positions the encoder rows ask about: 0 is the left (lower) position, 1 the right.
        /// </summary>
        private const int LeftPosition = 0;
        private const int RightPosition = 1;

        /// <summary>
        /// First bus shown on the bus info bar (0 for layer A, 16 for layer B) and the selected bus
        /// (0xFF: none).
        /// </summary>
        private int BusPopOutgroupOffset;
        private byte BusPopOutgroupSelected = 0xFF;

        /// <summary>
        /// Set when the surface runs without faders or as a GUI only: the master faders are not
        /// driven from the meter data.
        /// </summary>
        public bool FaderlessOrGUIOnly { get; set; }

        /// <summary>
        /// The set the layer controller activates when no custom layer was laid out on this screen
        /// (ActivateLayerFunction); it holds no links of its own.
        /// </summary>
        public AssignmentSet Mapping_Dummy_Assignment_Set;

        #region VCA pop-out group
        /// <summary>
        /// A VCA can pop out when it is assigned: its data block holds a group (DataA not 0xFF), the
        /// test the layer controller uses for the VCA OLED bars.
        /// </summary>
        public bool TestForVcaPopOutgroup(ushort VcaNumber)
        {
            if (VcaNumber >= VcaDataBlock.Length || VcaDataBlock[VcaNumber] == null)
                return false;
            byte[] data = VcaDataBlock[VcaNumber].Data;
            int dataA = (int)StateVariableIDs.OLedSvIds.DataA;
            return data != null && data.Length > dataA && data[dataA] != 0xFF;
        }

        /// <summary>
        /// Pops the VCA out on this surface's side: the side's pop-out group SV takes the VCA number
        /// and is sent, the VCA info bar marks it. Returns false when the VCA can't pop out.
        /// </summary>
        public bool EnableVcaPopOutgroup(ushort VcaNumber)
        {
            if (!TestForVcaPopOutgroup(VcaNumber))
                return false;
            SetVcaPopoutGroup((byte)VcaNumber, true);
            SelectInfoBarBox(VcaInfoBar, VcaNumber);
            return true;
        }

        /// <summary>
        /// Clears this side's VCA pop-out group (0xFF); Notify sends the change to the console.
        /// </summary>
        public void DisableVcaPopOutgroup(bool Notify)
        {
            SetVcaPopoutGroup(0xFF, Notify);
            SelectInfoBarBox(VcaInfoBar, 0xFF);
        }

        private void SetVcaPopoutGroup(byte VcaNumber, bool Notify)
        {
            if (IsThistheLefthandSurface)
            {
                LeftVcaPopoutGroup_Property = VcaNumber;
                if (Notify)
                    LeftVcaPopoutGroup_Notify();
            }
            else
            {
                RightVcaPopoutGroup_Property = VcaNumber;
                if (Notify)
                    RightVcaPopoutGroup_Notify();
            }
        }
        #endregion

        #region Bus pop-out group
        /// <summary>
        /// Fills the bus info bar with the sixteen buses from BusOffset on (the follow layer's
        /// first bus) and shows it.
        /// </summary>
        public void EnableBusPopOutgroup(int BusOffset)
        {
            BusPopOutgroupOffset = BusOffset;
            if (BusInfoBar == null)
                return;
            BusInfoBar.Dispatcher.Invoke(new Action(() =>
            {
                for (int i = 0; i < BusInfoBar.DisplayArray.Length; i++)
                {
                    BusInfoBar.DisplayArray[i].Displayed_String_Value = getBusName(BusOffset + i);
                    BusInfoBar.DisplayArray[i].Control_Mode = GetCurrentBusMode(BusOffset + i);
                    BusInfoBar.DisplayArray[i].Width_Mode = GetBusWidth(BusOffset + i);
                }
            }));
            SelectBusPopOutgroup(BusPopOutgroupSelected);
            DisplayBusPopOutgroup();
        }

        /// <summary>
        /// Marks the selected bus on the bus info bar (0xFF: none, all boxes at full opacity).
        /// </summary>
        public void SelectBusPopOutgroup(ushort BusNumber)
        {
            BusPopOutgroupSelected = BusNumber > 0xFF ? (byte)0xFF : (byte)BusNumber;
            int box = BusPopOutgroupSelected == 0xFF ? 0xFF : BusPopOutgroupSelected - BusPopOutgroupOffset;
            SelectInfoBarBox(BusInfoBar, box);
        }

        public void DisableBusPopOutgroup()
        {
            SelectBusPopOutgroup(0xFF);
            if (BusInfoBar != null)
                HideBusPopoutgroup();
        }

        /// <summary>
        /// Back to no bus: selection cleared on the bus bar and on the multi-bus bar.
        /// </summary>
        public void ResetBusPopOutgroup()
        {
            BusPopOutgroupOffset = 0;
            SelectBusPopOutgroup(0xFF);
            SelectMultiBusPopOutgroup(0xFF, StateVariableIDs.OutputChannelBusModes.Disabled, StateVariableIDs.OutputChannelBusWidths.MonoBus);
        }

        /// <summary>
        /// The multi-bus bar pops the bus out: its box is marked as selected.
        /// </summary>
        public void EnableMultiBusPopOutgroup(ushort BusNumber)
        {
            SelectMultiBusPopOutgroup(BusNumber, GetCurrentBusMode(BusNumber), GetBusWidth(BusNumber));
        }

        /// <summary>
        /// Marks one bus on the multi-bus bar with its mode and width (0xFF: none selected).
        /// </summary>
        public void SelectMultiBusPopOutgroup(ushort BusNumber, StateVariableIDs.OutputChannelBusModes Mode, StateVariableIDs.OutputChannelBusWidths Width)
        {
            if (BusBarMultiInfo == null)
                return;
            BusBarMultiInfo.Dispatcher.Invoke(new Action(() =>
            {
                for (ushort i = 0; i < BusBarMultiInfo.BusDisplayArray.Length; i++)
                {
                    InformBoxDisplay_Control box = BusBarMultiInfo.BusDisplayArray[i];
                    if (i == BusNumber)
                    {
                        box.Selected_Value = i;
                        box.Control_Mode = Mode;
                        box.Width_Mode = Width;
                    }
                    else
                    {
                        box.Selected_Value = 0xFF;
                    }
                }
                BusBarMultiInfo.UpDateBusOpacity();
            }));
        }

        public void DisableMuitlBusPopOutgroup()
        {
            SelectMultiBusPopOutgroup(0xFF, StateVariableIDs.OutputChannelBusModes.Disabled, StateVariableIDs.OutputChannelBusWidths.MonoBus);
        }

        private void SelectInfoBarBox(InformationBar bar, int box)
        {
            if (bar == null)
                return;
            bar.Dispatcher.Invoke(new Action(() =>
            {
                for (int i = 0; i < bar.DisplayArray.Length; i++)
                {
                    bar.DisplayArray[i].Selected_Value = (i == box) ? (ushort)i : (ushort)0xFF;
                }
                bar.UpDateOpacity();
            }));
        }
        #endregion

        #region Fader pop-out group
        /// <summary>
        /// The fader data pop-ups (user option fader display): each box pops up by itself while
        /// enabled; disabled, none shows.
        /// </summary>
        public void DisplayFaderPopOutgroup(bool Show)
        {
            if (FaderDataPopupInfo == null)
                return;
            FaderDataPopupInfo.Dispatcher.Invoke(new Action(() =>
            {
                if (Show)
                    FaderDataPopupInfo.Enable();
                else
                    FaderDataPopupInfo.Disable();
            }));
        }
        #endregion

        #region Windows in position
        /// <summary>
        /// The extended window of a kind that is open at a position (0 left, 1 right), for the
        /// input or the output layer: (open, strip index, window).
        /// </summary>
        public Tuple<bool, int, Window> IsEQChannelInPosition(int Position, bool IsOutput)
        {
            EQSectionWindow wnd = EQSectionDisplay;
            if (wnd != null && wnd.IsShown && wnd.IsOutput == IsOutput && wnd.PositionOnScreen == Position)
                return Tuple.Create(true, (int)CurrentLayerStripIndex(IsOutput), (Window)wnd);
            return NotInPosition();
        }

        public Tuple<bool, int, Window> IsMicGainInPosition(int Position, bool IsOutput)
        {
            if (IsOutput)
            {
                OutputTrimExtendedWnd wnd = Position == LeftPosition ? outputtrimwnd_left : outputtrimwnd_right;
                BusInputTrimObj obj = Position == LeftPosition ? inputTrimObjLeft : inputTrimObjRight;
                if (wnd != null && wnd.IsShown && obj != null)
                    return Tuple.Create(true, (int)obj.CurrentStripIndex, (Window)wnd);
            }
            else
            {
                InputGainExtendedWnd wnd = Position == LeftPosition ? inputgainwnd_left : inputgainwnd_right;
                InputGainObj obj = Position == LeftPosition ? InputGainLeft : InputGainRight;
                if (wnd != null && wnd.IsShown && obj != null)
                    return Tuple.Create(true, (int)obj.CurrentStripIndex, (Window)wnd);
            }
            return NotInPosition();
        }

        public Tuple<bool, int, Window> IsBusSendInPosition(int Position, bool IsOutput)
        {
            if (IsOutput)
            {
                BusExtendedWndOutput wnd = Position == LeftPosition ? matrixextendwnd_left : matrixextendwnd_right;
                if (wnd != null && wnd.IsShown)
                    return Tuple.Create(true, (int)CurrentLayerStripIndex(true), (Window)wnd);
            }
            else
            {
                BusExtendedWnd wnd = Position == LeftPosition ? busextendwnd_left : busextendwnd_right;
                if (wnd != null && wnd.IsShown)
                    return Tuple.Create(true, (int)CurrentLayerStripIndex(false), (Window)wnd);
            }
            return NotInPosition();
        }

        /// <summary>
        /// The pan and dynamics windows open at the lower (left) position only.
        /// </summary>
        public Tuple<bool, int, Window> IsPanInPosition(int Position, bool IsOutput)
        {
            if (Position == LeftPosition)
            {
                if (IsOutput && Outputpanwnd != null && Outputpanwnd.IsShown && outputPanObj != null)
                    return Tuple.Create(true, outputPanObj.CurrentStripIndex, (Window)Outputpanwnd);
                if (!IsOutput && InputPanWnd != null && InputPanWnd.IsShown && PanLeftRight != null)
                    return Tuple.Create(true, PanLeftRight.CurrentStripIndex, (Window)InputPanWnd);
            }
            return NotInPosition();
        }

        public Tuple<bool, int, Window> IsDynamicsInPosition(int Position, bool IsOutput)
        {
            if (Position == LeftPosition)
            {
                if (IsOutput && dynextoutput != null && dynextoutput.IsShown && DynamicsOutput != null)
                    return Tuple.Create(true, DynamicsOutput.CurrentStripIndex, (Window)dynextoutput);
                if (!IsOutput && dynext != null && dynext.IsShown && Dynamics != null)
                    return Tuple.Create(true, Dynamics.CurrentStripIndex, (Window)dynext);
            }
            return NotInPosition();
        }

        /// <summary>
        /// Bus follow is active at the lower position when the layer controller has a bus popped
        /// out: (active, bus, no window, no bus selected).
        /// </summary>
        public Tuple<bool, int, Window, bool> IsFollowInPosition(int Position, bool IsOutput)
        {
            if (Position == LeftPosition && LayerController != null && LayerController.BUS_PopoutActive)
                return Tuple.Create(true, (int)LayerController.BUS_PopoutChannel, (Window)null, LayerController.BUS_PopoutChannel == 255);
            return Tuple.Create(false, 0, (Window)null, false);
        }

        /// <summary>
        /// Whether any extended window is open at the position, on either layer.
        /// </summary>
        public bool IsAnyWindowOpen(int Position, bool IsOutput)
        {
            foreach (bool output in new[] { IsOutput, !IsOutput })
            {
                if (IsEQChannelInPosition(Position, output).Item1 || IsMicGainInPosition(Position, output).Item1
                    || IsBusSendInPosition(Position, output).Item1 || IsPanInPosition(Position, output).Item1
                    || IsDynamicsInPosition(Position, output).Item1)
                    return true;
            }
            return false;
        }

        private ushort CurrentLayerStripIndex(bool IsOutput)
        {
            if (LayerController == null)
                return 0;
            return IsOutput ? LayerController.CurrentOutputStripIndex : LayerController.CurrentStripIndex;
        }

        private static Tuple<bool, int, Window> NotInPosition()
        {
            return Tuple.Create(false, 0, (Window)null);
        }
        #endregion

        #region Delay groups
        /// <summary>
        /// Time (whole units of the group's time SV) and name of delay group A..P; 0 and empty for
        /// a group number out of range.
        /// </summary>
        public int getDelayGroupTime(byte Group)
        {
            StateVarsTime[] times = { DelayGroup_A_Time, DelayGroup_B_Time, DelayGroup_C_Time, DelayGroup_D_Time, DelayGroup_E_Time, DelayGroup_F_Time, DelayGroup_G_Time, DelayGroup_H_Time,
                                      DelayGroup_I_Time, DelayGroup_J_Time, DelayGroup_K_Time, DelayGroup_L_Time, DelayGroup_M_Time, DelayGroup_N_Time, DelayGroup_O_Time, DelayGroup_P_Time };
            return Group < times.Length ? (int)times[Group].Data : 0;
        }

        public string getDelayGroupName(byte Group)
        {
            StateVarsString[] names = { DelayGroup_A_Name, DelayGroup_B_Name, DelayGroup_C_Name, DelayGroup_D_Name, DelayGroup_E_Name, DelayGroup_F_Name, DelayGroup_G_Name, DelayGroup_H_Name,
                                        DelayGroup_I_Name, DelayGroup_J_Name, DelayGroup_K_Name, DelayGroup_L_Name, DelayGroup_M_Name, DelayGroup_N_Name, DelayGroup_O_Name, DelayGroup_P_Name };
            return Group < names.Length ? names[Group].Data : string.Empty;
        }
        #endregion

        #region Bus controls
        /// <summary>
        /// The bus name, mode and width SVs show on the bus control of their bus on every input
        /// strip, as CreateSurfaceObjects set them at start (WindObjMap holds the first strip's,
        /// whose dispatcher runs these updates). The name and mode go to the left or the right half
        /// of the control (SvMapBusControlLeftBool); the custom layer's strips follow.
        /// </summary>
        private IEnumerable<BusControlSmall> BusControlsOf(int index)
        {
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
                yield return MyMultiChannelWindow.myStripController.SingleMiddleControl(i).getBusControl(index);
        }

        private void UpdateSingleBusControlName(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            SvMap.TryGetValue(SvID, out StateVars sv);
            SvMapBusControlIndex.TryGetValue(SvID, out int index);
            SvMapBusControlLeftBool.TryGetValue(SvID, out bool left);
            string name = ((StateVarsString)sv).Data;
            foreach (BusControlSmall bsc in BusControlsOf(index))
            {
                if (left)
                    bsc.BusA_LeftName_Value = name;
                else
                    bsc.BusA_RightName_Value = name;
            }
            // The name SVs run one per output channel, as MapIndexName does.
            int channel = SvID - StateVariableIDs.SurfaceDeviceIDs.BusA_LeftBusName;
            UpdateCustomBusRowNmes(left, index, name, channel + MaxMixChannels, channel);
            // The open pop-outs re-read BusNamesArr (ProcessBusName_Function has stored the name).
            MyMultiChannelWindow.BusNameUpdated = true;
        }

        private void UpdateSingleBusControlMode(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            SvMap.TryGetValue(SvID, out StateVars sv);
            SvMapBusControlIndex.TryGetValue(SvID, out int index);
            SvMapBusControlLeftBool.TryGetValue(SvID, out bool left);
            int mode = ((StateVarsSwitch)sv).Data;
            foreach (BusControlSmall bsc in BusControlsOf(index))
            {
                if (left)
                    bsc.BusA_LeftMode_Value = mode;
                else
                    bsc.BusA_RightMode_Value = mode;
            }
            UpdateCUSTOMMiddlebusModes(index + 1, left, mode);
        }

        private void UpdateSingleBusControlWidth(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            SvMap.TryGetValue(SvID, out StateVars sv);
            // One width SV per bus, from BusA_WidthMode, as SetOutputMode reads them.
            int index = SvID - StateVariableIDs.SurfaceDeviceIDs.BusA_WidthMode;
            foreach (BusControlSmall bsc in BusControlsOf(index))
                bsc.BusAStereo_Value = ((StateVarsSwitch)sv).Data;
        }
        #endregion

        /// <summary>
        /// The swap windows report whether they are slid in.
        /// </summary>
        public void UpdateSwapShown(bool Shown)
        {
            SwapIsShown = Shown;
        }

        #region Meter and OLED buffers
        /// <summary>
        /// OLED frames queued per USB board, keyed by frame id; the send timers drain them.
        /// </summary>
        public static readonly ConcurrentDictionary<ulong, byte[]> LeftFaderOledBuffer = new ConcurrentDictionary<ulong, byte[]>();
        public static readonly ConcurrentDictionary<ulong, byte[]> RightFaderOledBuffer = new ConcurrentDictionary<ulong, byte[]>();
        public static readonly ConcurrentDictionary<ulong, byte[]> MasterFaderOledBuffer = new ConcurrentDictionary<ulong, byte[]>();
        public static readonly ConcurrentDictionary<ulong, byte[]> UserLayerLeftOledBuffer = new ConcurrentDictionary<ulong, byte[]>();
        public static readonly ConcurrentDictionary<ulong, byte[]> UserLayerRightOledBuffer = new ConcurrentDictionary<ulong, byte[]>();

        /// <summary>
        /// The meter bridge packet: 'M', its length (34), then 32 meter bytes.
        /// </summary>
        private const int MeterUsbPacketLength = 34;
        private byte[] MeterUsbOutputBuffer = new byte[MeterUsbPacketLength];
        private byte[] USBMeterBuffer = new byte[MeterUsbPacketLength];
        private byte[] MeterUsbFirstTempBuffer;
        private byte[] MeterUsbSecondTempBuffer;

        /// <summary>
        /// Copy of the engine's meter frame (the largest frame a pipe message carries) and of the
        /// overload block, taken before decoding.
        /// </summary>
        private readonly byte[] MeterdataCopy = new byte[ushort.MaxValue];
        private byte[] OverloadDataCopy;

        /// <summary>
        /// Screen-follow meters: the raw input meters, the first channel shown, the assembled
        /// meter bridge data handed on, and the per-channel gate-open flags.
        /// </summary>
        private StateVarsBlock USBRawMeterDataSv;
        private StateVarsSwitch StartMeterChannelNumberSv;
        private StateVarsBlock LoadUsbMeterDataStackSv;
        private StateVarsBlock GateThresholdStatesSv;

        /// <summary>
        /// Creates the buffers whose size depends on the console type (called by the constructor
        /// once the console's channel counts are known).
        /// </summary>
        private void InitMeterBuffers()
        {
            MeterUsbFirstTempBuffer = new byte[2 + BaseObject.NumberOfMultiChannelSlots];
            MeterUsbSecondTempBuffer = new byte[2 + BaseObject.NumberOfMultiChannelSlots];
            OverloadDataCopy = new byte[ushort.MaxValue];
            USBRawMeterDataSv = new StateVarsBlock(new byte[BaseObject.MaxInputChannels]);
            StartMeterChannelNumberSv = new StateVarsSwitch((byte)0);
            LoadUsbMeterDataStackSv = new StateVarsBlock(new byte[MeterUsbPacketLength]);
            GateThresholdStatesSv = new StateVarsBlock(new byte[BaseObject.MaxInputChannels]);
            USBRawMeterDataSv.Parent = this;
            StartMeterChannelNumberSv.Parent = this;
            LoadUsbMeterDataStackSv.Parent = this;
            GateThresholdStatesSv.Parent = this;
        }

        /// <summary>
        /// Lights the meter bank LED of the layer controller that matches the meter selector
        /// (0..3: inputs 1-32 .. 97-128, 4: buses 1-32, 5: buses 33-40) and clears the others.
        /// </summary>
        private void MeterLedIndicatorUpdate(ushort Selector)
        {
            if (LayerController == null)
                return;
            StateVariableIDs.LayerCtlSvIds[] leds =
            {
                StateVariableIDs.LayerCtlSvIds.MeterLed1_32, StateVariableIDs.LayerCtlSvIds.MeterLed33_64,
                StateVariableIDs.LayerCtlSvIds.MeterLed65_96, StateVariableIDs.LayerCtlSvIds.MeterLed97_128,
                StateVariableIDs.LayerCtlSvIds.MeterLedBus1_32, StateVariableIDs.LayerCtlSvIds.MeterLedBus33_40
            };
            for (int i = 0; i < leds.Length; i++)
            {
                StateVars sv;
                if (LayerController.SvMap.TryGetValue(leds[i], out sv) && sv is StateVarsSwitch led)
                {
                    byte state = (byte)(i == Selector ? 1 : 0);
                    if (led.Data != state)
                    {
                        led.Data = state;
                        led.NotifySubscriber();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Step of the pop-out window creation timer (MultiChannelWindow).
        /// </summary>
        private int FunctionCounter;

        /// <summary>
        /// Queued by processAllChannelModes: the strip's top controls take the channel's mode.
        /// </summary>
        private void UpdateTopCtrlsInputGainStereoMode(TopControls topctrls, int stereomode)
        {
            topctrls.ChannelMode = stereomode;
        }

        /// <summary>
        /// The objects behind the custom layer's strips, one of each kind per strip slot, created
        /// once; AttachControltoCustomLayer binds them to the channels of a custom layer.
        /// </summary>
        private void CreateCustomObjects()
        {
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                InputChannelCtrlObj input = new InputChannelCtrlObj(this, i, true, i) { Handle = currentHandle++, Name = "Custom Input" + i.ToString() };
                InputChannelCtrlObjBus inputBus = new InputChannelCtrlObjBus(this, i) { Handle = currentHandle++, Name = "Custom Input Bus" + i.ToString() };
                OutputChannelCtrlObj output = new OutputChannelCtrlObj(this, i, true, i) { Handle = currentHandle++, Name = "Custom Output" + i.ToString() };
                OutputChannelCtrlObjBus outputMatrix = new OutputChannelCtrlObjBus(this, i) { Handle = currentHandle++, Name = "Custom Output Matrix" + i.ToString() };
                VCADisplayObj vca = new VCADisplayObj(this) { Handle = currentHandle++, Name = "Custom VCA" + i.ToString() };
                foreach (BaseObject obj in new BaseObject[] { input, inputBus, output, outputMatrix, vca })
                {
                    ObjectHandleMap.Add(obj.Handle, obj);
                    ObjectNameMap.Add(obj.Name, obj);
                }
                CustomChannelObjects.Add(input);
                CustomChannelBusObjects.Add(inputBus);
                CustomOutputObjects.Add(output);
                CustomOutputMatrixObjects.Add(outputMatrix);
                CustomVCAObjects.Add(vca);
            }
        }

        /// <summary>
        /// As assignGEQ for the dynamics windows: the input and output dynamics objects map their
        /// SVs to their extended windows, and each window's large control gets its object. The
        /// input window exists only once the operator has opened it (topcontrols), and the lower
        /// encoder controller's Dynamics case maps it then.
        /// </summary>
        private void assignDynamics()
        {
            DynamicsOutput.MapSVIdsToWndObjMap(dynextoutput);
            if (dynext != null)
            {
                Dynamics.MapSVIdsToWndObjMap(dynext);
                dynext.Dispatcher.Invoke(new Action(() =>
                {
                    dynext.DynamicsLargeCtrl.Dynamics_SurfaceObjectSV_Value = Dynamics;
                }));
            }
            dynextoutput.Dispatcher.Invoke(new Action(() =>
            {
                dynextoutput.DynamicsLargeCtrlOutput.Dynamics_SurfaceObjectSV_Value = DynamicsOutput;
            }));
        }

        /// <summary>
        /// The VCA display's assignment set (channel modes, VCA members and names, channel names);
        /// the VCA window activates it when it opens (EnableVcaWindow).
        /// </summary>
        /// <summary>
        /// Post-engine start-up step for the I/O rack names. IO_RackInputNames/IO_RackOutputNames
        /// are declared, but nothing in the tree creates, links or reads them (no SV id, no rack
        /// parameter is named for them), so there is nothing to assign yet.
        /// </summary>
        private void AssignRackNames()
        {
        }

        /// <summary>
        /// The master-fader trim column that UpdateMasterFaders reads (vmc, lastColumnCSI,
        /// sloading, nonMatrixMulType). Nothing in the tree selects a column or sets these, so
        /// Toffset stays 255, which UpdateMasterFaders reads as "no trim column selected".
        /// </summary>
        private readonly MasterTrimColumn vmc = new MasterTrimColumn();
        private int lastColumnCSI;
        private bool sloading;
        private bool nonMatrixMulType;

        private sealed class MasterTrimColumn
        {
            public byte Toffset = 255;
            public MasterTrimFader[] OutputArray1 = new MasterTrimFader[0];
        }

        private sealed class MasterTrimFader
        {
            public sbyte Value;

            public void updateFader(sbyte value)
            {
                Value = value;
            }
        }

        private void AssignVCADisplay()
        {
            vcadisplayObj.CreateAssignementSetForVCADisplayObj(vcadisplayObj.Name);
            vcadisplayObj.MapSVIdsToWndObjMap();
        }

        /// <summary>
        /// Brings the channel settings window on screen (CloseChannelSettingsWnd slides it off
        /// with an animation that holds Top, so that animation is removed first). Rename is set
        /// when the console asked for a channel rename: the window opens in edit mode.
        /// </summary>
        public void LaunchChannelSettingWindow(bool Rename)
        {
            channelsSetupWndMain.Dispatcher.Invoke(new Action(() =>
            {
                channelsSetupWndMain.BeginAnimation(Window.TopProperty, null);
                channelsSetupWndMain.Top = 0;
                channelsSetupWndMain.Topmost = true;
                channelsSetupWndMain.EditMode = Rename;
                channelsSetupWndMain.IsShown = true;
                channelsSetupWndMain.Activate();
            }));
        }

        /// <summary>
        /// The channel settings window offers channel reordering (move channel) only while no VCA
        /// layer or VCA pop-out is shown on this screen.
        /// </summary>
        public void UpdateMoveChannelVisibilityFunction(bool VcaLayerActive, bool VcaPopoutActive = false)
        {
            if (channelsSetupWndMain == null)
                return;
            channelsSetupWndMain.Dispatcher.Invoke(new Action(() =>
            {
                channelsSetupWndMain.VCAPopoutActive(VcaLayerActive || VcaPopoutActive, channelsSetupWndMain.ScreenIndex);
            }));
        }

        /// <summary>
        /// The engineering panel's compressor test fader.
        /// </summary>
        public static void SetCompValue(int Value)
        {
            TestCompValue = Value;
        }

        /// <summary>
        /// Engineering OLED test: on shows the OLED strip windows, off moves them off screen again.
        /// </summary>
        public void ProcessOledTest(int Display, bool On)
        {
            if (On)
            {
                DisplayTestOleds(ShowUserGroups);
                return;
            }
            foreach (HozOledDisplay16 oled in new[] { InputLayerOledDisplay, MasterfaderOledDisplay, UserOledDisplay })
            {
                oled.Dispatcher.Invoke(new Action(() => { oled.Top = MainScreen.OffScreenPositionTop; }));
            }
        }

        /// <summary>
        /// An input trim's FX button: the FX unit patched to the channel's send, main or return
        /// opens in the large FX window (the window's own Done button closes it). The send side
        /// (FromReturnSide false) and the main/return side open the same unit view.
        /// </summary>
        public void UpdateFxLargeStatusDisplay(bool FromReturnSide, int StripIndex, ushort FxUnitNumber)
        {
            SingleFXUnit.NewFxNumber = FxUnitNumber;
            SingleFXUnit.ShowFxWindow(true);
            FxExtendedWnd.IsShown = true;
        }

        #region Rack socket assignments
        /// <summary>
        /// Asks the audio rack (AssignSocketRange, linked to the rack by the system assignments) to
        /// patch Count sockets of the selected rack, from socket FirstSocket on, to consecutive
        /// channels from ChannelNumber on. The block carries the request as the socket-assign panel
        /// gives it, 16-bit values low byte first: channel, socket maximum, count, socket type, rack,
        /// then the input-channel and Dan Dugan flags and the first socket.
        /// </summary>
        public void CreateAssignmentsFromRacks(ushort ChannelNumber, ushort MaxSockets, ushort Count, SocketSourceType SocketType,
            TabMode Rack, bool FromInputChannel, ushort FirstSocket, bool DanDugan)
        {
            ushort[] values = { ChannelNumber, MaxSockets, Count, (ushort)SocketType, (ushort)Rack, (ushort)(FromInputChannel ? 1 : 0), FirstSocket, (ushort)(DanDugan ? 1 : 0) };
            byte[] data = new byte[values.Length * 2];
            for (int i = 0; i < values.Length; i++)
            {
                data[2 * i] = (byte)(values[i] & 0xff);
                data[2 * i + 1] = (byte)(values[i] >> 8);
            }
            AssignSocketRangeSv.Data = data;
            AssignSocketRangeSv.NotifySubscriber();
        }

        /// <summary>
        /// Clears the selected rack's input (or, ...ToRacks, output) socket assignments: the rack
        /// number goes to ClearRackInputAssign / ClearRackOutputAssign, which the rack subscribes.
        /// </summary>
        public void ClearAssignmentsFromRacks(TabMode Rack, bool FromInputChannel, bool DanDugan = false)
        {
            ClearRackInputAssignSv.Data = (ushort)Rack;
            ClearRackInputAssignSv.NotifySubscriber();
        }

        public void ClearAssignmentsToRacks(TabMode Rack, bool FromInputChannel, bool DanDugan = false)
        {
            ClearRackOutputAssignSv.Data = (ushort)Rack;
            ClearRackOutputAssignSv.NotifySubscriber();
        }
        #endregion

        #region Custom layer
        /// <summary>
        /// A custom layer was built for this screen: the custom side and the strip count go to the
        /// screen offset (side first, its setter reads it), and the multi-channel view moves its
        /// layers aside for the custom strips. The layer controller only calls this for a layer on
        /// this surface's screen.
        /// </summary>
        public void MoveForCustomStrips(int StripCount, bool IsThisScreen, bool OnLeftSide, List<LorroFen.LayerLibItem.Libitem> CustomLayer, string LayerName, bool Redraw)
        {
            CustomScreenSideIsLeft = OnLeftSide;
            ScreenOffsett = StripCount;
            MyMultiChannelWindow.Dispatcher.Invoke(new Action(() =>
            {
                MyMultiChannelWindow.SetStripOffsett(StripCount, OnLeftSide, CustomLayer, LayerName, Redraw);
            }));
        }

        /// <summary>
        /// Binds the custom objects of each strip slot to the channel the layer item names:
        /// outputs, masters (LCR, mix) and monitors through CustomOutput, VCAs through CustomVCA.
        /// </summary>
        public void AttachControltoCustomLayer(List<LorroFen.LayerLibItem.Libitem> CustomLayer)
        {
            for (int i = 0; i < CustomLayer.Count; i++)
            {
                LorroFen.LayerLibItem.Libitem item = CustomLayer[i];
                switch (item.Type)
                {
                    case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                    case LorroFen.LayerLibItem.Libitem.Types.MasterChannel:
                    case LorroFen.LayerLibItem.Libitem.Types.Monitor:
                        CustomOutput(item.Number, i, item.Name);
                        break;
                    case LorroFen.LayerLibItem.Libitem.Types.VCASetup:
                        CustomVCA(item.Number, i);
                        break;
                }
            }
        }
        #endregion
    }
}
