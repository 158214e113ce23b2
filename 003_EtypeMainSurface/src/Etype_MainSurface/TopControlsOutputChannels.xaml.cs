/*
 * Runs the top section of one output-channel strip on the main surface. A click on the strip's
 * trim, dynamics or EQ control opens the matching extended window for this strip. Before it does,
 * it closes the windows that already sit on that screen side. Windows, flags and encoder
 * controllers live in the shared myMainSurfaceDm, so these methods also reach sibling strips
 * through the strip controllers to close their EQ, pan and dynamics windows. The
 * UpdateXToSelectedIndex methods either move an open window to this strip through the window's
 * Dispatcher or reopen it. The trim path reads per-channel switches from SvMap to set button
 * states, then animates the window's Top to one of two heights.
 */
using Galritra;
using Galritra.Globals;
using Galritra.Objects;
using static Galritra.Objects.BaseObject;
using static Galritra.Objects.SurfaceObject;
using Galritra.Objects.StateVariablesIds;
using Galritra.Util;
using MelriRa.GUIControls;
using LorroFen;
using DALRIVIK_Globals;
using SharedUserControls;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Etype_MainSurface
{
    public partial class TopControlsOutputChannels : UserControl
    {
        /// <summary>
        /// Target Top for the animated output trim window: 1080 - 807 = 273 pixels. OutputTrimUp
        /// uses it for mix strips, for out-channels and for any channel whose stereo switch reads
        /// zero.
        /// </summary>
        const double outputtrimwndtop = 1080 - 807;
        /// <summary>
        /// Target Top used when the selected channel's stereo switch reads above zero: 1080 - 1005
        /// = 75, which is 198 pixels higher than the mono target of 273.
        /// </summary>
        const double outputtrimstereowndtop = 1080 - 1005;
        const int leftrightwndoffset = 0;
        public bool currentlyselected;

        /// <summary>
        /// Set true by DynamicsUp when this strip sets up the output dynamics window.
        /// </summary>
        public bool DynamicsWndExists { get; set; }
        /// <summary>
        /// True while this strip owns the shared EQ window. EQSectionUp sets it and
        /// CloseSingleEQWnd clears it. EQExist scans this flag across all strips to find the owner
        /// that must close the window.
        /// </summary>
        public bool EQSectionWndExists { get; set; }

        public InputGainExtendedWnd inputgainwnd;
        /// <summary>
        /// Backing field for TopCtrlCl. Its StripIndex is the channel number that every open and
        /// update method here passes on.
        /// </summary>
        public TopControlsClass topctrlsclas;
        /// <summary>
        /// Shared surface model that holds the extended windows, the state-variable map and the
        /// controllers. Every method dereferences it, so it must be assigned before any click or
        /// update reaches this control.
        /// </summary>
        public MainSurfaceDm myMainSurfaceDm { get; set; }
        /// <summary>
        /// Encoder controller paired with the EQ window, looked up by name in EQSectionUp. It is
        /// declared dynamic, so its members bind at run time. CloseSingleEQWnd calls
        /// FindEncoderMode on it and therefore depends on EQSectionUp having run first.
        /// </summary>
        public dynamic EncoderCtrlObj;
        /// <summary>
        /// These delegate types let Dispatcher.BeginInvoke call the private update methods. The
        /// object array passed with each call must match the delegate's parameters.
        /// </summary>
        private delegate void UpdateDynamicsToSelectedChannel(int selectedch);
        private delegate void UpdateOutputTrimToSelectedChannel(int selectedch);
        private delegate void UpdateEQToSelectedChannel(int selectedch, int index);
        private delegate void UpdateOutputTrimSelected();

        public TopControlsOutputChannels()
        {
            // Builds the XAML-defined controls that later methods read, such as
            // topctrlOutputCompressor and the trim and EQ controls.
            InitializeComponent();
        }

        /// <summary>
        /// Setting this also makes the object the DataContext, so the XAML bindings read from the
        /// new TopControlsClass.
        /// </summary>
        public TopControlsClass TopCtrlCl
        {
            get { return topctrlsclas; }
            set
            {
                this.topctrlsclas = value;
                this.DataContext = topctrlsclas;
            }
        }

        /// <summary>
        /// Closes the output (dynextoutput) and input (dynext) dynamics extracted windows,
        /// collapsing the Dynamics settings library for each one. A null reference is skipped, so
        /// with neither window created the call does nothing.
        /// </summary>
        public void CloseDynamicsWnd()
        {
            if (this.myMainSurfaceDm.dynextoutput != null)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics);
                this.myMainSurfaceDm.dynextoutput.OnDoneDynamicsExtracted();
            }
            if (this.myMainSurfaceDm.dynext != null)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics);
                this.myMainSurfaceDm.dynext.OnDoneDynamicsExtracted();
            }
        }

        /// <summary>
        /// Tears down the shared EQ window and resets the state that marks it open. The flag, the
        /// middle-mouse state and the layer flag below are reset even when no window exists. At the
        /// end the encoder controller works out its mode again.
        /// </summary>
        public void CloseSingleEQWnd()
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                myMainSurfaceDm.EQSectionDisplay.Close();
                myMainSurfaceDm.EQSectionDisplay.IsShown = false;
                // Nulling the shared reference makes EQSectionUp and EQExist treat the window as
                // gone, so the next EQSectionUp builds a fresh window instead of reusing the
                // closed one.
                myMainSurfaceDm.EQSectionDisplay = null;
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.AudioItemEq);
            }
            this.EQSectionWndExists = false;

            this.myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            this.myMainSurfaceDm.LayerController.EQIsShown_OutputChannels = false;
            this.myMainSurfaceDm.O_O_MappingObj.getMappedOutputChannel((ushort)this.topctrlsclas.StripIndex);
            // EncoderCtrlObj is only assigned in EQSectionUp, and this call relies on that.
            EncoderCtrlObj.FindEncoderMode();
        }

        /// <summary>
        /// Opens the output dynamics window for this strip, and does nothing when the compressor
        /// control is hidden. The order of steps: close an open input dynamics window, then close
        /// this strip's pan window and any EQ window at position 0. Next, flag this strip and set
        /// up the output window for StripIndex with the dynamics encoder mode. Toggling the GEQ
        /// switch comes last.
        /// </summary>
        public void DynamicsUp()
        {
            if (this.topctrlOutputCompressor.IsControlVisible_Value == false)
                return;

            // An input dynamics window that is still shown is closed first, so only one dynamics
            // window is up.
            if (this.myMainSurfaceDm.dynext != null)
                if (this.myMainSurfaceDm.dynext.IsShown == true)
                    this.myMainSurfaceDm.dynext.OnDoneDynamicsExtracted();

            EncoderControllerModes val = new EncoderControllerModes();
            val = EncoderControllerModes.kDynamicsSection;

            BottomControlsOutputChannels lastsurface = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(topctrlsclas.StripIndex);
            // This strip's output pan window is closed only when OutPutExtWindow.Data is not 255.
            // With 255 it is left alone.
            if (this.myMainSurfaceDm.OutPutExtWindow.Data != 255)
                lastsurface.CloseOutputPanWnd();

            // Closes the EQ window of whichever strip owns it, but only if that window sits at
            // screen position 0.
            this.EQExist(0);
            this.DynamicsWndExists = true;

            // Setup receives the strip index converted to int, together with this control.
            this.myMainSurfaceDm.dynextoutput.DynamicsWindowSetup(Convert.ToInt32(topctrlsclas.StripIndex), this);
            this.myMainSurfaceDm.dynextoutput.CurrentEncoderMode = val;

            this.TurnOffGEQ();
        }

        /// <summary>
        /// When the GEQ extended window is shown, queues the VCA GEQ hardware switch event twice,
        /// with value 1 and then 0. The third argument is 0 for TriangleOnly and
        /// InputTrioOutputTrIO, and 1 for TriangleLeft and InputTrioOutputTrLeftIO. Any other node
        /// type queues nothing.
        /// </summary>
        public void TurnOffGEQ()
        {
            if (this.myMainSurfaceDm.GEQExtendedWnd.IsShown)
            {
                // This first test reads the node type through returnConsoleNodeType(). The tests
                // after it read ProcessParameters.ConsoleNodeType directly.
                if (this.myMainSurfaceDm.returnConsoleNodeType() == ConcoleNode.TriangleOnly)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 1, 0);
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 0, 0);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == ConcoleNode.TriangleLeft)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 1, 1);
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 0, 1);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == ConcoleNode.InputTrioOutputTrIO)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 1, 0);
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 0, 0);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == ConcoleNode.InputTrioOutputTrLeftIO)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 1, 1);
                    myMainSurfaceDm.QueHardwareEventSwitch(BaseObject.HardwareEventIds.Hard_SWITCH_VCA_GEQ_ON, 0, 1);
                }
            }
        }

        /// <summary>
        /// Opens the shared EQ window for this output strip or moves it here, and does nothing when
        /// the EQ control is hidden. The EQ's screen position picks the encoder controller by name.
        /// An output EQ already showing is shifted to this strip. An input EQ showing is closed and
        /// replaced.
        /// </summary>
        public void EQSectionUp()
        {
            if (TopControlsOutputChannels_FGQControl.IsControlVisible_Value == false)
                return;

            EncoderControllerModes mode = new EncoderControllerModes();
            int ch = this.topctrlsclas.StripIndex;
            BaseObject bobject;
            // PositionOnScreen.Data is narrowed to a byte to compare with the ScreenPositions
            // values. A value that matches no case leaves EncoderCtrlObj as it was and mode at the
            // enum's default.
            byte position = Convert.ToByte(myMainSurfaceDm.SingleEqOutput.PositionOnScreen.Data);

            switch (position)
            {
                case (byte)StateVariableIDs.ScreenPositions.Top:
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Upper Encoder Controller", out bobject);
                    EncoderCtrlObj = (EncoderCtrlObj)bobject;
                    // Top takes the fixed kEQSection mode. The other three sides keep whatever
                    // mode their controller already has.
                    mode = EncoderControllerModes.kEQSection;
                    break;

                case (byte)StateVariableIDs.ScreenPositions.Bottom:
                    // Bottom side: pan windows, dynamics windows and the GEQ switch are cleared
                    // before the EQ is paired with the bottom encoders.
                    CloseBottomControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out bobject);
                    EncoderCtrlObj = (EncoderCtrlObj)bobject;
                    mode = EncoderCtrlObj.CurrentEncoderMode;
                    break;

                case (byte)StateVariableIDs.ScreenPositions.Left:
                    // Left side: the left matrix and output trim windows close first.
                    CloseLeftControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out bobject);
                    EncoderCtrlObj = (EncoderCtrlObj)bobject;
                    mode = EncoderCtrlObj.CurrentEncoderMode;
                    break;

                case (byte)StateVariableIDs.ScreenPositions.Right:
                    // Right side: the right matrix and output trim windows close first.
                    CloseRightControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out bobject);
                    EncoderCtrlObj = (EncoderCtrlObj)bobject;
                    mode = EncoderCtrlObj.CurrentEncoderMode;
                    break;
            }

            if (myMainSurfaceDm.EQSectionDisplay != null && myMainSurfaceDm.EQSectionDisplay.IsShown==true)
            {
                // An output EQ window is moved rather than rebuilt. The strip whose index the
                // window holds in current_index does the update, with this strip's index as both
                // channel and index. An input EQ window is closed instead, and the method goes on
                // to create the output one.
                if (myMainSurfaceDm.EQSectionDisplay.IsOutput == true)
                {
                    myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(myMainSurfaceDm.EQSectionDisplay.current_index).UpdateEQToSelectedIndex(this.TopCtrlCl.StripIndex, this.TopCtrlCl.StripIndex);
                    return;
                }
                else
                    this.CloseSingleEQWnd();

            }
            
            // Builds a new window when this strip has none recorded or the shared reference is
            // null. Otherwise the existing window is only shifted to this strip, and the method
            // returns before the layer flag is set.
            if (this.EQSectionWndExists == false || myMainSurfaceDm.EQSectionDisplay == null)
            {
                myMainSurfaceDm.EQSectionDisplay = new EQSectionWindow(this, EncoderCtrlObj, myMainSurfaceDm, myMainSurfaceDm.SingleEqOutput);
                myMainSurfaceDm.EQSectionDisplay.CurrentEncoderMode = mode;
                myMainSurfaceDm.EQSectionDisplay.Left = myMainSurfaceDm.MyMultiChannelWindow.Left;
                // Centres the window vertically on the primary screen. For example, height 600 on
                // a 1080 screen gives Top = (1080 - 600) / 2 = 240. Left is aligned with the
                // multichannel window.
                myMainSurfaceDm.EQSectionDisplay.Top = (System.Windows.SystemParameters.PrimaryScreenHeight - myMainSurfaceDm.EQSectionDisplay.Height) / 2;
                myMainSurfaceDm.EQSectionDisplay.IsShown = true;
                myMainSurfaceDm.EQSectionDisplay.Topmost = true;
                myMainSurfaceDm.EQSectionDisplay.Activate();
                // The encoder controller is bound to the window and strip index in
                // AttachedToOutpuChannel mode, and the screen-side graphics are applied, before
                // Show is called.
                EncoderCtrlObj.setEncoderModes(EncoderControllerModes.AttachedToOutpuChannel, this.myMainSurfaceDm.EQSectionDisplay, (int)this.topctrlsclas.StripIndex, true);
                myMainSurfaceDm.EQSectionDisplay.ChangeScreenSideGraphics(myMainSurfaceDm.SingleEqOutput.PositionOnScreen.Data);
                this.EQSectionWndExists = true;
                myMainSurfaceDm.EQSectionDisplay.Show();       
            }
            else
            {
                this.UpdateEQToSelectedIndex(this.topctrlsclas.StripIndex, this.topctrlsclas.StripIndex);
                return;
            }
            
            // Reached only after a new window was created, because both retarget paths return
            // earlier.
            this.myMainSurfaceDm.LayerController.EQIsShown_OutputChannels = true;
        }

        /// <summary>
        /// Closes the shared EQ window if it sits at the given screen position, by asking each
        /// strip that claims ownership to close it. It first checks every output, mix and
        /// extra-slot strip of the main strip controller. Then, when ScreenOffsett is above zero,
        /// it checks the input and output strips of the custom surface.
        /// </summary>
        void EQExist(byte position)
        {
            for (int i = 0; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                TopControlsOutputChannels temptop = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(i);
                if (temptop.EQSectionWndExists == true)
                {
                    // The null-conditional makes this comparison false when no EQ window exists,
                    // so nothing is closed in that case.
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                        temptop.CloseSingleEQWnd();

                }
            }

            if (myMainSurfaceDm.ScreenOffsett > 0)
            {
                int index = 0;
                foreach (var item in myMainSurfaceDm.CurrentCustSurface)
                {
                    switch (item.Type)
                    {
                        case LayerLibItem.Libitem.Types.InputChannel:
                            // Custom input strips use TopControls and custom output strips use
                            // TopControlsOutputChannels. Both close the window the same way.
                            TopControls temptop = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(index);
                            if (temptop?.EQSectionWndExists == true)
                            {
                                if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                    temptop.CloseSingleEQWnd();
                            }
                            break;
                        case LayerLibItem.Libitem.Types.OutputChannel:
                            TopControlsOutputChannels temptop1 = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(index);
                            if (temptop1?.EQSectionWndExists == true)
                            {
                                if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                    temptop1.CloseSingleEQWnd();
                            }
                            break;
                    }
                    // index advances for every item, including types that match no case. It
                    // therefore stays equal to the item's position in CurrentCustSurface, which
                    // the custom strip controller uses to find the strip.
                    index++;
                }
            }
        }

        /// <summary>
        /// Clears what occupies the bottom before the EQ moves there: pan windows of every output
        /// strip, then pan and dynamics windows on custom-surface strips. After that it closes any
        /// dynamics window the layer controller reports, and toggles the GEQ switch last.
        /// </summary>
        public void CloseBottomControls()
        {
            for (int i = 0; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                BottomControlsOutputChannels tempbottom = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(i);
                // Same 255 test as in DynamicsUp. With 255, no strip's pan window is touched.
                if (this.myMainSurfaceDm.OutPutExtWindow.Data != 255)
                    tempbottom.CloseOutputPanWnd();

            }
            
            if (myMainSurfaceDm.ScreenOffsett > 0)
            {
                int index = 0;
                foreach (var item in myMainSurfaceDm.CurrentCustSurface)
                {
                    switch (item.Type)
                    {
                        case LayerLibItem.Libitem.Types.InputChannel:
                            // For a custom input strip, the dynamics window is closed only when
                            // that strip's own flag says it opened one. Its left/right pan window
                            // is checked separately.
                            if (myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(index)?.DynamicsWndExists == true)
                            {
                                CloseDynamicsWnd();
                                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics);
                            }
                            BottomControls tempbottom1 = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControl(index);
                            if (tempbottom1?.PanLeftRightWndExists == true)
                                tempbottom1.ClosePanLeftRightWnd();

                            break;
                        case LayerLibItem.Libitem.Types.OutputChannel:
                            BottomControlsOutputChannels tempbottom2 = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(index);
                            if (this.myMainSurfaceDm.OutPutExtWindow.Data != 255)
                                tempbottom2.CloseOutputPanWnd();
                            // For a custom output strip, either layer flag is enough to close the
                            // dynamics window.
                            if (myMainSurfaceDm.LayerController.DynamicsIsShown_OutputChannels || myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels)
                                CloseDynamicsWnd();
                            break;
                    }
                    index++;
                }
            }
            // Runs whether or not ScreenOffsett is above zero, so an open dynamics window is
            // closed even without a custom surface.
            if (myMainSurfaceDm.LayerController.DynamicsIsShown_OutputChannels || myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels)
                CloseDynamicsWnd();

            this.TurnOffGEQ();
        }

        /// <summary>
        /// Each left-side window is closed only if it exists and is shown.
        /// </summary>
        public void CloseLeftControls()
        {
            if (myMainSurfaceDm.matrixextendwnd_left?.IsShown == true)
                myMainSurfaceDm.matrixextendwnd_left.CloseThisExtendWnd();

            if (myMainSurfaceDm.outputtrimwnd_left?.IsShown == true)
                this.myMainSurfaceDm.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
        }

        /// <summary>
        /// Each right-side window is closed only if it exists and is shown.
        /// </summary>
        public void CloseRightControls()
        {
            if (myMainSurfaceDm.matrixextendwnd_right?.IsShown == true)
                myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();

            if (this.myMainSurfaceDm.outputtrimwnd_right?.IsShown == true)
                this.myMainSurfaceDm.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
        }

        /// <summary>
        /// Shows the output trim extended window for this strip, and does nothing when the trim
        /// control is hidden. Before that it refreshes the IO rack, closes an EQ window at position
        /// 1, and closes the right input gain and bus windows. The window is then placed and filled
        /// from SvMap state, animated over 0.3 s, and handed with the channel to the Right Encoder
        /// Controller in RestOfIOMix mode.
        /// </summary>
        public void OutputTrimUp()
        {
            if (TopControlsOutputChannels_TrimControl.IsControlVisible_Value == false)
                return;

            myMainSurfaceDm.LayerController.UpdateIORack();
            DoubleAnimation myAnimation1;
            int selectedchannel = 0;
            bool moveLeftwindow = false;
            bool IsOutChannel = false;
            bool oddvalue = false;

            // Output Channels
            int index = MaxInputChannels + topctrlsclas.StripIndex;

            int StripOffset = myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex;

            BaseObject objects;
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out objects);

            EQExist(1);

            // Right bus encoders and the socket controller's left attachment are switched off
            // before the trim window is attached. The socket call is skipped if the controller is
            // null.
            myMainSurfaceDm.AllowBusEncodersRight = false;
            myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(false);

            if (myMainSurfaceDm.inputgainwnd_right?.IsShown == true)
                myMainSurfaceDm.inputgainwnd_right.CloseInputGainExtendedWnd();

            if (myMainSurfaceDm.busextendwnd_right?.IsShown == true)
                myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();

            // Hard cast of the Right Encoder Controller lookup. Both branches pass this controller
            // to setEncoderModes at the end.
            EncoderCtrlObj myencoder = (EncoderCtrlObj)objects;


            //set the selected channel to the right one
            selectedchannel = (UInt16)topctrlsclas.StripIndex;


            // moveLeftwindow chooses the left or right trim window. Each branch creates its window
            // on first use through the surface model, points it at this strip, records its
            // horizontal offset and sets a default target Top of 273.
            if (moveLeftwindow == true)
            {
                if (myMainSurfaceDm.outputtrimwnd_left == null)
                    myMainSurfaceDm.CreateExOutputTrimLeftWindow();

                myMainSurfaceDm.outputtrimwnd_left.TopControlsOutputChannelsItem = this;

                myMainSurfaceDm.outputtrimwnd_left.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                // On the left side, a bus window whose offset is at or right of the multichannel
                // window's Left is pushed right by the trim window's width.
                if (myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset >= (int)myMainSurfaceDm.MyMultiChannelWindow.Left)
                    myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.outputtrimwnd_left.Width;
                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                myMainSurfaceDm.outputtrimwnd_left.IsShown = true;
                myMainSurfaceDm.outputtrimwnd_left.Activate();
            }
            else
            {
                if (myMainSurfaceDm.outputtrimwnd_right == null)
                    myMainSurfaceDm.CreateExOutputTrimRightWindow();

                myMainSurfaceDm.outputtrimwnd_right.TopControlsOutputChannelsItem = this;
                // Places the window flush with the right edge of a 1920-pixel-wide area that
                // starts at the multichannel window's Left. For example, Left 0 and
                // OutputTrim_Width 300 give 1620.
                myMainSurfaceDm.outputtrimwnd_right.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width;
                // If the output bus window sits flush right, it is moved left by the trim width so
                // the two sit side by side. For example, with OutputBuses_Width 400 the offset
                // 1520 becomes 1220.
                if (myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width)
                    myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width - myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width;
                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width;
                myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                myMainSurfaceDm.outputtrimwnd_right.IsShown = true;
                myMainSurfaceDm.outputtrimwnd_right.Activate();
            }

            // Channel number counted from the first strip after the mix channels. It is negative
            // when selectedchannel is below MaxMixChannels, and those strips take the branch that
            // disables the mode buttons.
            int channelnumber = selectedchannel - MaxMixChannels;

            // Output Channels (11-24)
            if (moveLeftwindow == true)
            {
                // Strips at or above MaxMixChannels get the mode and stereo controls. At
                // MaxOutputChannels and above IsOutChannel becomes true, and no mode switch is
                // read for them.
                if (selectedchannel >= MaxMixChannels)
                {
                    // We have selected Output Chs:
                    if (channelnumber < MaxOutputChannels)
                        IsOutChannel = false;   // 11-19
                    else
                        IsOutChannel = true;    // 20-24

                    // Enabling R/T/V radiobuttons

                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.IsEnabled = true;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Opacity = 1;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Visibility = Visibility.Visible;

                    oddvalue = IsOdd(channelnumber);
                    int chkvalue = 0;
                    // Checking for RTV values
                    if (IsOutChannel == false)
                    {
                        if (oddvalue == true)
                        {
                            StateVars TempOut2;
                            // Odd and even channel numbers read consecutive state ids: 124 + 2 *
                            // (channelnumber / 2), plus 1 when odd. Channel 2 reads 126 and
                            // channel 3 reads 127, which works out to 124 + channelnumber.
                            int tmpId2 = 125 + 2 * (channelnumber / 2);
                            myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId2, out TempOut2);
                            // A string-typed entry cannot be read as a switch. The method logs the
                            // channel number and returns, leaving the window shown but neither
                            // animated nor attached to the encoder.
                            if (TempOut2.GetType() == typeof(StateVarsString))
                            {
                                System.Console.WriteLine("Wrong Value in Output Trim! Error! val = {0} at line 466", channelnumber);
                                return;
                            }
                            chkvalue = ((StateVarsSwitch)TempOut2).Data;
                        }
                        else
                        {
                            StateVars TempOut3;
                            int tmpId2 = 124 + 2 * (channelnumber / 2);
                            myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId2, out TempOut3);
                            if (TempOut3.GetType() == typeof(StateVarsString))
                            {
                                System.Console.WriteLine("Wrong Value in Output Trim! Error! val = {0} at line 480", channelnumber);
                                return;
                            }
                            chkvalue = ((StateVarsSwitch)TempOut3).Data;
                        }
                    }

                    myMainSurfaceDm.outputtrimwnd_left.btnAux.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_left.btnGroup.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Visibility = Visibility.Visible;

                    // The switch value picks which of Aux, Group and Matrix is drawn at full
                    // opacity, with the other two at 0.5. Any other value takes the last branch.
                    if (chkvalue == 0)  // AUX Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 0.5;
                    }
                    else if (chkvalue == 1)   // GRP Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 0.5;
                    }
                    else if (chkvalue == 2)    // Matrix Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 1;
                    }
                    else // Normal Mode: Aux, Group and Matrix buttons are hidden
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Hidden;
                    }
                    // Checking for StereoMode
                    StateVars TempOut1;

                    int tmpId = 0;
                    int res = 0;
                    if (IsOutChannel == false)
                    {
                        // Stereo is read per channel pair, at 196 + channelnumber / 2 with integer
                        // division. Channels 4 and 5 therefore both read id 198.
                        tmpId = (int)(196 + (channelnumber / 2));
                        myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId, out TempOut1);
                        res = ((StateVarsSwitch)TempOut1).Data;
                    }


                    // A positive stereo switch shows the second button row, marks the trim
                    // control, the input trim object and the window as stereo, and swaps the
                    // target Top to 75.
                    if (res > 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnStereo.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Visible;
                        myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = true;
                        myAnimation1 = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(0.3)));

                        myMainSurfaceDm.inputTrimObjLeft.stereovalue = true;
                        myMainSurfaceDm.outputtrimwnd_left.StereoBus = true;
                    }
                    else
                    {
                        if (IsOutChannel == true)
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Hidden;
                        else
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Visible;

                        myMainSurfaceDm.outputtrimwnd_left.btnStereo.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Collapsed;
                        myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = false;

                        myMainSurfaceDm.inputTrimObjLeft.stereovalue = false;
                        myMainSurfaceDm.outputtrimwnd_left.StereoBus = false;
                        myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                    }
                }
                else
                {
                    // Mix strips below MaxMixChannels keep the mode buttons visible but disabled
                    // at 0.3 opacity, and are always treated as mono.
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.IsEnabled = false;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Opacity = 0.3;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Visibility = Visibility.Visible;

                    myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Collapsed;
                    myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = false;

                    myMainSurfaceDm.inputTrimObjLeft.stereovalue = false;
                    myMainSurfaceDm.outputtrimwnd_left.StereoBus = false;

                    myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                }

                // DoubleAnimation with only a target animates from the window's current Top to 273
                // or 75 over 0.3 seconds.
                myMainSurfaceDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, myAnimation1);
                // The encoder is bound last, after the buttons and stereo state for the channel
                // have been set.
                myencoder.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.RestOfIOMix, myMainSurfaceDm.outputtrimwnd_left, selectedchannel, true, "");
            }
            else
            {
                if (selectedchannel >= MaxMixChannels)
                {
                    // Only the right window records SelectedChannel for this strip.
                    myMainSurfaceDm.outputtrimwnd_right.SelectedChannel = selectedchannel;

                    // We have selected Output Chs:
                    if (channelnumber < MaxOutputChannels)
                        IsOutChannel = false;   // 11-19
                    else
                        IsOutChannel = true;    // 20-24

                    // Enabling R/T/V radiobuttons
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.IsEnabled = true;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Opacity = 1;

                    oddvalue = IsOdd(channelnumber);
                    // Starting at 4 means an out-channel, which reads no switch, falls to the last
                    // branch below and has Aux, Group and Matrix hidden.
                    int chkvalue = 4;
                    // Checking for RTV values
                    if (IsOutChannel == false)
                    {
                        if (oddvalue == true)
                        {
                            StateVars TempOut2;
                            // Same id arithmetic as the left branch: channel 5 reads 125 + 2 * 2 =
                            // 129. The entry must be a StateVarsSwitch for the cast below.
                            int tmpId2 = 125 + 2 * (channelnumber / 2);
                            myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId2, out TempOut2);
                            chkvalue = ((StateVarsSwitch)TempOut2).Data;
                        }
                        else
                        {
                            StateVars TempOut3;
                            int tmpId2 = 124 + 2 * (channelnumber / 2);
                            myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId2, out TempOut3);
                            chkvalue = ((StateVarsSwitch)TempOut3).Data;
                        }
                    }

                    myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Visible;

                    if (chkvalue == 0)  // AUX Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 0.5;
                    }
                    else if (chkvalue == 1)   // GRP Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 0.5;
                    }
                    else if (chkvalue == 2)    // Matrix Mode
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 1;
                    }
                    else // Normal Mode: Aux, Group and Matrix buttons are hidden
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Hidden;
                    }
                    // Checking for StereoMode
                    StateVars TempOut;
                    int tmpId = 0;
                    int res = 0;
                    if (IsOutChannel == false)
                    {
                        // Pair id as in the left branch. Out-channels set res to 0 and so always
                        // take the mono path.
                        tmpId = Convert.ToInt32(196 + (channelnumber / 2));
                        myMainSurfaceDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)tmpId, out TempOut);
                        res = ((StateVarsSwitch)TempOut).Data;
                    }
                    else
                        res = 0;

                    if (res > 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnStereo.Opacity = 1;
                        myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Visible;

                        myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = true;
                        myMainSurfaceDm.inputTrimObjRight.stereovalue = true;
                        myMainSurfaceDm.outputtrimwnd_right.StereoBus = true;
                        myAnimation1 = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                    }
                    else
                    {
                        // In mono, the stereo button is hidden for out-channels and shown dimmed
                        // at 0.5 for the others.
                        if (IsOutChannel == true)
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Hidden;
                        else
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Visible;

                        myMainSurfaceDm.outputtrimwnd_right.btnStereo.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Collapsed;
                        myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = false;

                        myMainSurfaceDm.inputTrimObjRight.stereovalue = false;
                        myMainSurfaceDm.outputtrimwnd_right.StereoBus = false;
                        myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                    }
                }
                else
                {
                    // Mix strips get disabled mode buttons at 0.3 opacity, no second button row
                    // and mono state, and move to 273.
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.IsEnabled = false;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Opacity = 0.3;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Collapsed;
                    myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = false;

                    myMainSurfaceDm.inputTrimObjRight.stereovalue = false;
                    myMainSurfaceDm.outputtrimwnd_right.StereoBus = false;
                    myAnimation1 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.3)));
                }

                myMainSurfaceDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, myAnimation1);
                // Hands the right trim window and the channel to the Right Encoder Controller
                // after the window content reflects the channel.
                myencoder.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.RestOfIOMix, myMainSurfaceDm.outputtrimwnd_right, selectedchannel, true, "");
            }
        }

        /// <summary>
        /// Parity test. The first two returns give the same result the modulo would. A negative odd
        /// value such as -3 also returns true, because -3 % 2 is -1.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1) return true;
            if (value == 0) return false;
            return value % 2 != 0;
        }

        /// <summary>
        /// With an output EQ window, queues ShiftToSelectedIndex asynchronously on that window's
        /// dispatcher. With an input EQ window, runs EQSectionUp synchronously on that dispatcher,
        /// which closes the input EQ and opens the output EQ for this strip. With no EQ window
        /// nothing happens.
        /// </summary>
        public void UpdateEQToSelectedIndex(int selectedchannel, int index)
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                if (myMainSurfaceDm.EQSectionDisplay.IsOutput == true)
                {
                    // The object array must match UpdateEQToSelectedChannel's two int parameters,
                    // in order channel then index.
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.BeginInvoke(new UpdateEQToSelectedChannel(this.UpdateEQSelectedCh), new object[] { selectedchannel, index });
                    return;
                }
                else
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.Invoke(new Action(() => { EQSectionUp(); }));

            }
        }

        /// <summary>
        /// With the output dynamics window shown, DynamicsUp runs synchronously on its dispatcher
        /// and reopens the window for this strip. When the window exists but is hidden, only
        /// DynamicsWindowSetup is queued for the given channel. A null window means no action.
        /// </summary>
        public void UpdateDynamicsToSelectedIndex(int selectedchannel)
        {
            if (myMainSurfaceDm.dynextoutput != null)
            {
                if (myMainSurfaceDm.dynextoutput.IsShown == true)
                    myMainSurfaceDm.dynextoutput.Dispatcher.Invoke(new Action(() => { DynamicsUp(); }));
                else
                    myMainSurfaceDm.dynextoutput.Dispatcher.BeginInvoke(new UpdateDynamicsToSelectedChannel(this.UpdateDynamicsSelectedCh),
                    new object[] { selectedchannel });
            }
        }

        /// <summary>
        /// Strips left of CurrentOutputStripIndex queue OutputTrimUp on the left trim window's
        /// dispatcher, and the others on the right one's. For example, StripIndex 3 with
        /// CurrentOutputStripIndex 5 goes left. The chosen window must already exist, because its
        /// Dispatcher is read directly.
        /// </summary>
        public void UpdateOutputTrim()
        {
            if (topctrlsclas.StripIndex < myMainSurfaceDm.LayerController.CurrentOutputStripIndex)
                myMainSurfaceDm.outputtrimwnd_left.Dispatcher.BeginInvoke(new UpdateOutputTrimSelected(this.OutputTrimUp), new object[] { });
            else
                myMainSurfaceDm.outputtrimwnd_right.Dispatcher.BeginInvoke(new UpdateOutputTrimSelected(this.OutputTrimUp), new object[] { });
        }

        /// <summary>
        /// Target of the queued dynamics update: points the output dynamics window at the given
        /// channel, passing this control along.
        /// </summary>
        private void UpdateDynamicsSelectedCh(int channel)
        {
            myMainSurfaceDm.dynextoutput.DynamicsWindowSetup(channel, this);
        }

        /// <summary>
        /// Clicks are ignored while either the cpwnd or the RecallSafeWnd window is shown. The
        /// dynamics and EQ handlers below use the same guard.
        /// </summary>
        private void OnMouseDouwnOutputTrim(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown == true || myMainSurfaceDm.RecallSafeWnd.IsShown == true)
                return;
            this.OutputTrimUp();
        }

        private void OnMouseDownDynamicsOutput(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown == true || myMainSurfaceDm.RecallSafeWnd.IsShown == true)
                return;
            this.DynamicsUp();
        }

        private void OnMouseDownEQOutput(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown == true || myMainSurfaceDm.RecallSafeWnd.IsShown == true)
                return;
            this.EQSectionUp();
        }

        /// <summary>
        /// Target of the queued EQ update. It collapses the EQ settings library and shifts the
        /// shared window to the channel and index. It is skipped if the window was nulled before
        /// the queued call ran.
        /// </summary>
        private void UpdateEQSelectedCh(int channel, int index)
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.AudioItemEq);
                myMainSurfaceDm.EQSectionDisplay.ShiftToSelectedIndex(channel, index);
            }
        }

        /// <summary>
        /// Marking the key event handled keeps later WPF handlers on the route from acting on it.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
