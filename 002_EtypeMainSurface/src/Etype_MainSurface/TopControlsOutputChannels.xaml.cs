/*
 * Drives the top-row controls of one output strip on the mixing surface. A click on the trim,
 * dynamics or EQ area opens the matching pop-up window, closes whatever would clash with it, and
 * points a hardware encoder controller at that window and strip. Every pop-up lives on the shared
 * MainSurfaceDm, so all strip instances read and replace the same windows. Each instance keeps
 * only its own EQSectionWndExists and DynamicsWndExists flags, which other strips scan when
 * clearing space. TopCtrlCl and myMainSurfaceDm must both be assigned before any handler runs. The
 * Update methods let another strip move an open window to a new channel through that window's
 * dispatcher, either by queuing a shift or by running the open path again synchronously.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using System.Windows.Threading;
using Galritra.Objects;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for TopControlsOutputChannels.xaml
    /// </summary>
    public partial class TopControlsOutputChannels : UserControl
    {
        /// <summary>
        /// Top value the output trim pop-up slides to when the selected bus is not in stereo mode.
        /// OutputTrimUp starts from this target and replaces it only in the stereo case.
        /// </summary>
        private const double outputtrimwndtop = 273;
        /// <summary>
        /// Smaller Top used instead when the bus pair is in stereo mode. It goes with the extra
        /// button row (stckAllButtons_2) that OutputTrimUp makes visible in that case.
        /// </summary>
        private const double outputtrimstereowndtop = 75;

        private const int leftrightwndoffset = 0;

        #region Variables and Properties

        public InputGainExtendedWnd inputgainwnd;  //Pop-Up Window for Inputgain
        /// <summary>
        /// Backing field for TopCtrlCl. Its StripIndex identifies this strip in every window,
        /// encoder and lookup call below.
        /// </summary>
        public TopControlsClass topctrlsclas;
        /// <summary>
        /// Encoder controller that EQSectionUp picks from the EQ window's screen position. It is
        /// typed dynamic, so members such as FindEncoderMode and CurrentEncoderMode are bound at
        /// run time.
        /// </summary>
        public dynamic EncoderCtrlObj;

        /// <summary>
        /// Per-strip ownership flags that other strips read through EQExist and
        /// CloseBottomControls. The windows they refer to are shared objects on myMainSurfaceDm,
        /// not owned by this control.
        /// </summary>
        public Boolean DynamicsWndExists { get; set; } = false;
        public Boolean EQSectionWndExists { get; set; } = false;

        /// <summary>
        /// Shared surface state holding every pop-up window, the encoder and object maps and the
        /// state-variable map. Each method and mouse handler dereferences it without a null check,
        /// so it must be set first.
        /// </summary>
        public MainSurfaceDm myMainSurfaceDm { get; set; } = null;

        public bool currentlyselected = false;
        #endregion

        //initialize
        public TopControlsOutputChannels()
        {
            // Builds the XAML tree, so the named controls such as topctrlOutputCompressor and the
            // trim and EQ controls exist before any handler reads them.
            InitializeComponent();
        }


        //the DataContext is set
        public TopControlsClass TopCtrlCl
        {
            get
            {
                return this.topctrlsclas;
            }
            set
            {
                // Assigning DataContext here keeps the XAML bindings in step with whichever
                // TopControlsClass is set. Replacing the object rebinds the whole strip.
                this.topctrlsclas = value;
                this.DataContext = this.topctrlsclas;
            }
        }


        /// <summary>
        /// Ends both extracted dynamics windows, output and input, when they are present,
        /// collapsing the dynamics settings library first for each. It acts only on shared windows,
        /// so the effect is the same whichever strip calls it.
        /// </summary>
        public void CloseDynamicsWnd()
        {
            if (myMainSurfaceDm.dynextoutput != null)
            {
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
                myMainSurfaceDm.dynextoutput.OnDoneDynamicsExtracted();
            }
            if (myMainSurfaceDm.dynext != null)
            {
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
                myMainSurfaceDm.dynext.OnDoneDynamicsExtracted();
            }
        }

        /// <summary>
        /// Tears down the shared single EQ window and resets the flags tied to it. Nulling
        /// EQSectionDisplay makes the next EQSectionUp build a fresh window instead of reusing the
        /// closed one.
        /// </summary>
        public void CloseSingleEQWnd()
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                myMainSurfaceDm.EQSectionDisplay.Close();
                myMainSurfaceDm.EQSectionDisplay.IsShown = false;
                myMainSurfaceDm.EQSectionDisplay = null;
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
            }
            // These flags are reset even when no window existed, so EQExist and later EQSectionUp
            // calls stop treating this strip as the owner of an EQ window.
            EQSectionWndExists = false;
            myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            myMainSurfaceDm.LayerController.EQIsShown_OutputChannels = false;
            int chan = myMainSurfaceDm.O_O_MappingObj.getMappedOutputChannel((ushort)topctrlsclas.StripIndex);
            // Asks the controller that EQSectionUp stored to choose its mode again now that the EQ
            // is gone. This relies on EncoderCtrlObj having been assigned by an earlier
            // EQSectionUp.
            EncoderCtrlObj.FindEncoderMode();
        }
        /// <summary>
        /// Opens the shared output dynamics window for this strip. It first clears the input
        /// dynamics window, this strip's pan pop-up and any EQ at screen position 0. Then it sets
        /// up the window and its MixDynamicsCtrl mode, and finally turns off the GEQ.
        /// </summary>
        public void DynamicsUp()
        {
            // A hidden compressor control means this strip offers no dynamics, so the click does
            // nothing.
            if (topctrlOutputCompressor.IsControlVisible_Value == false)
            {
                return;
            }
            // The input-channel dynamics window is dismissed only if it is currently shown, so
            // that just the output one remains.
            if (myMainSurfaceDm.dynext != null)
                if(myMainSurfaceDm.dynext.IsShown == true)
                {
                    myMainSurfaceDm.dynext.OnDoneDynamicsExtracted();
                }
            Galritra.Objects.SurfaceObject.EncoderControllerModes emd = Galritra.Objects.SurfaceObject.EncoderControllerModes.MixDynamicsCtrl;
            BottomControlsOutputChannels bcsw = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(topctrlsclas.StripIndex);

            // Closes this strip's output pan pop-up unless OutPutExtWindow.Data holds 255. The
            // same test guards every CloseOutputPanWnd call in this control.
            if (myMainSurfaceDm.OutPutExtWindow.Data != 255)
            {
                bcsw.CloseOutputPanWnd();
            }
            // Closes the EQ window, whichever strip owns it, when its PositionOnScreen is 0. This
            // keeps it from staying open alongside the dynamics window.
            EQExist(0);
            this.DynamicsWndExists = true;
            // Points the shared output dynamics window at this strip and passes this control as
            // its caller. The encoder mode is assigned on the window right after setup.
            myMainSurfaceDm.dynextoutput.DynamicsWindowSetup(topctrlsclas.StripIndex, this);
            myMainSurfaceDm.dynextoutput.CurrentEncoderMode = emd;
            TurnOffGEQ();
        }

        /// <summary>
        /// Acts only when the GEQ window is shown. It queues GEQ_STRIP_IN_OUT_EVENT twice, with
        /// value 1 then 0. The third argument is 0 on FOH and MATRIX nodes and 1 on MON and
        /// STAGEBOX nodes; any other node type queues nothing.
        /// </summary>
        public void TurnOffGEQ()
        {
            //turn off geq if it is on so we dont get singleeq socket window on top of it
            if (myMainSurfaceDm.GEQExtendedWnd.IsShown == true)
            {
                // FOH is tested through returnConsoleNodeType(), while the later branches read
                // ProcessParameters.ConsoleNodeType directly. The first matching branch wins.
                if (myMainSurfaceDm.returnConsoleNodeType() == Galritra.Globals.ConcoleNode.FOH)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 1, 0);
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 0, 0);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == Galritra.Globals.ConcoleNode.MON)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 1, 1);
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 0, 1);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == Galritra.Globals.ConcoleNode.MATRIX)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 1, 0);
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 0, 0);
                }
                else if (myMainSurfaceDm.MyMainWindows.ProcessParameters.ConsoleNodeType == Galritra.Globals.ConcoleNode.STAGEBOX)
                {
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 1, 1);
                    myMainSurfaceDm.QueHardwareEventSwitch(Galritra.Objects.BaseObject.HardwareEventIds.GEQ_STRIP_IN_OUT_EVENT, 0, 1);
                }
            }
        }


        /// <summary>
        /// Shows the single EQ window for this output strip. It picks the encoder controller for
        /// the side given by SingleEqOutput.PositionOnScreen and clears that side's pop-ups. It
        /// then either moves an open output EQ to this strip or builds a new window bound to the
        /// chosen controller. Only the creation path sets EQIsShown_OutputChannels; the other paths
        /// return early.
        /// </summary>
        public void EQSectionUp()
        {
            // An invisible EQ control means this strip has no EQ to show, so nothing happens.
            if (TopControlsOutputChannels_FGQControl.IsControlVisible_Value == false)
            {
                return;
            }

            // Kept as the mode when PositionOnScreen matches none of the cases. In that case
            // EncoderCtrlObj also keeps whatever value an earlier call left.
            Galritra.Objects.SurfaceObject.EncoderControllerModes emd = Galritra.Objects.SurfaceObject.EncoderControllerModes.EqCtrl;

            Galritra.Objects.BaseObject objTmp;
            int chan = topctrlsclas.StripIndex;
            // PositionOnScreen.Data is cast to ScreenPositions. UP takes the upper controller in
            // UpCtrl mode. DOWN, Left and Right first close their own side's pop-ups, then keep
            // the mode their controller is already in.
            switch ((Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions)myMainSurfaceDm.SingleEqOutput.PositionOnScreen.Data)
            {
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.UP:
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Upper Encoder Controller", out objTmp);
                    EncoderCtrlObj = (Galritra.Objects.EncoderCtrlObj)objTmp;
                    emd = Galritra.Objects.SurfaceObject.EncoderControllerModes.UpCtrl;
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.DOWN:
                    // The bottom area's pan, dynamics and GEQ windows are closed before the bottom
                    // controller is taken for the EQ.
                    CloseBottomControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out objTmp);
                    EncoderCtrlObj = (Galritra.Objects.EncoderCtrlObj)objTmp;
                    emd = EncoderCtrlObj.CurrentEncoderMode;
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Left:
                    CloseLeftControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out objTmp);
                    EncoderCtrlObj = (Galritra.Objects.EncoderCtrlObj)objTmp;
                    emd = EncoderCtrlObj.CurrentEncoderMode;
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Right:
                    CloseRightControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out objTmp);
                    EncoderCtrlObj = (Galritra.Objects.EncoderCtrlObj)objTmp;
                    emd = EncoderCtrlObj.CurrentEncoderMode;
                    break;
                default:
                    break;
            }

            //we want to update the eqsection with the newly selected channel
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {

                // When an output EQ is already showing, no new window is made. The strip that
                // currently owns it (current_index) is asked to shift it to this strip.
                if (myMainSurfaceDm.EQSectionDisplay.IsShown == true)
                {
                    if (myMainSurfaceDm.EQSectionDisplay.IsOutput == true)
                    {
                        // The call goes through the owning strip's control. Both arguments are
                        // this strip's index, which becomes the new channel and index for
                        // ShiftToSelectedIndex.
                        TopControlsOutputChannels singleeqsectionwnd = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(myMainSurfaceDm.EQSectionDisplay.current_index);
                        singleeqsectionwnd.UpdateEQToSelectedIndex(TopCtrlCl.StripIndex, TopCtrlCl.StripIndex);
                        return;
                    }
                    else
                    {
                        // An input-channel EQ window can't show an output strip, so it is closed
                        // here and a new output window is created below.
                        CloseSingleEQWnd();
                    }
                }
            }

            #region Move EQSectionWindow
            //and create another one or show that one that is ahead
            if (EQSectionWndExists == false || myMainSurfaceDm.EQSectionDisplay == null)
            {
                //create window
                myMainSurfaceDm.EQSectionDisplay = new EQSectionWindow(this, EncoderCtrlObj, myMainSurfaceDm, myMainSurfaceDm.SingleEqOutput);
                // The new window receives this control, the chosen controller, the shared surface
                // and SingleEqOutput. Its mode is the one derived from the screen position above.
                myMainSurfaceDm.EQSectionDisplay.CurrentEncoderMode = emd;

                // The window is placed at the multi-channel window's left edge, with Top 0. It is
                // made topmost so it stays above the strip windows.
                myMainSurfaceDm.EQSectionDisplay.Left = (myMainSurfaceDm.MyMultiChannelWindow.Left);
                myMainSurfaceDm.EQSectionDisplay.Top = 0;
                myMainSurfaceDm.EQSectionDisplay.IsShown = true;
                myMainSurfaceDm.EQSectionDisplay.Topmost = true;
                myMainSurfaceDm.EQSectionDisplay.Activate();

                // The controller is switched to EqCtrl for chan, the strip index, whatever emd
                // holds. emd is stored only on the window's CurrentEncoderMode.
                EncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.EqCtrl, myMainSurfaceDm.EQSectionDisplay, chan, true);

                // Screen-side graphics are applied from the same PositionOnScreen value before
                // Show, so the window appears already laid out for its side.
                myMainSurfaceDm.EQSectionDisplay.ChangeScreenSideGraphics(myMainSurfaceDm.SingleEqOutput.PositionOnScreen.Data);

                // Marks this strip as the owner that EQExist and CloseBottomControls-style scans
                // look for.
                EQSectionWndExists = true;

                myMainSurfaceDm.EQSectionDisplay.Show();
            }
            else //update in the open window the current index in topctrlsclass
            {
                // Reached when this strip already owns a non-null window. The window is retargeted
                // rather than rebuilt, and the method returns without touching
                // EQIsShown_OutputChannels.
                UpdateEQToSelectedIndex(topctrlsclas.StripIndex, topctrlsclas.StripIndex);
                return;
            } 
            #endregion
            myMainSurfaceDm.LayerController.EQIsShown_OutputChannels = true;
        }

        /// <summary>
        /// Closes the shared EQ window when its PositionOnScreen equals position, reaching it
        /// through whichever strip flags EQSectionWndExists. Regular output strips are scanned over
        /// MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots indexes. Custom-surface entries
        /// are scanned only when ScreenOffsett is above 0. If EQSectionDisplay is null, the
        /// null-conditional comparison is false and nothing closes.
        /// </summary>
        private void EQExist(byte position)
        {
            TopControlsOutputChannels topcontrolc;
            int i;

            for (i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
            {
                // SingleTopControlOutput must return a control for every index in this range,
                // because the result is dereferenced without a check.
                topcontrolc = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(i);

                if (topcontrolc.EQSectionWndExists == true)
                {
                    // Every flagged strip runs the same test on the one shared window. After the
                    // first close, EQSectionDisplay is null and the test fails for all later
                    // strips.
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                    {
                        topcontrolc.CloseSingleEQWnd();
                    }
                }

            }
            // Custom-surface entries are visited only when ScreenOffsett is above 0. The count
            // comes from CurrentCustSurface itself.
            if (myMainSurfaceDm.ScreenOffsett > 0)
                for (i = 0; i < myMainSurfaceDm.CurrentCustSurface.Count; i++)
                {
                    TopControls topcontrols;
                    TopControlsOutputChannels topcontrolc2;

                    switch (myMainSurfaceDm.CurrentCustSurface[i].Type)
                    {
                        // Input entries resolve to TopControls and output entries to the custom
                        // TopControlsOutputChannels. Other entry types are skipped, and the
                        // null-conditional tests tolerate entries without a control.
                        case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
                            topcontrols = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(i);
                            if (topcontrols?.EQSectionWndExists == true)
                            {
                                if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                {
                                    topcontrols.CloseSingleEQWnd();
                                }
                            }
                            break;
                        case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                            topcontrolc2 = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(i);
                            if (topcontrolc2?.EQSectionWndExists == true)
                            {
                                if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                {
                                    topcontrolc2.CloseSingleEQWnd();
                                }
                            }
                            break;
                    }
                }
        }
        /// <summary>
        /// close all Bottom controls windows
        /// </summary>
        public void CloseBottomControls()
        {
            // Output pan pop-ups are closed on every regular output strip, then on custom-surface
            // entries when ScreenOffsett is above 0. After that the shared dynamics windows and
            // the GEQ are shut.
            BottomControlsOutputChannels bcsw;

            for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
            {
                bcsw = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(i);

                // OutPutExtWindow.Data doesn't change inside the loop, so either every strip's pan
                // window is closed or none is.
                if (myMainSurfaceDm.OutPutExtWindow.Data != 255)
                {
                    bcsw.CloseOutputPanWnd();
                }
            }

            if (myMainSurfaceDm.ScreenOffsett > 0)

                for (int i = 0; i < myMainSurfaceDm.CurrentCustSurface.Count; i++)
                {
                    TopControls topcontrols;
                    BottomControls bottomcontrols;
                    BottomControlsOutputChannels outputbottom;

                    switch (myMainSurfaceDm.CurrentCustSurface[i].Type)
                    {
                        case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
                            topcontrols = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(i);
                            if (topcontrols?.DynamicsWndExists == true)
                            {
                                // CloseDynamicsWnd acts on the shared windows, so calling it on
                                // this instance is enough even though the flag came from another
                                // strip's control.
                                CloseDynamicsWnd();
                                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
                            }

                            bottomcontrols = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControl(i);
                            // Input entries also close their left/right pan window if they report
                            // one open.
                            if (bottomcontrols?.PanLeftRightWndExists == true)
                            {
                                bottomcontrols.ClosePanLeftRightWnd();
                            }
                            break;
                        case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                            outputbottom = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(i);

                            if (myMainSurfaceDm.OutPutExtWindow.Data != 255)
                            {
                                outputbottom.CloseOutputPanWnd();
                            }

                            // For output entries, the shared dynamics windows close when either
                            // layer flag says dynamics is shown.
                            if (myMainSurfaceDm.LayerController.DynamicsIsShown_OutputChannels == true ||
                                myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels == true)
                            {
                                CloseDynamicsWnd();
                            }
                            break;
                    }
                }

            // Repeated after the custom pass so that regular layouts, where ScreenOffsett is 0 and
            // the loop never runs, also lose an open dynamics window.
            if (myMainSurfaceDm.LayerController.DynamicsIsShown_OutputChannels == true ||
                myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels == true)
            {
                CloseDynamicsWnd();
            }

            // Ends the sequence; the GEQ events are queued only if that window is currently shown.
            TurnOffGEQ();

        }

        /// <summary>
        /// Closes the left matrix and output trim pop-ups; a pop-up not yet created is skipped.
        /// </summary>
        public void CloseLeftControls()
        {
            if (myMainSurfaceDm.matrixextendwnd_left?.IsShown == true)
            {
                myMainSurfaceDm.matrixextendwnd_left.CloseThisExtendWnd();
            }

            if (myMainSurfaceDm.outputtrimwnd_left?.IsShown == true) myMainSurfaceDm.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
        }

        /// <summary>
        /// Right-hand counterpart of CloseLeftControls.
        /// </summary>
        public void CloseRightControls()
        {
            if (myMainSurfaceDm.matrixextendwnd_right?.IsShown == true)
            {
                myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();
            }

            if (myMainSurfaceDm.outputtrimwnd_right?.IsShown == true) myMainSurfaceDm.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
        }

        /// <summary>
        /// Handle the Trim Knob on the TopControls of the OutputChannels
        /// </summary>
        public void OutputTrimUp()
        {
            // Ignored when the trim control is hidden for this strip.
            if (TopControlsOutputChannels_TrimControl.IsControlVisible_Value == false)
            {
                return;
            }

            // The IO rack is refreshed before any pop-up is closed, moved or shown.
            myMainSurfaceDm.LayerController.UpdateIORack();

            DoubleAnimation da;
            BaseObject objTmp;
            Galritra.Objects.EncoderCtrlObj ecd;

            bool Input = false;
            bool pressed = false;

            if (BaseObject.MaxInputChannels + topctrlsclas.StripIndex < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex && false)
            {
                myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out objTmp);

                EQExist(2);

                myMainSurfaceDm.AllowBusEncodersLeft = false;
                myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(true);

                if (myMainSurfaceDm.inputgainwnd_left?.IsShown == true)
                {
                    myMainSurfaceDm.inputgainwnd_left.CloseInputGainExtendedWnd();
                }
                if (myMainSurfaceDm.busextendwnd_left?.IsShown == true)
                {
                    myMainSurfaceDm.busextendwnd_left.CloseBusExtendedWnd();
                }
                Input = true;
            }
            else
            {
                // On the right path, the right encoder controller is looked up and an EQ window at
                // PositionOnScreen 1 is closed. Bus encoders on the right are disabled, and the
                // socket controller is told it is attached to the right side.
                myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out objTmp);

                EQExist(1);

                myMainSurfaceDm.AllowBusEncodersRight = false;
                myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(false);
                // Right-side input gain and bus pop-ups are closed, so the trim pop-up is the only
                // one of them left open on that side.
                if (myMainSurfaceDm.inputgainwnd_right?.IsShown == true)
                {
                    myMainSurfaceDm.inputgainwnd_right.CloseInputGainExtendedWnd();
                }
                if (myMainSurfaceDm.busextendwnd_right?.IsShown == true)
                {
                    myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();
                }
            }

            ecd = (Galritra.Objects.EncoderCtrlObj)objTmp;
            // StripIndex passes through a ushort cast, so it is taken as an unsigned 16-bit value
            // before being widened back to int.
            int channelIndex = (ushort)topctrlsclas.StripIndex;

            if (Input)
            {
                // Left counterpart: the window is created on first use and placed at the
                // multi-channel window's left edge.
                if (myMainSurfaceDm.outputtrimwnd_left == null)
                {
                    myMainSurfaceDm.CreateExOutputTrimLeftWindow();
                }
                myMainSurfaceDm.outputtrimwnd_left.TopControlsOutputChannelsItem = this;
                myMainSurfaceDm.outputtrimwnd_left.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;

                // The left bus pop-up is pushed right by the trim width when it sits at or beyond
                // the window's left edge, so the two don't overlap.
                if (myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset >= (int)myMainSurfaceDm.MyMultiChannelWindow.Left)
                {
                    myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.outputtrimwnd_left.Width;
                }

                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;

                da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                myMainSurfaceDm.outputtrimwnd_left.IsShown = true;
                myMainSurfaceDm.outputtrimwnd_left.Activate();
            }
            else
            {
                // The right trim window is created on first use and reused afterwards.
                if (myMainSurfaceDm.outputtrimwnd_right == null)
                {
                    myMainSurfaceDm.CreateExOutputTrimRightWindow();
                }
                // Back-reference that lets the trim window reach the strip that opened it.
                myMainSurfaceDm.outputtrimwnd_right.TopControlsOutputChannelsItem = this;
                // Right-aligned against a span of 1920 from the multi-channel window's left. For
                // example, Left 0 and OutputTrim_Width 200 place it at 1720.
                myMainSurfaceDm.outputtrimwnd_right.Left = (((int)myMainSurfaceDm.MyMultiChannelWindow.Left) + 1920) - myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width;

                // If the bus pop-up sits flush at that right edge, it moves left by the trim width
                // so both fit side by side. For example, Left 0, bus width 300 and trim width 200
                // move it from 1620 to 1420.
                if (myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == ((int)myMainSurfaceDm.MyMultiChannelWindow.Left) + 1920 - myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width)
                {
                    myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = ((int)myMainSurfaceDm.MyMultiChannelWindow.Left) + 1920 - (myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width + myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width);
                }

                // Records the trim window's own offset, which is the same value just assigned to
                // its Left.
                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = ((int)myMainSurfaceDm.MyMultiChannelWindow.Left) + 1920 - (myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Width);

                // Mono Top is the default; the stereo test further down may replace da before the
                // animation starts.
                da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                myMainSurfaceDm.outputtrimwnd_right.IsShown = true;
                myMainSurfaceDm.outputtrimwnd_right.Activate();
            }

            // Index within the output range. For example, channelIndex 20 with MaxMixChannels 16
            // gives 4. The value is negative below MaxMixChannels, but that case never reads it.
            int newoutputchannel = channelIndex - BaseObject.MaxMixChannels;


            if (Input)
            {
                #region Show/Hide select Mix bus type to channel

                // Strips from MaxMixChannels upward get the bus-type and stereo controls. Lower
                // strips get a disabled, dimmed mode stack instead.
                if (channelIndex >= BaseObject.MaxMixChannels)
                {
                    if (newoutputchannel < BaseObject.MaxOutputChannels)
                    {
                        pressed = false;
                    }
                    else
                    {
                        pressed = true;
                    }
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.IsEnabled = true;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Opacity = 1.0;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Visibility = Visibility.Visible;
                    bool isodd = IsOdd(newoutputchannel);
                    int value = 0;
                    StateVars mysvs;

                    if (pressed == false)
                    {
                        if (isodd)
                        {
                            int stateVariableIdsValue = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterPanPoints2
                                                        + 2 * (newoutputchannel / 2);

                            myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)stateVariableIdsValue, out mysvs);
                            if (mysvs.GetType() == typeof(StateVarsString))
                            {
                                Console.WriteLine("Wrong Value in Output Trim! Error! val = {0} at line 466", newoutputchannel);
                                return;
                            }
                            else
                            {
                                value = ((StateVarsSwitch)mysvs).Data;
                            }
                        }
                        else
                        {
                            int stateVariableIdsValue = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterPanPoints1
                                                        + 2 * (newoutputchannel / 2);

                            myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)stateVariableIdsValue, out mysvs);
                            if (mysvs.GetType() == typeof(StateVarsString))
                            {
                                Console.WriteLine("Wrong Value in Output Trim! Error! val = {0} at line 480", newoutputchannel);
                                return;
                            }
                            else
                            {
                                value = ((StateVarsSwitch)mysvs).Data;
                            }
                        }
                    }
                    myMainSurfaceDm.outputtrimwnd_left.btnAux.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_left.btnGroup.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Visibility = Visibility.Visible;

                    if (value == 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 1.0;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 0.5;
                    }
                    else if (value == 1)
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 1.0;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 0.5;
                    }
                    else if (value == 2)
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.btnMatrix.Opacity = 1.0;
                    }
                    else
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Hidden;
                    }
                    #region Show/Hide stereo mode
                    int StateVariableIdsValue2 = 0;
                    int stereomodevalue = 0;
                    if (pressed)
                    {
                        stereomodevalue = 0; //no steromode
                    }
                    else
                    {
                        StateVariableIdsValue2 = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterAssignPointMono
                                                        + (newoutputchannel / 2);

                        myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)StateVariableIdsValue2, out mysvs);
                        stereomodevalue = ((StateVarsSwitch)mysvs).Data;
                    }

                    if (stereomodevalue > 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_left.btnStereo.Opacity = 1.0;

                        myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Visible;
                        myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = true;
                        da = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(.3)));

                        myMainSurfaceDm.inputTrimObjLeft.stereovalue = true;
                        myMainSurfaceDm.outputtrimwnd_left.StereoBus = true;
                    }
                    else
                    {
                        if (pressed)
                        {
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Visible;
                        }
                        myMainSurfaceDm.outputtrimwnd_left.btnStereo.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Collapsed;

                        myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = false;
                        myMainSurfaceDm.inputTrimObjLeft.stereovalue = false;
                        myMainSurfaceDm.outputtrimwnd_left.StereoBus = false;
                        da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                    }
                    #endregion
                }
                else
                {
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.IsEnabled = false;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Opacity = 0.3;
                    myMainSurfaceDm.outputtrimwnd_left.stckChannelModes.Visibility = Visibility.Visible;

                    myMainSurfaceDm.outputtrimwnd_left.stckAllButtons_2.Visibility = Visibility.Collapsed;

                    myMainSurfaceDm.outputtrimwnd_left.OutputTrimLargeCtrl.StereoValue_Value = false;
                    myMainSurfaceDm.inputTrimObjLeft.stereovalue = false;
                    myMainSurfaceDm.outputtrimwnd_left.StereoBus = false;
                    da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                }
                // Starts the Top animation toward whichever target da was given in the branches
                // above.
                myMainSurfaceDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, da);
                #endregion

                ecd.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.TrimCtrl, myMainSurfaceDm.outputtrimwnd_left, channelIndex, true, "");

            }
            else
            {
                #region Show/Hide select Mix bus type to channel  
                // Same split on the right: strips at MaxMixChannels and above get the bus-type and
                // stereo controls, while lower strips only see the dimmed mode stack.
                if (channelIndex >= BaseObject.MaxMixChannels)
                {
                    // Only the right window is told which channel is selected before its controls
                    // are set.
                    myMainSurfaceDm.outputtrimwnd_right.SelectedChannel = channelIndex;
                    // pressed marks an index past MaxOutputChannels within the output range. Such
                    // strips read no state variables and show neither bus-type nor stereo buttons.
                    if (newoutputchannel < BaseObject.MaxOutputChannels)
                    {
                        pressed = false;
                    }
                    else
                    {
                        pressed = true;
                    }

                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.IsEnabled = true;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Opacity = 1.0;

                    bool isodd = IsOdd(newoutputchannel);
                    // Starts at 4 so that, when no state variable is read, the final else hides
                    // the three bus-type buttons.
                    int value = 4;
                    StateVars mysvs;

                    if (pressed == false)
                    {
                        if (isodd)
                        {
                            // Pairs share one pan-point offset because 2 * (n / 2) rounds down to
                            // the even index. Output 4 reads PanPoints1 + 4 and output 5 reads
                            // PanPoints2 + 4.
                            int stateVariableIdsValue = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterPanPoints2
                                                        + 2 * (newoutputchannel / 2);

                            myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)stateVariableIdsValue, out mysvs);
                            // The looked-up state variable is cast to StateVarsSwitch, and its
                            // Data selects which bus type is highlighted.
                            value = ((StateVarsSwitch)mysvs).Data;
                        }
                        else
                        {
                            int stateVariableIdsValue = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterPanPoints1
                                                        + 2 * (newoutputchannel / 2);
                            myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)stateVariableIdsValue, out mysvs);
                            value = ((StateVarsSwitch)mysvs).Data;
                        }
                    }

                    myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Visible;
                    myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Visible;


                    // Values 0, 1 and 2 show Aux, Group or Matrix at full opacity with the other
                    // two at half. Any other value hides all three.
                    if (value == 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 1.0;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 0.5;
                    }
                    else if (value == 1)
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 1.0;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 0.5;
                    }
                    else if (value == 2)
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Opacity = 1.0;
                    }
                    else
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnAux.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnGroup.Visibility = Visibility.Hidden;
                        myMainSurfaceDm.outputtrimwnd_right.btnMatrix.Visibility = Visibility.Hidden;
                    }

                    #region Show/Hide stereo mode
                    int StateVariableIdsValue2 = 0;
                    int stereomodevalue = 0;
                    if (pressed)
                    {
                        stereomodevalue = 0; //no steromode
                    }
                    else
                    {

                        // Stereo mode is one switch per pair, so outputs 4 and 5 both read
                        // AssignPointMono + 2.
                        StateVariableIdsValue2 = (int)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.surfaceIntMasterAssignPointMono
                                                            + (newoutputchannel / 2);

                        myMainSurfaceDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)StateVariableIdsValue2, out mysvs);
                        stereomodevalue = ((StateVarsSwitch)mysvs).Data;
                    }

                    // A non-zero stereo mode shows the second button row and flags the large trim
                    // control, the trim window and inputTrimObjRight as stereo. It also swaps the
                    // target Top for the stereo position.
                    if (stereomodevalue > 0)
                    {
                        myMainSurfaceDm.outputtrimwnd_right.btnStereo.Opacity = 1.0;
                        myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Visible;
                        myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = true;

                        myMainSurfaceDm.inputTrimObjRight.stereovalue = true;
                        myMainSurfaceDm.outputtrimwnd_right.StereoBus = true;
                        da = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(.3)));
                    }
                    else
                    {
                        // In mono, the stereo button stays visible but dimmed for buses inside the
                        // output range, and is hidden for indexes past it.
                        if (pressed)
                        {
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            myMainSurfaceDm.outputtrimwnd_right.btnStereo.Visibility = Visibility.Visible;
                        }
                        myMainSurfaceDm.outputtrimwnd_right.btnStereo.Opacity = 0.5;
                        myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Collapsed;

                        myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = false;
                        myMainSurfaceDm.inputTrimObjRight.stereovalue = false;
                        myMainSurfaceDm.outputtrimwnd_right.StereoBus = false;
                        da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                    }
                    #endregion
                }
                else
                {
                    // For mix strips below MaxMixChannels, the mode stack stays visible but
                    // disabled at 0.3 opacity. Stereo state is cleared and the mono Top is used.
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.IsEnabled = false;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Opacity = 0.3;
                    myMainSurfaceDm.outputtrimwnd_right.stckChannelModes.Visibility = Visibility.Visible;

                    myMainSurfaceDm.outputtrimwnd_right.stckAllButtons_2.Visibility = Visibility.Collapsed;

                    myMainSurfaceDm.outputtrimwnd_right.OutputTrimLargeCtrl.StereoValue_Value = false;
                    myMainSurfaceDm.inputTrimObjRight.stereovalue = false;
                    myMainSurfaceDm.outputtrimwnd_right.StereoBus = false;
                    da = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.3)));
                }
                // Animates the window's Top from its current position to da's target over 0.3
                // seconds.
                myMainSurfaceDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, da);
                #endregion

                // The encoder is switched to TrimCtrl on this window and channel last, after the
                // window content has been set for the selected strip.
                ecd.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.TrimCtrl, myMainSurfaceDm.outputtrimwnd_right, channelIndex, true, "");
            }


        }

        /// <summary>
        /// Parity test that holds for every int, negatives included: -3 % 2 is -1, which is
        /// non-zero, so -3 counts as odd.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1) return true;
            if (value == 0) return false;
            return value % 2 != 0;
        }

        private delegate void UpdateOutputTrimToSelectedChannel(int selectedch);

        /// <summary>
        /// Retargets the shared EQ window. An output EQ is shifted asynchronously through
        /// UpdateEQSelectedCh. Any other EQ window makes EQSectionUp run again synchronously on
        /// that window's dispatcher.
        /// </summary>
        public void UpdateEQToSelectedIndex(int selectedchannel, int index)
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                if (myMainSurfaceDm.EQSectionDisplay.IsOutput)
                {
                    // BeginInvoke queues the shift and returns at once, so EQSectionUp, which
                    // calls here and then returns, doesn't wait for the window to move.
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.BeginInvoke(new UpdateEQToSelectedChannel(UpdateEQSelectedCh), selectedchannel, index);
                }
                else
                {
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.Invoke(() =>
                    {
                        EQSectionUp();
                    });
                }
            }
        }

        /// <summary>
        /// Typed delegate so Dispatcher.BeginInvoke can pass the channel and index as separate
        /// arguments.
        /// </summary>
        private delegate void UpdateEQToSelectedChannel(int selectedch, int index);

        /// <summary>
        /// When the output dynamics window is shown, DynamicsUp runs again synchronously for this
        /// strip. Otherwise only the window setup for selectedchannel is queued.
        /// </summary>
        public void UpdateDynamicsToSelectedIndex(int selectedchannel)
        {
            if (myMainSurfaceDm.dynextoutput != null)
            {
                if (myMainSurfaceDm.dynextoutput.IsShown)
                {
                    //close and open
                    myMainSurfaceDm.dynextoutput.Dispatcher.Invoke(() =>
                    {
                        DynamicsUp();
                    });
                }
                else
                {
                    myMainSurfaceDm.dynextoutput.Dispatcher.BeginInvoke(new UpdateDynamicsToSelectedChannel(UpdateDynamicsSelectedCh), selectedchannel);

                }
            }
        }
        private delegate void UpdateDynamicsToSelectedChannel(int selectedch);

        /// <summary>
        /// Uses the left trim window's dispatcher for strips below CurrentOutputStripIndex and the
        /// right one otherwise, then queues OutputTrimUp there. The chosen window must already
        /// exist, and OutputTrimUp still decides which side it opens.
        /// </summary>
        public void UpdateOutputTrim()
        {
            if (topctrlsclas.StripIndex < myMainSurfaceDm.LayerController.CurrentOutputStripIndex)
            {
                myMainSurfaceDm.outputtrimwnd_left.Dispatcher.BeginInvoke(new UpdateOutputTrimSelected(OutputTrimUp));
            }
            else
            {
                myMainSurfaceDm.outputtrimwnd_right.Dispatcher.BeginInvoke(new UpdateOutputTrimSelected(OutputTrimUp));
            }
        }
        private delegate void UpdateOutputTrimSelected();



        #region Events
        /// <summary>
        /// Runs on the dynamics window's dispatcher when queued by UpdateDynamicsToSelectedIndex,
        /// and points the window at the given channel.
        /// </summary>
        private void UpdateDynamicsSelectedCh(int channel)
        {
            myMainSurfaceDm.dynextoutput.DynamicsWindowSetup(channel, this);
        }
        private void OnMouseDouwnOutputTrim(object sender, MouseButtonEventArgs e)
        {
            // Clicks are ignored while cpwnd or RecallSafeWnd is shown; the same guard opens each
            // mouse handler below.
            if (myMainSurfaceDm.cpwnd.IsShown) return;
            if (myMainSurfaceDm.RecallSafeWnd.IsShown == true) return;

            OutputTrimUp();
        }

        private void OnMouseDownDynamicsOutput(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown) return;
            if (myMainSurfaceDm.RecallSafeWnd.IsShown == true) return;

            DynamicsUp();
        }
        private void OnMouseDownEQOutput(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown) return;
            if (myMainSurfaceDm.RecallSafeWnd.IsShown == true) return;
            EQSectionUp();
        }

        /// <summary>
        /// Queued by UpdateEQToSelectedIndex. It collapses the EQ settings library before shifting
        /// the window, and does nothing if the window was closed in the meantime.
        /// </summary>
        private void UpdateEQSelectedCh(int channel, int index)
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
                myMainSurfaceDm.EQSectionDisplay.ShiftToSelectedIndex(channel, index);
            }
        }

        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the key handled stops it routing any further through the element tree.
            e.Handled = true;
            var keTmp = e.Key;
        }

        #endregion

    }
}
