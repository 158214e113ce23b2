/*
 * Runs a trim panel window for one side of the surface. There is a left and a right instance,
 * chosen by IsLeftWnd, and both are reached through MyDm. The window slides vertically when it
 * closes or switches between mono and stereo. It slides horizontally when its move buttons write
 * new offsets to MyDm.MyMultiChannelWindow, and its PropertyChanged handler then applies those
 * offsets. Eight toggle buttons open the socket-assign view for one patch kind, first loading that
 * side's patch state variables into shared fields and clearing every other assign button in both
 * windows. Bus-mode and stereo buttons turn the current strip index into a bus pair index and send
 * it to audio through MyDm, and each layout change re-applies the encoder controller's mode.
 */
#region Using directives

using Galritra;
using Galritra.Data.GalritraDataSet;
using Galritra.Objects;
using MelriRa;
using MelriRa.ConfigData;
using MelriRa.GUIControls;
using Microsoft.Expression.Drawing.Core;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
#endregion

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for OutputTrimExtendedWnd.xaml
    /// </summary>
    public partial class OutputTrimExtendedWnd : Window
    {
        #region Public_Properties
        /// <summary>
        /// Top positions that the StereoBus setter animates a window to: 270 for mono and 75 for
        /// stereo. The stereo layout, which also shows stckAllButtons_2, therefore sits 195 units
        /// higher.
        /// </summary>
        public static double outputtrimwndtop = 270;
        public static double outputtrimstereowndtop = 75;
        /// <summary>
        /// Nearly every handler and setter dereferences MyDm, so it has to be assigned before the
        /// window receives events or property sets.
        /// </summary>
        public MainSurfaceDm MyDm { get; set; }
        /// <summary>
        /// The three patch getters read whatever GetLeftPatchData or GetRightPatchData last loaded
        /// into the shared fields. They return output-side patches after the first and input-side
        /// patches after the second, and the fields stay unset until one of them runs.
        /// </summary>
        public ushort GetMainPatch
        {
            get
            {
                return ((StateVarsSwitch16)MainPatchSv).Data;
            }
        }
        public ushort GetDirectPatch
        {
            get
            {
                return ((StateVarsSwitch16)DirectPatchSv).Data;
            }
        }
        public ushort GetInsertPatch
        {
            get
            {
                return ((StateVarsSwitch16)InsertSendPatchSv).Data;
            }
        }
        #endregion
        #region Data_Members
        /// <summary>
        /// Starts at -1. No shown member of this class reads or writes it.
        /// </summary>
        public int localassignmode = -1;
        /// <summary>
        /// The encoder controller passed to the constructor. Moving the panels re-applies its mode,
        /// and closing the window asks it to find its mode again.
        /// </summary>
        Galritra.Objects.EncoderCtrlObj myVerticalEncoderCtrlObj;
        /// <summary>
        /// Starts true, yet the constructor collapses stckAllButtons_2 without consulting it. On
        /// first use, therefore, only a set to false counts as a change in StereoBus.
        /// </summary>
        private bool m_stereoBus = true;
        TopControlsOutputChannels topctrls;
        bool flipToRight = false;
        /// <summary>
        /// Shared between the two patch loaders and the assign handlers. Each handler except
        /// Left_AssignReturn reloads them before casting them to StateVarsSwitch16.
        /// </summary>
        StateVars MainPatchSv, DirectPatchSv, InsertSendPatchSv;
        #endregion
        #region Constructor
        /// <summary>
        /// Stores the encoder controller, collapses the second button stack that only the stereo
        /// layout shows, and hides the mouse cursor over the window.
        /// </summary>
        public OutputTrimExtendedWnd(Galritra.Objects.EncoderCtrlObj vertEncoderCtrlObj)
        {
            InitializeComponent();

            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
            stckAllButtons_2.Visibility = Visibility.Collapsed;

            this.Cursor = System.Windows.Input.Cursors.None;
            this.Cursor = System.Windows.Input.Cursors.None;
        }
        #endregion
        #region Public_Methods
        private int m_SelectedChannel;
        /// <summary>
        /// Stores the channel and forwards it to the socket-assign controller when one exists; with
        /// no controller the value is only kept. The ushort cast is unchecked by default, so -1
        /// arrives as 65535.
        /// </summary>
        public int SelectedChannel
        {
            get { return m_SelectedChannel; }
            set
            {
                m_SelectedChannel = value;
                if (MyDm.SocketAssignController != null)
                    MyDm.SocketAssignController.SelectedInputChannel((ushort)m_SelectedChannel);
            }
        }
        /// <summary>
        /// Selects which of MyDm's two trim objects, encoder controllers, windows and offset pairs
        /// a handler works on.
        /// </summary>
        public bool IsLeftWnd { get; set; }
        /// <summary>
        /// Gates the StereoBus layout change and bus-name updates. CloseOutputTrimExtendedWnd
        /// clears it.
        /// </summary>
        public bool IsShown { get; set; }
        private delegate void Gui_Prams_Int_Bool(int index, bool left);
        /// <summary>
        /// Only a real change of value does anything, and the layout only moves while the window is
        /// shown. A hidden window keeps the new flag but does not re-sync its buttons or position
        /// when shown later.
        /// </summary>
        public bool StereoBus
        {
            get
            {
                return m_stereoBus;
            }
            set
            {
                if (m_stereoBus != value)
                {
                    m_stereoBus = value;
                    // Both sides do the same four steps. They show or collapse the second button
                    // stack, record the flag on the side's trim object, animate the side's window
                    // in MyDm to 75 or 270 over 0.1 s, and re-apply InputTrim mode to that side's
                    // encoder controller with the trim object's current strip.
                    if (IsLeftWnd)
                    {
                        if (IsShown)
                        {
                            if (m_stereoBus)
                            {
                                this.stckAllButtons_2.Visibility = Visibility.Visible;

                                MyDm.inputTrimObjLeft.stereovalue = true;
                                BaseObject obj;
                                // The encoder controller is fetched from ObjectNameMap by its
                                // display name, not from myVerticalEncoderCtrlObj, and cast to
                                // EncoderCtrlObj before its mode is set.
                                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out obj);
                                DoubleAnimation animation2 = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(.1)));
                                MyDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, animation2);
                                ((Galritra.Objects.EncoderCtrlObj)obj).setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true);
                            }
                            else
                            {
                                this.stckAllButtons_2.Visibility = Visibility.Collapsed;

                                MyDm.inputTrimObjLeft.stereovalue = false;
                                BaseObject obj;
                                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out obj);
                                DoubleAnimation animation2 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.1)));
                                MyDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, animation2);
                                ((Galritra.Objects.EncoderCtrlObj)obj).setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true);
                            }
                        }
                    }
                    else
                    {
                        if (IsShown)
                        {
                            if (m_stereoBus)
                            {
                                this.stckAllButtons_2.Visibility = Visibility.Visible;

                                BaseObject obj;
                                // The right side looks up its own named encoder controller and
                                // animates MyDm.outputtrimwnd_right. Otherwise it matches the left
                                // branch, except that stereovalue is set after the animation
                                // starts.
                                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out obj);
                                DoubleAnimation animation2 = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(.1)));
                                MyDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, animation2);
                                MyDm.inputTrimObjRight.stereovalue = true;
                                ((Galritra.Objects.EncoderCtrlObj)obj).setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true);
                            }
                            else
                            {
                                this.stckAllButtons_2.Visibility = Visibility.Collapsed;

                                BaseObject obj;
                                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out obj);
                                DoubleAnimation animation2 = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(.1)));
                                MyDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, animation2);
                                MyDm.inputTrimObjRight.stereovalue = false;
                                ((Galritra.Objects.EncoderCtrlObj)obj).setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Write-only property. Setting it to true shifts the stereo and aux buttons and both
        /// button stacks to the opposite side through their margins; setting it to false only
        /// stores the flag and leaves the margins where they are.
        /// </summary>
        public bool FlipToRight
        {
            set
            {
                flipToRight = value;
                if (flipToRight)
                {
                    var Offset = 90;
                    // After this block both stacks share the -780 left margin and differ only in
                    // their top margins, 27 and 380.
                    btnStereo.Margin = new Thickness(-730, 0, 0, 0);
                    btnAux.Margin = new Thickness(155, 0, 0, 0);
                    Offset = -780;
                    stckAllButtons.Margin = new Thickness(Offset, 27, 0, 0);
                    stckAllButtons_2.Margin = new Thickness(Offset, 380, 0, 0);
                }
            }
        }

        /// <summary>
        /// The setter also subscribes the offset and bus-name handlers to the multichannel window's
        /// PropertyChanged. Every assignment adds both handlers again, and each added subscription
        /// runs on every notification.
        /// </summary>
        public TopControlsOutputChannels TopControlsOutputChannelsItem
        {
            get
            {
                return topctrls;
            }
            set
            {
                topctrls = value;
                MyDm.MyMultiChannelWindow.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OutputBuses_LeftPropertyChanged);
                MyDm.MyMultiChannelWindow.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.BusNamePropertyChanged);
            }
        }
        #endregion
        #region PropertyChangedHandler
        /// <summary>
        /// Responds only to "BusNameUpdated" while shown, using the top controls' strip index into
        /// BusNamesArr.
        /// </summary>
        public void BusNamePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BusNameUpdated")
            {
                // The text changes when the index is past the end of the array or the entry is
                // non-null. An in-range null entry leaves the old name. For example, with an array
                // of length 16, index 16 writes the literal "Error 005" and index 3 with a null
                // entry changes nothing.
                if (IsShown && (topctrls.topctrlsclas.StripIndex >= MainSurfaceDm.BusNamesArr.Length || MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex] != null))
                {
                    if (topctrls.topctrlsclas.StripIndex < MainSurfaceDm.BusNamesArr.Length)
                        this.BusNameText.Text_Value = MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex];
                    else
                        this.BusNameText.Text_Value = "Error 005";
                }
            }
        }
        #endregion
        #region Public_Methods
        /// <summary>
        /// Slides the window away, fixes up the neighbouring bus panel's offset, clears assign
        /// buttons, hides the socket-assign view and lets the encoder controller settle on a new
        /// mode.
        /// </summary>
        public void CloseOutputTrimExtendedWnd()
        {
            // Animates Top to -1200 over 0.2 s. Left is left as it is.
            DoubleAnimation animation2 = new DoubleAnimation(-1200, new Duration(TimeSpan.FromSeconds(.2)));
            this.BeginAnimation(Window.TopProperty, animation2);

            if (IsLeftWnd)
            {
                IsShown = false;
                // Moves the buses back only when they sit right beside the trim panel. For
                // example, with window Left 0 and OutputTrim_Width 400, buses at 400 return to 0
                // to take the trim panel's place; any other bus offset is kept.
                if (MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset == (int)MyDm.MyMultiChannelWindow.Left + (int)MyDm.MyMultiChannelWindow.OutputTrim_Width)
                {
                    MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;
                }

                // Goes through MyDm.outputtrimwnd_left, which is this window when it is the left
                // instance. Then it closes the socket-assign view, passing NotAssigned and all
                // four patch values as 0.
                MyDm.outputtrimwnd_left.UncheckAllAssignButtons();
                MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.NotAssigned, false, false, this, true, IsLeftWnd, IsLeftWnd, 0, 0, 0, 0);
            }
            else
            {
                IsShown = false;
                // Mirror of the left case measured from Left + 1920. With Left 0, OutputTrim_Width
                // 400 and OutputBuses_Width 600, buses at 920 (just left of the trim panel) move
                // out to 1320.
                if (MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)MyDm.MyMultiChannelWindow.OutputTrim_Width - (int)MyDm.MyMultiChannelWindow.OutputBuses_Width)
                {
                    MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)MyDm.MyMultiChannelWindow.OutputBuses_Width;
                }

                MyDm.outputtrimwnd_right.UncheckAllAssignButtons();
                MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.NotAssigned, false, false, this, true, IsLeftWnd, IsLeftWnd, 0, 0, 0, 0);
            }
            // Runs on both sides after IsShown is cleared, so the controller's mode lookup happens
            // with this panel marked closed.
            myVerticalEncoderCtrlObj.FindEncoderMode();
        }
        #endregion
        #region Event_Handlers
        private void OnClickDoneOutputTrim(object sender, RoutedEventArgs e)
        {
            CloseOutputTrimExtendedWnd();
        }

        /// <summary>
        /// Puts the trim panel on the outer side and the buses on the inner side by writing
        /// offsets. The PropertyChanged handler then animates the windows to them.
        /// </summary>
        private void OnMoveLeft(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd)
            {
                // Left side: trim at Left and buses at Left + this.Width. With Left 0 and Width
                // 400, that gives trim 0 and buses 400. Bus encoders are disabled, so the encoder
                // follows this window in InputTrim mode.
                MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;
                MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset + (int)this.Width;

                MyDm.AllowBusEncodersLeft = false;
                myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true);
            }
            // Uses a second if instead of else. Neither branch changes IsLeftWnd, so exactly one
            // branch runs.
            if (IsLeftWnd == false)
            {
                // Right side: with Left 0, OutputBuses_Width 600 and Width 400, trim goes to 920
                // and buses to 1320. Bus encoders are enabled, and the encoder switches to
                // InputSend only when IsBusSendInPosition(1, true) reports success in Item1.
                MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)MyDm.MyMultiChannelWindow.OutputBuses_Width - (int)this.Width;
                MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)MyDm.MyMultiChannelWindow.OutputBuses_Width;

                MyDm.AllowBusEncodersRight = true;
                var result = MyDm.IsBusSendInPosition(1, true);
                if (result.Item1)
                {
                    // Item3 and Item2 fill the slots that other calls fill with a window and a
                    // strip index.
                    myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.InputSend, result.Item3, result.Item2, true);
                }
            }
        }

        /// <summary>
        /// Reverse of OnMoveLeft: the trim panel goes to the inner side and the buses to the outer
        /// side.
        /// </summary>
        private void OnMoveRight(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd)
            {
                // Left side: with Left 0 and OutputBuses_Width 600, trim goes to 600 and buses to
                // 0. Bus encoders are enabled, and InputSend mode is applied only when
                // IsBusSendInPosition(2, true) succeeds.
                MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + (int)MyDm.MyMultiChannelWindow.OutputBuses_Width;
                MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;

                MyDm.AllowBusEncodersLeft = true;
                var result = MyDm.IsBusSendInPosition(2, true);
                if (result.Item1)
                {
                    myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.InputSend, result.Item3, result.Item2, true);
                }
            }
            else
            {
                // Right side: with Left 0, Width 400 and OutputBuses_Width 600, buses go to 920
                // and trim to 1520. Bus encoders are disabled, and the encoder returns to
                // InputTrim for this window.
                MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)this.Width - (int)MyDm.MyMultiChannelWindow.OutputBuses_Width;
                MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)this.Width;

                MyDm.AllowBusEncodersRight = false;
                myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.InputTrim, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true);
            }
        }

        /// <summary>
        /// Each window reacts only to its own side's trim offset. It animates its Left there over
        /// 100 ms and then picks which move button to show. The comparisons are exact equality on
        /// offsets and widths, so they only match positions written exactly by the move and close
        /// methods.
        /// </summary>
        private void OutputBuses_LeftPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "OutputTrim_Left_LeftOffset")
            {
                if (IsLeftWnd)
                {
                    DoubleAnimation animation2 = new DoubleAnimation((double)MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(Window.LeftProperty, animation2);

                    // Left side: trim at Left with buses left of Left hides both buttons. Trim
                    // anywhere else shows only move-left, and trim at Left with buses right of
                    // Left shows only move-right. Trim at Left with buses exactly at Left matches
                    // no branch and keeps the current visibilities.
                    if (MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset == MyDm.MyMultiChannelWindow.Left
                     && MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset < MyDm.MyMultiChannelWindow.Left)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Hidden;
                        this.ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset != MyDm.MyMultiChannelWindow.Left)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Visible;
                        this.ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset == MyDm.MyMultiChannelWindow.Left
                        && MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset > MyDm.MyMultiChannelWindow.Left)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Hidden;
                        this.ButtonMoveRight.Visibility = Visibility.Visible;
                    }
                }
            }
            if (e.PropertyName == "OutputTrim_Right_LeftOffset")
            {
                if (IsLeftWnd == false)
                {
                    DoubleAnimation animation2 = new DoubleAnimation((double)MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(Window.LeftProperty, animation2);

                    // Right side, all measured from Left + 1920. Trim at the outer edge with buses
                    // left of Left hides both buttons. Trim just left of the buses, as OnMoveLeft
                    // places it, shows only move-right. Trim at the outer edge with buses just
                    // inside it, as OnMoveRight places them, shows only move-left. Any other
                    // position keeps the current visibilities.
                    if (MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920f - MyDm.MyMultiChannelWindow.OutputTrim_Width
                     && MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset < MyDm.MyMultiChannelWindow.Left)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Hidden;
                        this.ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920f - MyDm.MyMultiChannelWindow.OutputBuses_Width - MyDm.MyMultiChannelWindow.OutputTrim_Width)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Hidden;
                        this.ButtonMoveRight.Visibility = Visibility.Visible;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920f - MyDm.MyMultiChannelWindow.OutputTrim_Width
                        && MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920f - MyDm.MyMultiChannelWindow.OutputBuses_Width - MyDm.MyMultiChannelWindow.OutputTrim_Width)
                    {
                        this.ButtonMoveLeft.Visibility = Visibility.Visible;
                        this.ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the other window's four source indicators and all eight assign buttons, skipping
        /// it when MyDm has not created it yet. The caller handles its own buttons, so together at
        /// most one assign button stays checked across both windows.
        /// </summary>
        public void ResetAssignButtons()
        {
            if (IsLeftWnd)
            {
                if (MyDm.outputtrimwnd_right != null)
                {
                    MyDm.outputtrimwnd_right.OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_right.OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_right.OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_right.OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

                    MyDm.outputtrimwnd_right.ToggleBtnAssignOutput_Left.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnDirectSendAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnInsertSendAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnReturnAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnAssignOutput_Right.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnDirectSendAssign_Right.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnInsertSendAssign_Right.IsChecked = false;
                    MyDm.outputtrimwnd_right.ToggleBtnReturnAssign_Right.IsChecked = false;
                }
            }
            else
            {
                if (MyDm.outputtrimwnd_left != null)
                {
                    MyDm.outputtrimwnd_left.OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_left.OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_left.OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
                    MyDm.outputtrimwnd_left.OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;


                    MyDm.outputtrimwnd_left.ToggleBtnAssignOutput_Left.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnDirectSendAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnInsertSendAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnReturnAssign_Left.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnAssignOutput_Right.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnDirectSendAssign_Right.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnInsertSendAssign_Right.IsChecked = false;
                    MyDm.outputtrimwnd_left.ToggleBtnReturnAssign_Right.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Clears only this window's eight assign buttons. Source indicators and the socket-assign
        /// view are left as they are.
        /// </summary>
        public void UncheckAllAssignButtons()
        {
            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
        }

        /// <summary>
        /// The 0 and 1 shortcuts give the same answers as the modulo. Negative odd values have
        /// remainder -1 and still count as odd, so IsOdd(-3) is true.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1) return true;
            if (value == 0) return false;
            else
                return value % 2 != 0;
        }

        /// <summary>
        /// Subtracting MaxMixChannels gives the position among the buses after the mix channels.
        /// Neighbouring positions share realbusindex, and odd tells them apart. For example, strip
        /// MaxMixChannels + 5 gives index 5, odd true and realbusindex 2, while +4 gives the same
        /// pair with odd false. Mode 0 is sent.
        /// </summary>
        private void OnClickSetAux(object sender, RoutedEventArgs e)
        {
            int index = 0;
            bool odd = false;
            if (IsLeftWnd)
            {
                index = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }
            else
            {
                index = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }

            // Integer division truncates toward zero, so a strip below MaxMixChannels gives a
            // negative or zero pair. For example, -1 gives 0 and -3 gives -1.
            int realbusindex = index / 2;
            MyDm.SendBusModeToAudio(realbusindex, 0, odd);
        }

        /// <summary>
        /// Same pair calculation as OnClickSetAux, but sends mode 1.
        /// </summary>
        private void OnClickSetGroup(object sender, RoutedEventArgs e)
        {
            int index = 0;
            bool odd = false;
            if (IsLeftWnd)
            {
                index = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }
            else
            {
                index = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }

            int realbusindex = index / 2;
            MyDm.SendBusModeToAudio(realbusindex, 1, odd);
        }

        /// <summary>
        /// Same pair calculation as OnClickSetAux, but sends mode 2.
        /// </summary>
        private void OnClickSetMatrix(object sender, RoutedEventArgs e)
        {
            int index = 0;
            bool odd = false;
            if (IsLeftWnd)
            {
                index = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }
            else
            {
                index = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(index);
            }

            int realbusindex = index / 2;
            MyDm.SendBusModeToAudio(realbusindex, 2, odd);
        }

        /// <summary>
        /// Returns -1 for both outputs unless a value is found. It also enables or disables
        /// stckChannelModes depending on whether the index lands on a bus, so calling it updates
        /// the UI as well as reading state.
        /// </summary>
        public void GetBusMode_StereoVal_FromIndex(int index, out int busmode, out int stereoval)
        {
            busmode = -1;
            stereoval = -1;
            Int32 inst = 0;
            // Indexes at or past MaxOutputChannels + MaxMixChannels skip the lookups and take the
            // fixed values in the else branch.
            if (index < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)
            {
                StateVars busmodesv, stereosv;
                int busindex = index - BaseObject.MaxMixChannels;
                // A strip inside the mix-channel range leaves the mode buttons visible but
                // disabled and dimmed to 0.3 opacity, and returns with both outputs still -1.
                if (busindex < 0)
                {
                    stckChannelModes.IsEnabled = false;
                    stckChannelModes.Opacity = 0.3;
                    stckChannelModes.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    stckChannelModes.IsEnabled = true;
                    stckChannelModes.Opacity = 1;
                    stckChannelModes.Visibility = Visibility.Visible;
                }
                // Each bus pair owns two consecutive mode IDs starting at 124 and one stereo ID
                // starting at 196. For example, busindex 5 is odd with pair 2, so the mode ID is
                // 125 + 4 = 129 and the stereo ID is 196 + 2 = 198; busindex 4 reads mode ID 128
                // and the same stereo ID 198.
                var isodd = IsOdd(busindex);
                inst = 0;
                var realbusindex = busindex / 2;
                if (isodd)
                {
                    inst = 125 + (realbusindex) * 2;
                }
                else
                {
                    inst = 124 + (realbusindex) * 2;
                }

                // The ID is cast to SurfaceDeviceIDs and looked up in MyDm.SvMap, and the result
                // is cast to StateVarsSwitch to read its Data.
                MyDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)(ushort)inst, out busmodesv);
                busmode = ((StateVarsSwitch)busmodesv).Data;

                inst = 196 + (realbusindex);

                MyDm.SvMap.TryGetValue((Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs)(ushort)inst, out stereosv);
                stereoval = ((StateVarsSwitch)stereosv).Data;
            }
            else
            {
                stereoval = 0;
                busmode = 3; //main bus which is always stereo and pan
            }
        }

        /// <summary>
        /// Reads the current selections from button opacity: a button at opacity 1 counts as
        /// selected. Each side computes the pair from its own trim object's strip.
        /// </summary>
        private void OnClickSetStereoBus(object sender, RoutedEventArgs e)
        {
            int index = 0;
            if (IsLeftWnd)
            {
                index = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                var realbusindex = index / 2;
                // For the odd member of a pair, the mode selected by opacity is re-sent for the
                // pair with odd set to false before the stereo setting goes out. If no mode button
                // is at opacity 1, mode 0 is sent.
                if (IsOdd(index))
                {
                    var busmode = 0;
                    if (btnAux.Opacity == 1) busmode = 0;
                    else if (btnGroup.Opacity == 1) busmode = 1;
                    else if (btnMatrix.Opacity == 1) busmode = 2;

                    MyDm.SendBusModeToAudio(realbusindex, busmode, false);
                }

                // Sends stereo mode 0 when btnStereo is at full opacity and 1 otherwise. The value
                // sent is therefore the opposite of what the button currently shows.
                if (btnStereo.Opacity == 1)
                {
                    MyDm.SendBusStereoModeToAudio(realbusindex, 0);
                }
                else
                {
                    MyDm.SendBusStereoModeToAudio(realbusindex, 1);
                }
            }
            else
            {
                index = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                var realbusindex = index / 2;
                if (IsOdd(index))
                {
                    var busmode = 0;
                    if (btnAux.Opacity == 1) busmode = 0;
                    else if (btnGroup.Opacity == 1) busmode = 1;
                    else if (btnMatrix.Opacity == 1) busmode = 2;

                    MyDm.SendBusModeToAudio(realbusindex, busmode, false);
                }

                if (btnStereo.Opacity == 1)
                {
                    MyDm.SendBusStereoModeToAudio(realbusindex, 0);
                }
                else
                {
                    MyDm.SendBusStereoModeToAudio(realbusindex, 1);
                }
            }

        }

        /// <summary>
        /// Loads the output-side patches (main mix, direct out, insert send) from this side's trim
        /// object into the shared fields. The left assign buttons call it. TryGetValue sets a field
        /// to null when the ID is absent from SvMap.
        /// </summary>
        private void GetLeftPatchData()
        {
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutMainMixPatchId, out MainPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutDirectOutPatchId, out DirectPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutInsertSendPatchId, out InsertSendPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutMainMixPatchId, out MainPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutDirectOutPatchId, out DirectPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.OutInsertSendPatchId, out InsertSendPatchSv);
            }
        }

        /// <summary>
        /// Loads the input-side patches (main mix, direct in, insert return) into the same fields,
        /// with the insert return stored in InsertSendPatchSv. The right assign buttons call it.
        /// </summary>
        private void GetRightPatchData()
        {
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InMainMixPatch, out MainPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InDirectInPatch, out DirectPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InInsertReturnPatch, out InsertSendPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InMainMixPatch, out MainPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InDirectInPatch, out DirectPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InInsertReturnPatch, out InsertSendPatchSv);
            }
        }

        /// <summary>
        /// All seven handlers from here on follow one order. They load patches, clear the other
        /// window, set this window's source indicators, close the same side's matrix extend window
        /// if shown, toggle their own button while clearing the other seven, and open or close the
        /// socket-assign view. A second click unchecks the button and so closes the view.
        /// </summary>
        private void Left_AssignOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();
            ResetAssignButtons();
            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            if (MyDm.matrixextendwnd_left?.IsShown == true)
                MyDm.matrixextendwnd_left.CloseThisExtendWnd();

            ToggleBtnAssignOutput_Left.IsChecked = !ToggleBtnAssignOutput_Left.IsChecked;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            // Argument order is: checked state, source type, stereo flag, true for the left button
            // group, then the patch being edited followed by main, direct and insert patches. For
            // output, the edited patch is the main patch itself.
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnAssignOutput_Left.IsChecked.Value, BaseObject.SocketSourceType.InputEngineOut, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Same as Left_AssignOutput, but shows only the left direct-out indicator and edits the
        /// direct patch as InputDirect.
        /// </summary>
        private void Left_AssignDirectOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();
            ResetAssignButtons();
            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            if (MyDm.matrixextendwnd_left?.IsShown == true)
                MyDm.matrixextendwnd_left.CloseThisExtendWnd();

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = !ToggleBtnDirectSendAssign_Left.IsChecked;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnDirectSendAssign_Left.IsChecked.Value, BaseObject.SocketSourceType.InputDirect, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Shows only the left send indicator and edits the insert-send patch as InputSend.
        /// </summary>
        private void Left_AssignSendOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();
            ResetAssignButtons();
            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            if (MyDm.matrixextendwnd_left?.IsShown == true)
                MyDm.matrixextendwnd_left.CloseThisExtendWnd();

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = !ToggleBtnInsertSendAssign_Left.IsChecked;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnInsertSendAssign_Left.IsChecked.Value, BaseObject.SocketSourceType.InputSend, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)InsertSendPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Reads only the return-in patch for this side and does not refresh the shared patch
        /// fields. It passes 0 for the main, direct and insert patches and shows the left send
        /// indicator.
        /// </summary>
        private void Left_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            StateVars ReturnSv;
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InReturnInPatch, out ReturnSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InReturnInPatch, out ReturnSv);
            }
            ResetAssignButtons();
            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            if (MyDm.matrixextendwnd_left?.IsShown == true)
                MyDm.matrixextendwnd_left.CloseThisExtendWnd();

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = !ToggleBtnReturnAssign_Left.IsChecked;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnReturnAssign_Left.IsChecked.Value, BaseObject.SocketSourceType.InputReturn, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)ReturnSv).Data, 0, 0, 0);
        }

        /// <summary>
        /// The right group closes MyDm.matrixextendwnd_right instead of the left one and passes
        /// false for the button-group argument. Otherwise it matches the left output handler, using
        /// input-side patches.
        /// </summary>
        private void Right_AssignOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();
            ResetAssignButtons();
            if (MyDm.matrixextendwnd_right?.IsShown == true)
                MyDm.matrixextendwnd_right.CloseThisExtendWnd();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = !ToggleBtnAssignOutput_Right.IsChecked;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnAssignOutput_Right.IsChecked.Value, BaseObject.SocketSourceType.InputEngineOut, m_stereoBus, false, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Shows only the right direct-out indicator and edits the direct-in patch as InputDirect.
        /// </summary>
        private void Right_AssignDirectOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();
            ResetAssignButtons();
            if (MyDm.matrixextendwnd_right?.IsShown == true)
                MyDm.matrixextendwnd_right.CloseThisExtendWnd();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = !ToggleBtnDirectSendAssign_Right.IsChecked;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnDirectSendAssign_Right.IsChecked.Value, BaseObject.SocketSourceType.InputDirect, m_stereoBus, false, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Shows only the right send indicator and edits the insert-return patch, stored in
        /// InsertSendPatchSv, as InputSend.
        /// </summary>
        private void Right_AssignSendOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();
            ResetAssignButtons();
            if (MyDm.matrixextendwnd_right?.IsShown == true)
                MyDm.matrixextendwnd_right.CloseThisExtendWnd();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Visible;

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = !ToggleBtnInsertSendAssign_Right.IsChecked;
            ToggleBtnReturnAssign_Right.IsChecked = false;
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnInsertSendAssign_Right.IsChecked.Value, BaseObject.SocketSourceType.InputSend, m_stereoBus, false, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)InsertSendPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Unlike Left_AssignReturn, this loads the input-side patches first so that the main,
        /// direct and insert values go along as context. All four source indicators stay collapsed.
        /// </summary>
        private void Right_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();
            ResetAssignButtons();
            if (MyDm.matrixextendwnd_right?.IsShown == true)
                MyDm.matrixextendwnd_right.CloseThisExtendWnd();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;
            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = !ToggleBtnReturnAssign_Right.IsChecked;
            StateVars ReturnSv;
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InReturnInPatch, out ReturnSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InReturnInPatch, out ReturnSv);
            }
            // The edited value passed here is the return-in patch.
            MyDm.SocketAssignController.ShowSocketAssign(ToggleBtnReturnAssign_Right.IsChecked.Value, BaseObject.SocketSourceType.InputReturn, m_stereoBus, false, this, true, IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)ReturnSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Marks every key event routed to it as handled, so later handlers on the route do not
        /// process the key unless they listen for handled events.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            var k = e.Key;
        }
        #endregion
    }
}
