/*
 * Code-behind for one of a pair of output-trim extended windows. The shared MainSurfaceDm keeps
 * both instances as outputtrimwnd_left and outputtrimwnd_right, and IsLeftWnd picks which side's
 * input-trim object, encoder controller and layout offsets each handler uses. Assigning
 * TopControlsOutputChannelsItem subscribes this window to the multi-channel window's
 * PropertyChanged, so offset changes made by the move buttons come back as Left animations and
 * button-visibility updates. The assign toggles load patch state variables into shared fields and
 * clear the opposite window's toggles before opening or closing the socket-assign panel. The
 * bus-mode buttons turn the current strip index into a bus-pair index and parity, then send them
 * to the audio side through MyDm.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Galritra.Objects;
using MelriRa.GUIControls;
using MelriRa;
using Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    public partial class OutputTrimExtendedWnd : Window
    {
        /// <summary>
        /// Vertical encoder controller handed in by the constructor. CloseOutputTrimExtendedWnd
        /// asks it to work out its mode again, and the move handlers point it at this window or at
        /// a bus-send window.
        /// </summary>
        private EncoderCtrlObj myVerticalEncoderCtrlObj;



        /// <summary>
        /// The three patch fields are filled only by GetLeftPatchData or GetRightPatchData, so they
        /// hold the left or the right half, whichever loader ran last. Until one of those runs they
        /// are unset, so the getters and the casts in the assign handlers need a load first.
        /// </summary>
        private StateVars MainPatchSv;
        private StateVars DirectPatchSv;
        private StateVars InsertSendPatchSv;

        /// <summary>
        /// Returns the 16-bit switch value of the last-loaded main-output patch state variable.
        /// Which half that is depends on whether a Left_ or a Right_ assign handler ran most
        /// recently.
        /// </summary>
        public ushort GetMainPatch
        {
            get { return ((StateVarsSwitch16)MainPatchSv).Data; }
        }

        public ushort GetDirectPatch
        {
            get { return ((StateVarsSwitch16)DirectPatchSv).Data; }
        }

        public ushort GetInsertPatch
        {
            get { return ((StateVarsSwitch16)InsertSendPatchSv).Data; }
        }

        public int localassignmode = -1;

        /// <summary>
        /// Shared data model. Nearly every setter and handler dereferences it without a null test,
        /// so it must be assigned before SelectedChannel, StereoBus, TopControlsOutputChannelsItem
        /// or any click handler is used.
        /// </summary>
        public MainSurfaceDm MyDm { get; set; } = null;

        /// <summary>
        /// Starts true and is passed to every ShowSocketAssign call as the stereo flag. Because it
        /// starts true, setting StereoBus to true on a fresh window is treated as no change.
        /// </summary>
        private bool m_stereoBus = true;
        private bool flipToRight = false;


        /// <summary>
        /// Target Top values that the StereoBus setter animates the window to: outputtrimwndtop
        /// when the bus is not stereo, outputtrimstereowndtop when it is. They are static, so
        /// changing one affects both windows of the pair.
        /// </summary>
        public static double outputtrimwndtop = 270;
        public static double outputtrimstereowndtop = 75;

        private int m_SelectedChannel = 0;

        private delegate void Gui_Prams_Int_Bool(int index, bool left);

        /// <summary>
        /// The second button stack starts collapsed even though m_stereoBus starts true. It becomes
        /// visible only when the StereoBus setter sees a change to true while the window is shown.
        /// </summary>
        public OutputTrimExtendedWnd(EncoderCtrlObj vertEncoderCtrlObj)
        {
            InitializeComponent();
            // Sauvegarder la référence du contrôleur d'encodeur vertical
            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
            stckAllButtons_2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The setter stores the value and forwards it to the socket-assign controller as a ushort,
        /// when that controller exists. A negative value wraps in the cast, for example -1 becomes
        /// 65535.
        /// </summary>
        public int SelectedChannel
        {
            get { return m_SelectedChannel; }
            set
            {
                m_SelectedChannel = value;
                if (MyDm.SocketAssignController != null)
                {
                    MyDm.SocketAssignController.SelectedInputChannel((ushort)m_SelectedChannel);
                }
            }
        }

        /// <summary>
        /// Chooses the side for every handler: the left or right input-trim object, encoder
        /// controller, window field and offset formulas.
        /// </summary>
        public bool IsLeftWnd
        {
            get;
            set;
        }

        /// <summary>
        /// Gates the StereoBus layout change and bus-name updates. CloseOutputTrimExtendedWnd
        /// clears it.
        /// </summary>
        public bool IsShown
        {
            get;
            set;
        }

        /// <summary>
        /// Applies the stereo or mono layout for this window's side. It shows or hides the second
        /// button stack, sets the side's input-trim stereovalue, and animates the side's window Top
        /// over 0.1 s. It then sets the side's named encoder controller back to
        /// OutputTrimExtendedWnd mode for the current strip.
        /// </summary>
        public bool StereoBus
        {
            get
            {
                return m_stereoBus;
            }

            set
            {
                // Assigning the current value returns without touching the layout. Only a real
                // change re-runs the animation and the encoder mode.
                if (m_stereoBus != value)
                {
                    m_stereoBus = value;

                    // When IsShown is false, the new value is only stored here and no layout or
                    // encoder change happens.
                    if (IsLeftWnd)
                    {
                        if (IsShown)
                        {
                            if (m_stereoBus)
                            {
                                stckAllButtons_2.Visibility = Visibility.Visible;

                                MyDm.inputTrimObjLeft.stereovalue = true;

                                BaseObject leftVertEncoderBase;
                                // The controller is looked up by this exact name. If the key is
                                // missing, the out value is null and the cast and setEncoderModes
                                // call below fail.
                                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out leftVertEncoderBase);

                                DoubleAnimation animation = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(0.1)));
                                // Animates MyDm.outputtrimwnd_left, the registered left instance,
                                // rather than this directly. On this branch that is expected to be
                                // the same window.
                                MyDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, animation);

                                EncoderCtrlObj leftVertEncoder = (EncoderCtrlObj)leftVertEncoderBase;
                                // Re-applies OutputTrimExtendedWnd mode after stereovalue has
                                // changed, with the left input-trim object's current strip index.
                                leftVertEncoder.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true, "");
                            }
                            else
                            {
                                stckAllButtons_2.Visibility = Visibility.Collapsed;

                                MyDm.inputTrimObjLeft.stereovalue = false;

                                BaseObject leftVertEncoderBase;
                                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out leftVertEncoderBase);

                                DoubleAnimation animation = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.1)));
                                MyDm.outputtrimwnd_left.BeginAnimation(Window.TopProperty, animation);

                                EncoderCtrlObj leftVertEncoder = (EncoderCtrlObj)leftVertEncoderBase;
                                leftVertEncoder.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true, "");
                            }
                        }
                    }
                    else
                    {
                        // Right-side version of the same steps, using the right encoder controller
                        // name, outputtrimwnd_right and inputTrimObjRight. Here the animation
                        // starts before stereovalue is set.
                        if (IsShown)
                        {
                            if (m_stereoBus)
                            {
                                stckAllButtons_2.Visibility = Visibility.Visible;
                                BaseObject rightVertEncoderBase;
                                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out rightVertEncoderBase);
                                DoubleAnimation animation = new DoubleAnimation(outputtrimstereowndtop, new Duration(TimeSpan.FromSeconds(0.1)));
                                MyDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, animation);

                                // Right Stereo
                                MyDm.inputTrimObjRight.stereovalue = true;

                                EncoderCtrlObj rightVertEncoder = (EncoderCtrlObj)rightVertEncoderBase;
                                rightVertEncoder.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true, "");
                            }
                            else
                            {
                                stckAllButtons_2.Visibility = Visibility.Collapsed;
                                BaseObject rightVertEncoderBase;
                                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out rightVertEncoderBase);
                                DoubleAnimation animation = new DoubleAnimation(outputtrimwndtop, new Duration(TimeSpan.FromSeconds(0.1)));
                                MyDm.outputtrimwnd_right.BeginAnimation(Window.TopProperty, animation);

                                // Right Stereo
                                MyDm.inputTrimObjRight.stereovalue = false;

                                EncoderCtrlObj rightVertEncoder = (EncoderCtrlObj)rightVertEncoderBase;
                                rightVertEncoder.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true, "");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Write-only. Only a true value changes anything: btnStereo, btnAux and both button stacks
        /// get fixed margins. Setting false later leaves those margins in place.
        /// </summary>
        public bool FlipToRight
        {
            set
            {
                flipToRight = value;
                if (flipToRight)
                {
                    int offset = 90;

                    btnStereo.Margin = new Thickness(-730, 0, 0, 0);
                    btnAux.Margin = new Thickness(155, 0, 0, 0);

                    // Only this value reaches the margins. The second stack uses the same left
                    // offset as the first, but sits 380 below it instead of 27.
                    offset = -780;

                    stckAllButtons.Margin = new Thickness(offset, 27, 0, 0);
                    stckAllButtons_2.Margin = new Thickness(offset, 380, 0, 0);

                }
            }
        }


        /// <summary>
        /// Set only through TopControlsOutputChannelsItem. BusNamePropertyChanged reads its
        /// topctrlsclas.StripIndex to pick the bus name.
        /// </summary>
        private TopControlsOutputChannels topctrls;
        public TopControlsOutputChannels TopControlsOutputChannelsItem
        {
            get { return topctrls; }
            set
            {
                topctrls = value;
                // Each assignment adds another subscription of both handlers, and nothing here
                // removes them. Assigning twice makes each event run the handlers twice.
                MyDm.MyMultiChannelWindow.PropertyChanged += OutputBuses_LeftPropertyChanged;
                // below is needed to set the bus name at window creation time
                MyDm.MyMultiChannelWindow.PropertyChanged += BusNamePropertyChanged;
            }
        }

        /// <summary>
        /// Reacts only to "BusNameUpdated" while shown. There are three outcomes. An index past the
        /// end of the static BusNamesArr shows "Error 005". An in-range non-null entry becomes the
        /// text. An in-range null entry leaves the text unchanged.
        /// </summary>
        public void BusNamePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BusNameUpdated")
            {
                if (IsShown)
                {
                    // The length test comes first, so the array is never indexed out of range.
                    // Example: with a 16-entry array, StripIndex 16 passes on the first clause,
                    // and StripIndex 3 with a null entry fails both clauses.
                    if (topctrls.topctrlsclas.StripIndex >= MainSurfaceDm.BusNamesArr.Length || MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex] != null)
                    {
                        if (topctrls.topctrlsclas.StripIndex < MainSurfaceDm.BusNamesArr.Length)
                        {
                            BusNameText.Text_Value = MainSurfaceDm.BusNamesArr[topctrls.topctrlsclas.StripIndex];
                        }
                        else
                        {
                            BusNameText.Text_Value = "Error 005";
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Animates Top to -1200 over 0.2 s and marks the window not shown. It moves the side's bus
        /// panel back if it was parked beside the trim panel and unchecks this side's assign
        /// toggles. It then hides the socket-assign panel, passing zero patch values, and finally
        /// calls FindEncoderMode on the vertical encoder controller once all that state is updated.
        /// </summary>
        public void CloseOutputTrimExtendedWnd()
        {
            // Animation to hide the window
            DoubleAnimation animation = new DoubleAnimation(-1200, new Duration(TimeSpan.FromSeconds(0.2)));
            this.BeginAnimation(Window.TopProperty, animation);

            if (IsLeftWnd)
            {
                IsShown = false;

                // The bus panel counts as parked when its offset equals Left + OutputTrim_Width,
                // and it is then snapped back to Left. Example: Left 0 and OutputTrim_Width 400
                // give an offset of 400, which becomes 0.
                if (MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset == (int)MyDm.MyMultiChannelWindow.Left + MyDm.MyMultiChannelWindow.OutputTrim_Width)
                {
                    MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;
                }

                // deselect all socket assign buttons
                MyDm.outputtrimwnd_left.UncheckAllAssignButtons();


                // hide
                MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.None, false, false, this,
                                                        true, IsLeftWnd, IsLeftWnd, 0, 0, 0, 0);

            }
            else
            {
                IsShown = false;
                // Right-side parking test. Example: Left 0, OutputTrim_Width 400 and
                // OutputBuses_Width 600 give 1920-400-600 = 920, and the offset then moves to
                // 1920-600 = 1320.
                if (MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputTrim_Width - MyDm.MyMultiChannelWindow.OutputBuses_Width)
                {
                    MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputBuses_Width;
                }

                // deselect all socket assign buttons
                MyDm.outputtrimwnd_right.UncheckAllAssignButtons();

                // hide
                MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.None, false, false, this,
                                                       true, IsLeftWnd, IsLeftWnd, 0, 0, 0, 0);
            }

            // redirect encoders
            myVerticalEncoderCtrlObj.FindEncoderMode();

        }


        /// <summary>
        /// The Done button closes the window through the same path as any other caller of
        /// CloseOutputTrimExtendedWnd.
        /// </summary>
        private void OnClickDoneOutputTrim(object sender, RoutedEventArgs e)
        {
            CloseOutputTrimExtendedWnd();
        }



        /// <summary>
        /// Rearranges the side's pair of panels and redirects the vertical encoder. The offsets are
        /// written to the multi-channel window, whose PropertyChanged handler below animates this
        /// window and updates the move buttons. The two if blocks test opposite values of
        /// IsLeftWnd, so exactly one runs.
        /// </summary>
        private void OnMoveLeft(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd)
            {
                // Left side: the trim panel sits at the window's Left (truncated to int) and the
                // bus panel sits directly to its right, this.Width further on.
                MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;
                MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset + (int)this.Width;

                // The trim panel now takes the encoders, so the left bus encoders are turned off
                // and the vertical encoder is set to this side's output-trim mode.
                MyDm.AllowBusEncodersLeft = false;
                myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_left, MyDm.inputTrimObjLeft.CurrentStripIndex, true, "");
            }

            if (!IsLeftWnd)
            {
                // Right side: the bus panel is pinned to the right edge and the trim panel sits
                // just left of it. Example: Left 0, OutputBuses_Width 600 and Width 400 give trim
                // 920 and buses 1320.
                MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputBuses_Width - (int)this.Width;
                MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputBuses_Width;

                // The right bus encoders are switched on. The vertical encoder is redirected only
                // when IsBusSendInPosition(1, true) reports a bus-send window in place, using the
                // window and strip index it returns.
                MyDm.AllowBusEncodersRight = true;

                // redirect encoders
                var result = MyDm.IsBusSendInPosition(1, true);
                bool isSendInPlace = result.Item1;
                int selectedstrip = result.Item2;
                Window wnd = result.Item3;
                if (isSendInPlace)
                {
                    // Uses BusSend1ExtendedWnd mode with the window and strip returned by
                    // IsBusSendInPosition. If nothing is in place, the encoder mode is left as it
                    // was.
                    myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.BusSend1ExtendedWnd, wnd, selectedstrip, true, "");
                }
            }
        }

        /// <summary>
        /// Mirror of OnMoveLeft. On the left side the bus panel moves to Left and the trim panel
        /// moves to its right. On the right side the trim panel takes the right edge with the bus
        /// panel just inside it. Encoder permission and encoder mode are swapped to match.
        /// </summary>
        private void OnMoveRight(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd)
            {
                // Example: Left 0 and OutputBuses_Width 600 give trim 600 and buses 0. The handler
                // below then sees a trim offset different from Left and shows only ButtonMoveLeft.
                MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + MyDm.MyMultiChannelWindow.OutputBuses_Width;
                MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left;

                // The left bus panel now sits at the edge, so its encoders are allowed.
                // IsBusSendInPosition is asked with 2, and the result is applied in
                // BusSend1ExtendedWnd mode.
                MyDm.AllowBusEncodersLeft = true;

                // redirect encoders
                var result = MyDm.IsBusSendInPosition(2, true);
                bool isSendInPlace = result.Item1;
                int selectedstrip = result.Item2;
                Window wnd = result.Item3;
                if (isSendInPlace)
                {
                    myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.BusSend1ExtendedWnd, wnd, selectedstrip, true, "");
                }
            }
            else
            {
                // Example: Left 0, Width 400 and OutputBuses_Width 600 give buses 920 and trim
                // 1520.
                MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)this.Width - MyDm.MyMultiChannelWindow.OutputBuses_Width;
                MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - (int)this.Width;

                // The trim panel holds the outer position here, so the right bus encoders are
                // turned off and the encoder goes to the right output-trim mode.
                MyDm.AllowBusEncodersRight = false;
                myVerticalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.OutputTrimExtendedWnd, MyDm.outputtrimwnd_right, MyDm.inputTrimObjRight.CurrentStripIndex, true, "");
            }
        }

        /// <summary>
        /// Subscribed to the multi-channel window by TopControlsOutputChannelsItem. On a change of
        /// its side's trim offset, it animates this window's Left to that offset over 100 ms. It
        /// then shows at most one move button, according to where the trim and bus panels now sit.
        /// </summary>
        private void OutputBuses_LeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "OutputTrim_Left_LeftOffset")
            {
                if (IsLeftWnd)
                {
                    DoubleAnimation animation = new DoubleAnimation(MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(Window.LeftProperty, animation);

                    // Left side. Trim at Left with buses left of Left hides both buttons. Trim
                    // away from Left shows only MoveLeft. Trim at Left with buses right of Left
                    // shows only MoveRight. Trim and buses both exactly at Left match no case and
                    // keep the current visibility. Example: after OnMoveLeft with Left 0 and Width
                    // 400, buses sit at 400 and only MoveRight shows.
                    if (MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset == MyDm.MyMultiChannelWindow.Left && (MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset < MyDm.MyMultiChannelWindow.Left))
                    {
                        ButtonMoveLeft.Visibility = Visibility.Hidden;
                        ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset != MyDm.MyMultiChannelWindow.Left)
                    {
                        ButtonMoveLeft.Visibility = Visibility.Visible;
                        ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if ((MyDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset == MyDm.MyMultiChannelWindow.Left) && (MyDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset > MyDm.MyMultiChannelWindow.Left))
                    {
                        ButtonMoveLeft.Visibility = Visibility.Hidden;
                        ButtonMoveRight.Visibility = Visibility.Visible;
                    }
                }
            }

            if (e.PropertyName == "OutputTrim_Right_LeftOffset")
            {
                if (!IsLeftWnd)
                {
                    DoubleAnimation animation = new DoubleAnimation(MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset, new Duration(TimeSpan.FromMilliseconds(100)));
                    this.BeginAnimation(Window.LeftProperty, animation);

                    // Right side, matched against OutputTrim_Width and OutputBuses_Width, while
                    // the move handlers use this.Width. Example with Left 0, trim 400 and buses
                    // 600: OnMoveLeft gives trim 920, so only MoveRight shows. OnMoveRight gives
                    // trim 1520 and buses 920, so only MoveLeft shows. Any other combination
                    // leaves the visibility unchanged.
                    if ((MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputTrim_Width) && (MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset < MyDm.MyMultiChannelWindow.Left))
                    {
                        ButtonMoveLeft.Visibility = Visibility.Hidden;
                        ButtonMoveRight.Visibility = Visibility.Hidden;
                    }
                    else if (MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputBuses_Width - MyDm.MyMultiChannelWindow.OutputTrim_Width)
                    {
                        ButtonMoveLeft.Visibility = Visibility.Hidden;
                        ButtonMoveRight.Visibility = Visibility.Visible;
                    }
                    else if ((MyDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputTrim_Width) && (MyDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset == MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.OutputBuses_Width - MyDm.MyMultiChannelWindow.OutputTrim_Width))
                    {
                        ButtonMoveLeft.Visibility = Visibility.Visible;
                        ButtonMoveRight.Visibility = Visibility.Hidden;
                    }



                }
            }
        }

        /// <summary>
        /// Acts on the opposite window of the pair, never on this one. It collapses that window's
        /// four source indicators and unchecks all eight of its assign toggles, so only one window
        /// has an assign selection active. The null tests let it run before the other window
        /// exists.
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
        /// Clears only this window's eight assign toggles. The source indicators on
        /// OutputTrimLargeCtrl are left as they are.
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
        /// Returns true for odd values. C# remainder keeps the sign, so negative odd values also
        /// count: -3 % 2 is -1, which gives true, and -4 gives false.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 1)
            {
                return true;
            }
            else if (value == 0)
            {
                return false;
            }
            else
            {
                return value % 2 != 0;
            }
        }

        /// <summary>
        /// Aux button. The strip index is made relative to the bus block by subtracting
        /// MaxMixChannels, then halved to get the pair index, and sent with mode code 0 and the
        /// parity. Example: strip MaxMixChannels+5 gives 5, pair 2, odd true.
        /// </summary>
        private void OnClickSetAux(object sender, RoutedEventArgs e)
        {
            int CurrStripIndex = 0;
            bool odd = false;

            if (IsLeftWnd)
            {
                CurrStripIndex = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }
            else
            {
                CurrStripIndex = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }

            // Integer division truncates toward zero, so both members of a pair share an index: 4
            // and 5 both give 2, and -1 gives 0.
            int index = CurrStripIndex / 2;

            MyDm.SendBusModeToAudio(index, 0, odd);
        }

        /// <summary>
        /// Same index and parity calculation as OnClickSetAux, but sends mode code 1.
        /// </summary>
        private void OnClickSetGroup(object sender, RoutedEventArgs e)
        {
            int CurrStripIndex = 0;
            bool odd = false;

            if (IsLeftWnd)
            {
                CurrStripIndex = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }
            else
            {
                CurrStripIndex = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }

            int index = CurrStripIndex / 2;
            MyDm.SendBusModeToAudio(index, 1, odd);
        }

        /// <summary>
        /// Same index and parity calculation as OnClickSetAux, but sends mode code 2.
        /// </summary>
        private void OnClickSetMatrix(object sender, RoutedEventArgs e)
        {
            int CurrStripIndex = 0;
            bool odd = false;

            if (IsLeftWnd)
            {
                CurrStripIndex = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }
            else
            {
                CurrStripIndex = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                odd = IsOdd(CurrStripIndex);
            }

            int index = CurrStripIndex / 2;
            MyDm.SendBusModeToAudio(index, 2, odd);
        }



        /// <summary>
        /// Reads a bus mode and a stereo value for a strip index, and also enables or greys out the
        /// channel-mode button stack as a side effect. Both outputs default to -1. They stay -1 for
        /// indices below MaxMixChannels, where the stack is disabled at 0.3 opacity but kept
        /// visible.
        /// </summary>
        public void GetBusMode_StereoVal_FromIndex(int index, out int busmode, out int stereoval)
        {
            busmode = -1;
            stereoval = -1;
            int svid = 0;

            // Indices at or past MaxOutputChannels + MaxMixChannels skip the state-variable
            // lookups and take the fixed values in the else branch below.
            if (index < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels))
            {
                StateVars sv;
                StateVars sv2;

                // Bus-relative index. Negative means the strip lies in the mix-channel range.
                int busidx = index - BaseObject.MaxMixChannels;

                if (busidx < 0)
                {
                    stckChannelModes.IsEnabled = false;
                    stckChannelModes.Opacity = 0.3;
                    stckChannelModes.Visibility = Visibility.Visible;
                }
                else
                {
                    stckChannelModes.IsEnabled = true;
                    stckChannelModes.Opacity = 1;
                    stckChannelModes.Visibility = Visibility.Visible;

                    bool odd = IsOdd(busidx);

                    bool itsodd = odd;

                    svid = 0;
                    // Both members of a pair map to the same leftindex, so they read the same
                    // stereo state variable. Only the bus-mode id differs by parity.
                    int leftindex = busidx / 2;

                    // Example: busidx 5 gives leftindex 2 and odd, so bus-mode id 125+4 = 129 and
                    // stereo id 196+2 = 198. busidx 4 gives 124+4 = 128 and the same 198.
                    if (itsodd)
                    {
                        svid = 125 + (leftindex * 2);
                    }
                    else
                    {
                        svid = 124 + (leftindex * 2);
                    }

                    // Both ids must exist in SvMap as StateVarsSwitch entries. A missing entry
                    // leaves the out value null, and the Data reads below then fail.
                    MyDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)svid, out sv);

                    busmode = ((StateVarsSwitch)sv).Data;

                    svid = 196 + leftindex;

                    MyDm.SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)(ushort)svid, out sv2);

                    stereoval = ((StateVarsSwitch)sv2).Data;
                }
            }
            else
            {
                stereoval = 0;
                busmode = 3; // chan
            }
        }

        /// <summary>
        /// Stereo button. For the odd member of a pair, it first sends the bus mode shown by
        /// whichever of Aux, Group or Matrix is fully opaque, checked in that order with 0 as the
        /// fallback, and sends it with parity false. For every index it then sends stereo mode 0
        /// when btnStereo is fully opaque and 1 otherwise.
        /// </summary>
        private void OnClickSetStereoBus(object sender, RoutedEventArgs e)
        {
            int CurrStripIndex = 0;
            bool odd = false;

            if (IsLeftWnd)
            {
                CurrStripIndex = MyDm.inputTrimObjLeft.CurrentStripIndex - BaseObject.MaxMixChannels;
                int index = CurrStripIndex / 2;
                odd = IsOdd(CurrStripIndex);

                // Example: a bus-relative index of 3 gives pair 1, odd. SendBusModeToAudio(1,
                // mode, false) runs before SendBusStereoModeToAudio(1, ...). An even index sends
                // only the stereo mode.
                if (odd)
                {
                    int busmodeidx = 0;
                    // Button opacity acts as the selection state here. Exactly 1 counts as
                    // selected, and the first match wins.
                    if (btnAux.Opacity == 1)
                        busmodeidx = 0;
                    else if (btnGroup.Opacity == 1)
                        busmodeidx = 1;
                    else if (btnMatrix.Opacity == 1)
                        busmodeidx = 2;
                    MyDm.SendBusModeToAudio(index, busmodeidx, false);
                }

                // Only exactly 1 counts as opaque. Any other opacity, such as 0.3, sends stereo
                // mode 1.
                if (btnStereo.Opacity == 1)
                    MyDm.SendBusStereoModeToAudio(index, 0);
                else
                    MyDm.SendBusStereoModeToAudio(index, 1);
            }
            else
            {
                // Right-side version reading inputTrimObjRight. The same odd-only bus-mode send
                // comes before the stereo send, and the same opacity tests apply.
                CurrStripIndex = MyDm.inputTrimObjRight.CurrentStripIndex - BaseObject.MaxMixChannels;
                int index = CurrStripIndex / 2;
                odd = IsOdd(CurrStripIndex);

                if (odd)
                {
                    int busmodeidx = 0;
                    if (btnAux.Opacity == 1)
                        busmodeidx = 0;
                    else if (btnGroup.Opacity == 1)
                        busmodeidx = 1;
                    else if (btnMatrix.Opacity == 1)
                        busmodeidx = 2;
                    MyDm.SendBusModeToAudio(index, busmodeidx, false);
                }

                if (btnStereo.Opacity == 1)
                    MyDm.SendBusStereoModeToAudio(index, 0);
                else
                    MyDm.SendBusStereoModeToAudio(index, 1);
            }
        }


        /// <summary>
        /// Loads the left-half (L) main-output, direct-output and send patch status variables from
        /// this side's input-trim state map into the shared patch fields.
        /// </summary>
        private void GetLeftPatchData()
        {
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.MainOutputPatchL_Status, out MainPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.DirectOutputPatchL_Status, out DirectPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.SendPatchL_Status, out InsertSendPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.MainOutputPatchL_Status, out MainPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.DirectOutputPatchL_Status, out DirectPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.SendPatchL_Status, out InsertSendPatchSv);
            }
        }

        /// <summary>
        /// Right-half (R) version of GetLeftPatchData, writing to the same three fields.
        /// </summary>
        private void GetRightPatchData()
        {
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.MainOutputPatchR_Status, out MainPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.DirectOutputPatchR_Status, out DirectPatchSv);
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.SendPatchR_Status, out InsertSendPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.MainOutputPatchR_Status, out MainPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.DirectOutputPatchR_Status, out DirectPatchSv);
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.SendPatchR_Status, out InsertSendPatchSv);
            }
        }

        /// <summary>
        /// Each assign handler runs in the same order. It loads patches, clears the opposite
        /// window, sets this window's indicators, and closes the matrix extend window if shown. It
        /// then flips its own toggle and unchecks the other seven, and finally opens or closes the
        /// socket-assign panel from that toggle's new state. A second click on the same toggle
        /// therefore hides the panel.
        /// </summary>
        private void Left_AssignOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();

            ResetAssignButtons();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            // Close the left extended Outputs Wnd
            if( MyDm.matrixextendwnd_left?.IsShown ?? false ) // use of null-conditional operator
            {
                MyDm.matrixextendwnd_left.CloseThisExtendWnd();
            }


            // Only this toggle is flipped, and the other seven are forced off, so at most one
            // assign toggle per window is ever checked.
            ToggleBtnAssignOutput_Left.IsChecked = !ToggleBtnAssignOutput_Left.IsChecked;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;

            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;

            // The fourth argument is true in all Left_ handlers and false in all Right_ handlers.
            // The ninth is the patch for the chosen source, here the main patch, followed by the
            // main, direct and send patches.
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnAssignOutput_Left.IsChecked, BaseObject.SocketSourceType.OutputBus, m_stereoBus, true, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);

        }

        /// <summary>
        /// Like Left_AssignOutput, but shows only the left direct-out indicator, uses DirectOutSend
        /// as the source type and passes the direct patch first.
        /// </summary>
        private void Left_AssignDirectOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();

            ResetAssignButtons();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            // Close the left extended Outputs Wnd
            if (MyDm.matrixextendwnd_left?.IsShown ?? false) { MyDm.matrixextendwnd_left.CloseThisExtendWnd(); }

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = !ToggleBtnDirectSendAssign_Left.IsChecked;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = false;

            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnDirectSendAssign_Left.IsChecked, BaseObject.SocketSourceType.DirectOutSend, m_stereoBus, true, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Like Left_AssignOutput, but shows only the left send indicator, uses InsertSend as the
        /// source type and passes the send patch first.
        /// </summary>
        private void Left_AssignSendOutput(object sender, MouseButtonEventArgs e)
        {
            GetLeftPatchData();

            ResetAssignButtons();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            // Close the left extended Outputs Wnd
            if (MyDm.matrixextendwnd_left?.IsShown ?? false) { MyDm.matrixextendwnd_left.CloseThisExtendWnd(); }

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = !ToggleBtnInsertSendAssign_Left.IsChecked;
            ToggleBtnReturnAssign_Left.IsChecked = false;

            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnInsertSendAssign_Left.IsChecked, BaseObject.SocketSourceType.InsertSend, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd,
                                                        ((StateVarsSwitch16)InsertSendPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Reads the left insert-return patch into a local instead of loading the shared trio. It
        /// shows the same left send indicator as the send handler, and passes zeros in place of the
        /// main, direct and send patches.
        /// </summary>
        private void Left_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            StateVars returnPatchSv;
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InsertReturnPatchL_Status, out returnPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InsertReturnPatchL_Status, out returnPatchSv);
            }

            ResetAssignButtons();

            OutputTrimLargeCtrl.DirectOutSrcLeftStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.DirectOutSrcRightStatus_Value = Visibility.Collapsed;
            OutputTrimLargeCtrl.SendSrcLeftStatus_Value = Visibility.Visible;
            OutputTrimLargeCtrl.SendSrcRightStatus_Value = Visibility.Collapsed;

            // Close the left extended Outputs Wnd
            if (MyDm.matrixextendwnd_left?.IsShown ?? false) { MyDm.matrixextendwnd_left.CloseThisExtendWnd(); }

            ToggleBtnAssignOutput_Left.IsChecked = false;
            ToggleBtnDirectSendAssign_Left.IsChecked = false;
            ToggleBtnInsertSendAssign_Left.IsChecked = false;
            ToggleBtnReturnAssign_Left.IsChecked = !ToggleBtnReturnAssign_Left.IsChecked;

            ToggleBtnAssignOutput_Right.IsChecked = false;
            ToggleBtnDirectSendAssign_Right.IsChecked = false;
            ToggleBtnInsertSendAssign_Right.IsChecked = false;
            ToggleBtnReturnAssign_Right.IsChecked = false;

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnReturnAssign_Left.IsChecked, BaseObject.SocketSourceType.Returns, m_stereoBus, true, this, true, IsLeftWnd, IsLeftWnd,
                                                        ((StateVarsSwitch16)returnPatchSv).Data, 0, 0, 0);

        }

        /// <summary>
        /// Right-half counterpart of Left_AssignOutput. It loads the R patches and closes the right
        /// matrix extend window before setting the indicators, with all four indicators collapsed.
        /// </summary>
        private void Right_AssignOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();

            ResetAssignButtons();

            // Close the right extended Outputs Wnd
            if( MyDm.matrixextendwnd_right?.IsShown ?? false) { MyDm.matrixextendwnd_right.CloseThisExtendWnd(); }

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

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnAssignOutput_Right.IsChecked, BaseObject.SocketSourceType.OutputBus, m_stereoBus, false, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Right-half direct-out assign. Only the right direct-out indicator is shown, and the
        /// direct patch is passed first.
        /// </summary>
        private void Right_AssignDirectOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();

            ResetAssignButtons();

            // Close the right extended Outputs Wnd
            if( MyDm.matrixextendwnd_right?.IsShown ?? false) { MyDm.matrixextendwnd_right.CloseThisExtendWnd(); }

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

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnDirectSendAssign_Right.IsChecked, BaseObject.SocketSourceType.DirectOutSend, m_stereoBus, false, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Right-half send assign. Only the right send indicator is shown, and the send patch is
        /// passed first.
        /// </summary>
        private void Right_AssignSendOutput(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();

            ResetAssignButtons();

            // Close the right extended Outputs Wnd
            if( MyDm.matrixextendwnd_right?.IsShown ?? false) { MyDm.matrixextendwnd_right.CloseThisExtendWnd(); }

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

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnInsertSendAssign_Right.IsChecked, BaseObject.SocketSourceType.InsertSend, m_stereoBus, false, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)InsertSendPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);
        }

        /// <summary>
        /// Unlike Left_AssignReturn, it loads the full R patch trio as well as the right
        /// insert-return patch. It passes the trio to ShowSocketAssign and leaves all four
        /// indicators collapsed.
        /// </summary>
        private void Right_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            GetRightPatchData();
            StateVars returnPatchSv;
            if (IsLeftWnd)
            {
                MyDm.inputTrimObjLeft.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InsertReturnPatchR_Status, out returnPatchSv);
            }
            else
            {
                MyDm.inputTrimObjRight.SvMap.TryGetValue(BusInputTrimObj.InputTrimSvIds.InsertReturnPatchR_Status, out returnPatchSv);
            }

            ResetAssignButtons();

            // Close the right extended Outputs Wnd
            if( MyDm.matrixextendwnd_right?.IsShown ?? false) { MyDm.matrixextendwnd_right.CloseThisExtendWnd(); }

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

            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnReturnAssign_Right.IsChecked, BaseObject.SocketSourceType.Returns, m_stereoBus, false, this, true,
                                                        IsLeftWnd, IsLeftWnd, ((StateVarsSwitch16)returnPatchSv).Data, ((StateVarsSwitch16)MainPatchSv).Data, ((StateVarsSwitch16)DirectPatchSv).Data, ((StateVarsSwitch16)InsertSendPatchSv).Data);

        }

        /// <summary>
        /// Marks every key event it receives as handled, so handlers further along the route that
        /// do not ask for handled events never see it.
        /// </summary>
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
            var _Key = e.Key;
        }

    }
}
