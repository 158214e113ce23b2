using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Galritra;
using Galritra.Objects;
using MelriRa.GUIControls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using MelriRa;
using System.Windows.Media.Animation;
using static Galritra.Objects.SurfaceObject;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for InputGainExtendedWnd.xaml
    /// </summary>
    public partial class InputGainExtendedWnd : Window
    {
        public InputGainExtendedWnd(EncoderCtrlObj vertEncoderCtrlObj)
        {
            InitializeComponent();
            myVerticalEncoderCtrlObj = vertEncoderCtrlObj;
            // No pointer is drawn over this window; input comes from the touchscreen.
            this.Cursor = Cursors.None;
            // The window is made 40 pixels taller than the 1080 given by InputGainViewboxHeight.
            this.Height = 1080 + 40;
        }

        /// <summary>
        /// Window Top for a mono channel; a stereo channel is slid to Top 0 instead.
        /// </summary>
        public const int inputgainwndtop = 273;
        bool isShown = false;
        public bool m_activated = false;
        public bool IsStereoChannel { get; set; }
        public MainSurfaceDm MyDm { get; set; }
        public bool LinkedToLeft { get; set; }
        public bool LinkedToRight { get; set; }
        public bool ActiveSelection {get; set;} = false;
        #region InputGainWndParameters
        private int m_SelectedChannel;
        /// <summary>
        /// Setting the channel also passes it to SocketAssignController. The value is cast to
        /// ushort, so a negative index wraps, for example -1 becomes 65535. Before MyDm is set,
        /// only the field changes.
        /// </summary>
        public int SelectedChannel
        {
            get
            {
                return m_SelectedChannel;
            }
            set
            {
                m_SelectedChannel = value;
                MyDm?.SocketAssignController?.SelectedInputChannel((ushort)m_SelectedChannel);
            }
        }
        public ushort LeftMainPatch { get; set; }
        public ushort LeftReturnPatch { get; set; }
        public ushort LeftSendPatch { get; set; }
        public ushort LeftDirectOutPatch { get; set; }

        public ushort RightMainPatch { get; set; }
        public ushort RightReturnPatch { get; set; }
        public ushort RightSendPatch { get; set; }
        public ushort RightDirectOutPatch { get; set; }

        /// <summary>
        /// Both setup methods write InputAB_Status, so whichever runs last decides its value.
        /// </summary>
        public void SetupLeftPatch(ushort LeftMain, ushort LeftReturn, ushort LeftSend, ushort LeftDirectOut, byte AB_Status)
        {
            LeftMainPatch = LeftMain;
            LeftReturnPatch = LeftReturn;
            LeftSendPatch = LeftSend;
            LeftDirectOutPatch = LeftDirectOut;
            InputAB_Status = AB_Status;
        }
        public void SetupRightPatch(ushort RightMain, ushort RightReturn, ushort RightSend, ushort LeftDirectOut, byte AB_Status)
        {
            RightMainPatch = RightMain;
            RightReturnPatch = RightReturn;
            RightSendPatch = RightSend;
            RightDirectOutPatch = LeftDirectOut;
            InputAB_Status = AB_Status;
        }
        public int InputGainViewboxHeight = 1080;
        public int InputGainViewboxWidth = 455;
        private bool flipToRight = false;
        public bool mainA;
        private int channelModeVal = 0;
        public int localassignmode = -1;
        bool TBchannel = false;
        byte InputAB_Status=0;

        #endregion InputGainWndParameters

        #region EncoderCtrlObj
        Galritra.Objects.SurfaceObject.EncoderControllerModes currentEncoderMode;
        public Galritra.Objects.SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get
            {
                return currentEncoderMode;
            }
            set { currentEncoderMode = value; }
        }
        #endregion EncoderCtrlObj

        #region StereoChannel
        /// <summary>
        /// While the window is hidden, this only records the value. While shown, it also shows or
        /// hides the right-hand assign column and slides the window to Top 0 for stereo or 273 for
        /// mono. The work is done on MyDm.inputgainwnd_left or inputgainwnd_right, chosen by
        /// IsLeftWnd.
        /// </summary>
        public bool StereoChannel
        {
            get
            {
                return IsStereoChannel;
            }
            set
            {
                IsStereoChannel = value;
                if (IsStereoChannel == true)
                {
                    if (IsLeftWnd == true && IsShown == true)
                    {
                        stckPanelButtonsRight.Visibility = System.Windows.Visibility.Visible;
                        MyDm.InputGainLeft.stereovalue = true;
                        BaseObject EncoderBaseObj;
                        // The controller must be present under this name; otherwise the cast gives
                        // null and the call below throws.
                        MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out EncoderBaseObj);
                        var vertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
                        vertEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, MyDm.inputgainwnd_left, MyDm.InputGainLeft.CurrentStripIndex, false);
                        var aniresize = new DoubleAnimation(0, System.TimeSpan.FromMilliseconds(100));
                        MyDm.inputgainwnd_left.BeginAnimation(Window.TopProperty, aniresize);
                    }
                    if (IsLeftWnd == false && IsShown == true)
                    {
                        stckPanelButtonsRight.Visibility = System.Windows.Visibility.Visible;
                        MyDm.InputGainRight.stereovalue = true;
                        BaseObject EncoderBaseObj;
                        MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out EncoderBaseObj);
                        var vertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
                        vertEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, MyDm.inputgainwnd_right, MyDm.InputGainRight.CurrentStripIndex, false);
                        var ani = new DoubleAnimation(0, System.TimeSpan.FromMilliseconds(100));
                        MyDm.inputgainwnd_right.BeginAnimation(Window.TopProperty, ani);
                    }
                }
                else
                {
                    if (IsLeftWnd == true && IsShown == true)
                    {
                        stckPanelButtonsRight.Visibility = System.Windows.Visibility.Hidden;
                        MyDm.InputGainLeft.stereovalue = false;
                        BaseObject EncoderBaseObj;
                        MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out EncoderBaseObj);
                        var vertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
                        vertEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, MyDm.inputgainwnd_left, MyDm.InputGainLeft.CurrentStripIndex, false);
                        // 273 matches inputgainwndtop. Keep the two equal, or mono placement will
                        // differ between this setter and ShiftToSelectedIndex.
                        var ani = new DoubleAnimation(273, System.TimeSpan.FromMilliseconds(100));
                        MyDm.inputgainwnd_left.BeginAnimation(Window.TopProperty, ani);
                    }
                    if (IsLeftWnd == false && IsShown == true)
                    {
                        stckPanelButtonsRight.Visibility = System.Windows.Visibility.Hidden;
                        MyDm.InputGainRight.stereovalue = false;
                        BaseObject EncoderBaseObj;
                        MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out EncoderBaseObj);
                        var vertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
                        vertEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, MyDm.inputgainwnd_right, MyDm.InputGainRight.CurrentStripIndex, false);
                        var ani = new DoubleAnimation(273, System.TimeSpan.FromMilliseconds(100));
                        MyDm.inputgainwnd_right.BeginAnimation(Window.TopProperty, ani);
                    }
                }

            }
        }
        public bool TalkBackSend
        {
            get
            {
                return TBchannel;
            }
            set
            {
                TBchannel = value;
                // A talkback channel hides and disables Direct, Send and Return in the left column
                // only. The left Input button stays usable.
                if (value == true)
                {
                    ToggleBtnLeftAssignSend.Opacity = 0;
                    ToggleBtnLeftAssignReturn.Opacity = 0;
                    ToggleBtnLeftAssignDirect.Opacity = 0;
                    ToggleBtnLeftAssignSend.IsEnabled = false;
                    ToggleBtnLeftAssignReturn.IsEnabled = false;
                    ToggleBtnLeftAssignDirect.IsEnabled = false;
                }
                else
                {
                    ToggleBtnLeftAssignSend.Opacity = 1;
                    ToggleBtnLeftAssignReturn.Opacity = 1;
                    ToggleBtnLeftAssignDirect.Opacity = 1;
                    ToggleBtnLeftAssignSend.IsEnabled = true;
                    ToggleBtnLeftAssignReturn.IsEnabled = true;
                    ToggleBtnLeftAssignDirect.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Setter only. true shifts the assign buttons, title and mode buttons into the flipped
        /// layout. false restores the margins written in the XAML, so keep the two in step.
        /// </summary>
        public bool FlipToRight
        {
            set
            {
                flipToRight = value;
                if (flipToRight == true)
                {
                    stckAllButtons.Margin = new Thickness(-790, 100, 0, 0);
                    stckTitle.Margin = new Thickness(221, 0, -228, 0);
                    stckChannelModes.Margin = new Thickness(-218, 6, 0, 0);
                }
                else
                {
                    stckAllButtons.Margin = new Thickness(-115, 100, 0, 0);
                    stckTitle.Margin = new Thickness(0, 0, 0, 0);
                    stckChannelModes.Margin = new Thickness(11, 6, 0, 0);
                }
            }
        }
        private bool isLeftWnd = false;
        public bool IsLeftWnd
        {
            get
            {
                return isLeftWnd;
            }
            set
            {
                isLeftWnd = value;
            }
        }
        TopControls topctrls;
        public TopControls TopControlsItem
        {
            get
            {
                return topctrls;
            }
            set
            {
                topctrls = value;
                // Each assignment adds another pair of subscriptions, so the handlers run once for
                // every assignment made. MyDm and its MyMultiChannelWindow must be set before this
                // property.
                this.MyDm.MyMultiChannelWindow.PropertyChanged += InputGain_LeftPropertyChanged;
                topctrls.PropertyChanged += InputGain_StereoPropertyChanged;
            }
        }
        EncoderCtrlObj myVerticalEncoderCtrlObj;
        public EncoderCtrlObj VertEncoderCtrlObjItem
        {
            get
            {
                return myVerticalEncoderCtrlObj;
            }
            set
            {
                myVerticalEncoderCtrlObj = value;
            }
        }
        #endregion StereoChannel

        #region Show/Hide
        /// <summary>
        /// Hiding always unchecks the assign toggles through UncheckAllAssignButtons.
        /// </summary>
        public bool IsShown
        {
            get
            {
                return isShown;
            }
            set
            {
                isShown = value;
                if (!isShown)
                {
                    UncheckAllAssignButtons();
                }
            }
        }
        /// <summary>
        /// Its signature matches InputGain_LeftPropertyChangedExtracted, so that method can be
        /// queued with BeginInvoke.
        /// </summary>
        private delegate void Gui_UpdateGainWindowDelegate(System.ComponentModel.PropertyChangedEventArgs e, MainSurfaceDm Dm);
        #endregion Show/Hide

        #region WindowPositions
        /// <summary>
        /// Runs on the UI thread. It slides this window to its new offset and picks the move and
        /// Null Mic buttons. The choice depends on whether the window is at its outer edge and
        /// whether a bus window is shown on its side.
        /// </summary>
        private void InputGain_LeftPropertyChangedExtracted(System.ComponentModel.PropertyChangedEventArgs e, MainSurfaceDm Dm)
        {
            if (e.PropertyName == "LeftWndInputGainOffset" && IsLeftWnd == true)
            {
                // The slide runs only while this side's window is shown, but the buttons below are
                // recomputed either way.
                if (MyDm.inputgainwnd_left.IsShown == true)
                {
                    var ani = new DoubleAnimation((double)this.MyDm.MyMultiChannelWindow.LeftWndInputGainOffset, System.TimeSpan.FromMilliseconds(100));
                    this.BeginAnimation(Window.LeftProperty, ani);
                }
                // All four edge buttons are hidden first and only the needed ones are shown again,
                // so every branch ends with a consistent set.
                NullMicButtonLeft.Visibility = System.Windows.Visibility.Hidden;
                NullMicButtonRight.Visibility = System.Windows.Visibility.Hidden;
                ButtonMoveLeft.Visibility = System.Windows.Visibility.Hidden;
                ButtonMoveRight.Visibility = System.Windows.Visibility.Hidden;
                // The offset differs from MultiChannelWindow.Left only when this window is not at
                // the outer screen edge. In that case Move Left is offered and Null Mic goes in
                // the right-hand slot.
                if (this.MyDm.MyMultiChannelWindow.LeftWndInputGainOffset != (int)this.MyDm.MyMultiChannelWindow.Left)
                {
                    ButtonMoveLeft.Visibility = System.Windows.Visibility.Visible;
                    // The Null Mic buttons appear only when HeadAmpConsoleMode is 1, ConsoleMode
                    // is 2 and MicTracking is 1. Otherwise both stay hidden by the reset above.
                    if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                    {
                        NullMicButtonLeft.Visibility = System.Windows.Visibility.Hidden;
                        NullMicButtonRight.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    if (MyDm.busextendwnd_left?.IsShown == true)
                    {
                        ButtonMoveLeft.Visibility = System.Windows.Visibility.Hidden;
                        ButtonMoveRight.Visibility = System.Windows.Visibility.Visible;
                        if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                        {
                            NullMicButtonLeft.Visibility = System.Windows.Visibility.Visible;
                            NullMicButtonRight.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    else
                    {
                        ButtonMoveLeft.Visibility = System.Windows.Visibility.Hidden;
                        ButtonMoveRight.Visibility = System.Windows.Visibility.Hidden;
                        if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                        {
                            NullMicButtonLeft.Visibility = System.Windows.Visibility.Visible;
                            NullMicButtonRight.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                }
            }
            if (e.PropertyName == "RightWndInputGainOffset" && IsLeftWnd == false)
            {
                if (Dm.inputgainwnd_right.IsShown == true)
                {
                    var ani = new DoubleAnimation((double)this.MyDm.MyMultiChannelWindow.RightWndInputGainOffset, System.TimeSpan.FromMilliseconds(100));
                    this.BeginAnimation(Window.LeftProperty, ani);
                }
                NullMicButtonLeft.Visibility = System.Windows.Visibility.Hidden;
                NullMicButtonRight.Visibility = System.Windows.Visibility.Hidden;
                ButtonMoveLeft.Visibility = System.Windows.Visibility.Hidden;
                ButtonMoveRight.Visibility = System.Windows.Visibility.Hidden;
                // The right window is at its outer edge when its offset equals the right edge of
                // the 1920-wide span minus the window width. With MultiChannelWindow.Left 0 and a
                // 455-wide window, that is 0 + 1920 - 455 = 1465. The width comes from
                // inputgainwnd_left; the XAML gives every instance a width of 455.
                if (this.MyDm.MyMultiChannelWindow.RightWndInputGainOffset != (int)this.MyDm.MyMultiChannelWindow.Left + 1920 - (int)this.MyDm.inputgainwnd_left.Width)
                {
                    ButtonMoveLeft.Visibility = System.Windows.Visibility.Hidden;
                    ButtonMoveRight.Visibility = System.Windows.Visibility.Visible;
                    if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                    {
                        NullMicButtonLeft.Visibility = System.Windows.Visibility.Visible;
                        NullMicButtonRight.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    if (MyDm.busextendwnd_right?.IsShown == true)
                    {
                        ButtonMoveLeft.Visibility = System.Windows.Visibility.Visible;
                        ButtonMoveRight.Visibility = System.Windows.Visibility.Hidden;
                        if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                        {
                            NullMicButtonLeft.Visibility = System.Windows.Visibility.Hidden;
                            NullMicButtonRight.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        if (Dm.HeadAmpConsoleMode == 1 && Dm.ConsoleMode == 2 && Dm.MicTracking == 1)
                        {
                            NullMicButtonLeft.Visibility = System.Windows.Visibility.Hidden;
                            NullMicButtonRight.Visibility = System.Windows.Visibility.Visible;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Handler for MyMultiChannelWindow.PropertyChanged. The left/right role change is applied
        /// at once on the raising thread. The layout work is queued through the dispatcher when the
        /// event is raised off the UI thread, and then runs after this handler returns.
        /// </summary>
        public void InputGain_LeftPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ChangeInputGainRightToLeft" && IsLeftWnd == false)
            {
                IsLeftWnd = true;
            }
            if (e.PropertyName == "ChangeInputGainLeftToRight" && IsLeftWnd == true)
            {
                IsLeftWnd = false;
            }
            if (this.Dispatcher.CheckAccess())
            {       //do UI Thread work here
                InputGain_LeftPropertyChangedExtracted(e, MyDm);
                return;
            }
            else
            {
                // e and MyDm are passed as arguments, matching Gui_UpdateGainWindowDelegate.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new Gui_UpdateGainWindowDelegate(InputGain_LeftPropertyChangedExtracted), e, MyDm);
            }
        }
        public void InputGain_StereoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Order matters here. The assign toggles and the channel idents on both sides are cleared
        /// before SelectedChannel changes, so no earlier assignment carries into the new channel.
        /// The strip data is reset to 0 before the encoder shifts to the new strip.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex, bool isleft, bool isstereo)
        {
            InputGainLarge.StereoChannelModeValue = isstereo;
            // The encoder controller is found by name. If the name is missing from ObjectNameMap,
            // the cast yields null and the call to it below throws.
            BaseObject EncoderBaseObj;
            if (isleft == true)
            {
                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out EncoderBaseObj);
            }
            else
            {
                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out EncoderBaseObj);
            }
            ResetAssignButtons();
            MyDm.InputGainLeft?.ClearAllChannelIdent(0);
            MyDm.InputGainRight?.ClearAllChannelIdent(0);
            SelectedChannel = selectedindex;
            EncoderCtrlObj VertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
            VertEncoderCtrlObj.ShiftStripData(0);
            VertEncoderCtrlObj.ShiftToStrip(selectedindex, false);
            if (isstereo == true)
            {
                stckPanelButtonsRight.Visibility = System.Windows.Visibility.Visible;
                var ani = new DoubleAnimation(0, System.TimeSpan.FromSeconds(0.2));
                this.BeginAnimation(Window.TopProperty, ani);
            }
            else
            {
                stckPanelButtonsRight.Visibility = System.Windows.Visibility.Hidden;
                var ani = new DoubleAnimation(inputgainwndtop, System.TimeSpan.FromSeconds(0.2));
                this.BeginAnimation(Window.TopProperty, ani);
            }
            // Strips come in pairs, two per channel, so the stereo mode is looked up at
            // selectedindex / 2: strip 7 is channel 3.
            if (MyDm.I_O_MappingObj.GetStereoMode((ushort)(selectedindex / 2)) == ChannelModeStatusFlags.Channel_TalkBack)
            {
                TalkBackSend = true;
            }
            else
            {
                TalkBackSend = false;
            }
        }

        /// <summary>
        /// Moves the encoder controller to the strip only. Unlike ShiftToSelectedIndex, it leaves
        /// the assign toggles, channel idents and SelectedChannel as they are.
        /// </summary>
        public void ShiftToStrip(bool isleftpart, int stripindex)
        {
            BaseObject EncoderBaseObj;
            if (isleftpart == true)
            {
                MyDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out EncoderBaseObj);
            }
            else
            {
                MyDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out EncoderBaseObj);
            }
            EncoderCtrlObj VertEncoderCtrlObj = EncoderBaseObj as EncoderCtrlObj;
            VertEncoderCtrlObj.ShiftToStrip(stripindex, false);
        }
        /// <summary>
        /// Hides the window by sliding it to ExtendedIO_OffscreenTop; the window itself is never
        /// closed, because ClosingWindow cancels every close. This side's input gain width is set
        /// to 0. If a bus window is open on this side, it moves to the outer edge this window gives
        /// up.
        /// </summary>
        public void CloseInputGainExtendedWnd()
        {
            if (IsLeftWnd)
            {
                // This side no longer has an input gain window holding the encoders, so bus
                // encoders are allowed again.
                this.MyDm.AllowBusEncodersLeft = true;
                this.MyDm.MyMultiChannelWindow.LeftInputGainWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.LeftBusWndWidth > 0)
                {

                    // With the input gain window gone, the bus window takes the outer edge: its
                    // offset becomes MultiChannelWindow.Left.
                    MyDm.MyMultiChannelWindow.LeftWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left;
                }
                if (MyDm.inputgainwnd_left != null)
                {
                    var ani = new DoubleAnimation(MainScreen.ExtendedIO_OffscreenTop, System.TimeSpan.FromSeconds(0.2));
                    this.BeginAnimation(Window.TopProperty, ani);
                    this.MyDm.MyMultiChannelWindow.LeftInputGainWndWidth = 0;
                    this.MyDm.inputgainwnd_left.IsShown = false;
                    this.MyDm.inputgainwnd_left.UncheckAllAssignButtons();
                    // The link flag is cleared before the test below, so the test only sees
                    // whether the other side still holds a socket assignment. If neither side
                    // does, the socket-assign panel is closed; otherwise the other input gain
                    // window is made Topmost.
                    MyDm.SocketAssignController.IsLinkedToLeft = false;
                    if (MyDm.SocketAssignController?.SocketAssignWnd.IsShown == true)
                    {
                        if ((MyDm.SocketAssignController.IsLinkedToLeft == false) && (MyDm.SocketAssignController.IsLinkedToRight == false))
                        {
                            ResetAssignButtons();
                            MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.SRC_NONE, false, false, this, this.Is_A_Selected, this.IsLeftWnd, this.IsLeftWnd, 0);
                        }
                        else
                        {
                            MyDm.inputgainwnd_right.Topmost = true;
                        }
                    }
                }
                // The hidden left window is parked at the left edge of the span.
                MyDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left;
            }
            else
            {

                this.MyDm.AllowBusEncodersRight = true;
                this.MyDm.MyMultiChannelWindow.RightInputGainWndWidth = 0;
                if (MyDm.MyMultiChannelWindow.RightBusWndWidth > 0)
                {

                    // Outer edge for the right bus window. With Left 0 and a bus width of 455, 0 +
                    // 1920 - 455 = 1465.
                    MyDm.MyMultiChannelWindow.RightWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightBusWndWidth;
                }
                var ani = new DoubleAnimation(MainScreen.ExtendedIO_OffscreenTop, System.TimeSpan.FromSeconds(0.2));
                this.BeginAnimation(Window.TopProperty, ani);
                this.MyDm.MyMultiChannelWindow.RightInputGainWndWidth = 0;
                this.MyDm.inputgainwnd_right.IsShown = false;
                this.MyDm.inputgainwnd_right.UncheckAllAssignButtons();
                // Cleared before the test below for the same reason as on the left side.
                MyDm.SocketAssignController.IsLinkedToRight = false;
                if (MyDm.inputgainwnd_right != null)
                {
                    if ((MyDm.SocketAssignController?.SocketAssignWnd?.IsShown == true))
                    {
                        if ((MyDm.SocketAssignController.IsLinkedToLeft == false) && (MyDm.SocketAssignController.IsLinkedToRight == false))
                        {
                            MyDm.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.SRC_NONE, false, false, this, this.Is_A_Selected, IsLeftWnd, IsLeftWnd, 0);
                        }
                        else
                        {
                            MyDm.inputgainwnd_left.Topmost = true;
                        }
                    }
                }
                // The hidden right window is parked at Left + 1920, the right end of the span.
                MyDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920;
            }
            this.MyDm.MyMultiChannelWindow.middlemousedown = false;
            // The encoder mode is worked out last, after the Allow flags and offsets above are
            // updated.
            myVerticalEncoderCtrlObj.FindEncoderMode();
        }
        private void OnClickDoneInputGain(object sender, RoutedEventArgs e)
        {
            CloseInputGainExtendedWnd();
        }
        /// <summary>
        /// Swaps the input gain and bus windows on one side. The window that ends up at the outer
        /// screen edge takes the encoders. On the left side the input gain window moves outward; on
        /// the right side the bus window does.
        /// </summary>
        private void OnMoveLeft(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd == true)
            {
                this.MyDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left;
                this.MyDm.MyMultiChannelWindow.LeftWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + MyDm.MyMultiChannelWindow.LeftInputGainWndWidth;
                this.MyDm.AllowBusEncodersLeft = false;
                // The input gain window now holds the outer edge, so bus encoders are blocked and
                // the encoders drive this channel.
                myVerticalEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, this, SelectedChannel, false);
            }
            else
            {
                // Nothing moves unless a right bus window is open (width above 0).
                if ((MyDm.MyMultiChannelWindow.RightBusWndWidth) > 0)
                {
                    // Example: Left 0 and both widths 455 put the input gain window at 1920 - 455
                    // - 455 = 1010 and the bus window at 1465.
                    this.MyDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightBusWndWidth - MyDm.MyMultiChannelWindow.RightInputGainWndWidth;
                    this.MyDm.MyMultiChannelWindow.RightWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightBusWndWidth;
                    this.MyDm.AllowBusEncodersRight = true;
                    // Item1 reports whether a bus window was found. Item3 and Item2 are then
                    // passed on as the window and index. If Item1 is false, the encoders are left
                    // as they are.
                    Tuple<bool, int, Window> busindex = MyDm.IsBusSendInPosition(1, false);
                    if (busindex.Item1 == true)
                    {
                        myVerticalEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControl, busindex.Item3, busindex.Item2, false);
                    }
                }
            }
        }
        /// <summary>
        /// The mirror of OnMoveLeft. On the left side the bus window moves to the outer edge and
        /// takes the encoders; on the right side the input gain window does.
        /// </summary>
        private void OnMoveRight(object sender, MouseButtonEventArgs e)
        {
            if (IsLeftWnd == true)
            {
                // Nothing moves unless a left bus window is open (width above 0).
                if ((MyDm.MyMultiChannelWindow.LeftBusWndWidth) > 0)
                {
                    int currentoffset = this.MyDm.MyMultiChannelWindow.LeftWndInputGainOffset;
                    this.MyDm.MyMultiChannelWindow.LeftWndBusOffset = currentoffset;
                    // The bus window takes the current input gain offset and the input gain window
                    // shifts right by the bus width. Example: input gain at 0 with a 455-wide bus
                    // gives bus at 0 and input gain at 455.
                    this.MyDm.MyMultiChannelWindow.LeftWndInputGainOffset = currentoffset + MyDm.MyMultiChannelWindow.LeftBusWndWidth;
                    this.MyDm.AllowBusEncodersLeft = true;
                    Tuple<bool, int, Window> busindex = MyDm.IsBusSendInPosition(2, false);
                    if (busindex.Item1 == true)
                    {
                        myVerticalEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControl, busindex.Item3, busindex.Item2, false);
                    }
                }
            }
            else
            {
                // Example: Left 0 and both widths 455 put the bus window at 1010 and the input
                // gain window at 1465.
                this.MyDm.MyMultiChannelWindow.RightWndBusOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightBusWndWidth - MyDm.MyMultiChannelWindow.RightInputGainWndWidth;
                this.MyDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)MyDm.MyMultiChannelWindow.Left + 1920 - MyDm.MyMultiChannelWindow.RightInputGainWndWidth;
                this.MyDm.AllowBusEncodersRight = false;
                myVerticalEncoderCtrlObj.setEncoderModes(Galritra.Objects.SurfaceObject.EncoderControllerModes.AuxSendControlStereo, this, SelectedChannel, false);
            }
        }
        #endregion WindowPositions

        #region AssignToggleButtonLogic
        /// <summary>
        /// Copies the other window's eight toggle states into this one; the other window is left
        /// unchanged. If otherwindow is null, every IsChecked here is set to null rather than
        /// false.
        /// </summary>
        public void SwapAssignButtons(InputGainExtendedWnd otherwindow)
        {
            ToggleBtnLeftAssignInput.IsChecked = otherwindow?.ToggleBtnLeftAssignInput.IsChecked;
            ToggleBtnLeftAssignDirect.IsChecked = otherwindow?.ToggleBtnLeftAssignDirect.IsChecked;
            ToggleBtnLeftAssignSend.IsChecked = otherwindow?.ToggleBtnLeftAssignSend.IsChecked;
            ToggleBtnLeftAssignReturn.IsChecked = otherwindow?.ToggleBtnLeftAssignReturn.IsChecked;
            ToggleRightAssignInput.IsChecked = otherwindow?.ToggleRightAssignInput.IsChecked;
            ToggleBtnRightAssignDirect.IsChecked = otherwindow?.ToggleBtnRightAssignDirect.IsChecked;
            ToggleBtnRightAssignSend.IsChecked = otherwindow?.ToggleBtnRightAssignSend.IsChecked;
            ToggleBtnRightAssignReturn.IsChecked = otherwindow?.ToggleBtnRightAssignReturn.IsChecked;
        }
        /// <summary>
        /// ActiveSelection is only set to true here. A false result leaves it unchanged; only
        /// ResetAssignButtons clears it.
        /// </summary>
        public bool TestforSelectedAssign()
        {
            if (ToggleBtnLeftAssignInput.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnLeftAssignDirect.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnLeftAssignSend.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnLeftAssignReturn.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleRightAssignInput.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnRightAssignDirect.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnRightAssignSend.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            if (ToggleBtnRightAssignReturn.IsChecked == true)
            {
                ActiveSelection = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears all eight toggles, ActiveSelection, and the four direct-out and send markers on
        /// InputGainLarge.
        /// </summary>
        public void ResetAssignButtons()
        {
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            ActiveSelection = false;
            InputGainLarge.DirectOutSrcLeftStatus_Value = Visibility.Hidden;
            InputGainLarge.DirectOutSrcRightStatus_Value = Visibility.Hidden;
            InputGainLarge.SendSrcLeftStatus_Value = Visibility.Hidden;
            InputGainLarge.SendSrcRightStatus_Value = Visibility.Hidden;
        }
        /// <summary>
        /// Clears five toggles: left Input, Return and Send, and right Input and Send. The Direct
        /// toggles, the right Return toggle, ActiveSelection and the markers are left as they are.
        /// </summary>
        public void UncheckAllAssignButtons()
        {
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
        }
        public int ChannelModeVal
        {
            get { return channelModeVal; }
            set
            {
                channelModeVal = value;
                // Mode codes: 0 highlights Mono; 1, 7 and 8 highlight Linked; 2, 5 and 6 highlight
                // Stereo. Any other value is stored but leaves the buttons as they were.
                if (channelModeVal == 0)
                {
                    btnMono.Opacity = 1;
                    btnMono.Foreground = Brushes.White;
                    btnLinked.Opacity = 0.5;
                    btnLinked.Foreground = Brushes.White;
                    btnStereo.Opacity = 0.5;
                    btnStereo.Foreground = Brushes.White;
                }
                else if (channelModeVal == 7 || channelModeVal == 8 || channelModeVal == 1)
                {
                    btnMono.Opacity = 0.5;
                    btnMono.Foreground = Brushes.White;
                    btnLinked.Opacity = 1;
                    btnLinked.Foreground = Brushes.White;
                    btnStereo.Opacity = 0.5;
                    btnStereo.Foreground = Brushes.White;
                }
                else if (channelModeVal == 5 || channelModeVal == 6 || channelModeVal == 2)
                {
                    btnMono.Opacity = 0.5;
                    btnMono.Foreground = Brushes.White;
                    btnLinked.Opacity = 0.5;
                    btnLinked.Foreground = Brushes.White;
                    btnStereo.Opacity = 1;
                    btnStereo.Foreground = Brushes.White;
                }
            }
        }
        #endregion AssignToggleButtonLogic

        #region ToggleButtonEvents
        /// <summary>
        /// Two strips per channel, so strip 7 is channel 3. Mono sends mode 0, Linked sends 1 and
        /// Stereo sends 2, read from this side's CurrentStripIndex.
        /// </summary>
        private void OnClickMono(object sender, RoutedEventArgs e)
        {
            int StripIndex = 0;
            if (IsLeftWnd)
            {
                StripIndex = MyDm.InputGainLeft.CurrentStripIndex;
            }
            else
            {
                StripIndex = MyDm.InputGainRight.CurrentStripIndex;
            }
            int channelindex = StripIndex / 2;
            MyDm.SendChannelModeToAudio(channelindex, 0);
        }

        private void OnClickLinked(object sender, RoutedEventArgs e)
        {
            int StripIndex = 0;
            if (IsLeftWnd)
            {
                StripIndex = MyDm.InputGainLeft.CurrentStripIndex;
            }
            else
            {
                StripIndex = MyDm.InputGainRight.CurrentStripIndex;
            }

            int channelindex = StripIndex / 2;
            MyDm.SendChannelModeToAudio(channelindex, 1);
        }

        private void OnClickStereo(object sender, RoutedEventArgs e)
        {
            int StripIndex = 0;
            if (IsLeftWnd)
            {
                StripIndex = MyDm.InputGainLeft.CurrentStripIndex;
            }
            else
            {
                StripIndex = MyDm.InputGainRight.CurrentStripIndex;
            }
            int channelindex = StripIndex / 2;
            MyDm.SendChannelModeToAudio(channelindex, 2);
        }
        private void ClosingWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Logger.Write(string.Format("Trying to Close Windows {0}", this.Name));
            // Every close request is logged and cancelled. The window is hidden instead by
            // CloseInputGainExtendedWnd, which moves it off screen.
            e.Cancel = true;
        }
        #endregion ToggleButtonEvents

        #region Window Control
        public bool Is_A_Selected { get; set; } = false;
        /// <summary>
        /// A Data value of 0 in the column's AB status (InputGain_LeftAB_Status unless the right
        /// column passes InputGain_RightAB_Status) means A is selected; any other value means it is
        /// not. The state var must be a StateVarsSwitch.
        /// </summary>
        void getChannelStatus(InputGainObj.InputGainSvIds abStatus = InputGainObj.InputGainSvIds.InputGain_LeftAB_Status)
        {
            StateVars myStateVar;

            (IsLeftWnd ? MyDm.InputGainLeft : MyDm.InputGainRight).SvMap.TryGetValue(abStatus, out myStateVar);
            if (((StateVarsSwitch)myStateVar).Data == 0)
                Is_A_Selected = true;
            else
                Is_A_Selected = false;
        }
        /// <summary>
        /// The socket-assign controller works from its own copies of the eight patches, so this
        /// must run before each ShowSocketAssign.
        /// </summary>
        void CopyAssignedInputs()
        {
            MyDm.SocketAssignController.LeftMainPatch =  LeftMainPatch;
            MyDm.SocketAssignController.LeftDirectOutPatch = LeftDirectOutPatch;
            MyDm.SocketAssignController.LeftReturnPatch = LeftReturnPatch;
            MyDm.SocketAssignController.LeftSendPatch = LeftSendPatch;

            MyDm.SocketAssignController.RightDirectOutPatch = RightDirectOutPatch;
            MyDm.SocketAssignController.RightMainPatch = RightMainPatch;
            MyDm.SocketAssignController.RightReturnPatch = RightReturnPatch;
            MyDm.SocketAssignController.RightSendPatch = RightSendPatch;
        }
        /// <summary>
        /// All eight assign handlers follow the same steps. Each reads this slot's current routing
        /// value from this side's InputGainObj and resets the other window's toggles, so only one
        /// assign toggle is lit across both windows. It then marks this side as linked, sets the
        /// direct-out and send markers, closes a bus window on any side whose input gain window is
        /// shown, and refreshes Is_A_Selected. Finally it flips its own toggle, clears the other
        /// seven, copies the patches, and opens or closes the socket-assign panel to match. These
        /// handlers run on PreviewMouseDown, so they act on press.
        /// </summary>
        private void Left_AssignInput(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus();
            ToggleBtnLeftAssignInput.IsChecked = !ToggleBtnLeftAssignInput.IsChecked;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            // The fourth argument is true for left-column buttons and false for right-column ones.
            // The value read above must be a StateVarsSwitch16.
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnLeftAssignInput.IsChecked, BaseObject.SocketSourceType.SRC_INPUT, IsStereoChannel, true, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data, 0, 0,0);
        }
        private void Left_AssignDirect(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.DirectOut_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.DirectOut_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus();
            ToggleBtnLeftAssignDirect.IsChecked = !ToggleBtnLeftAssignDirect.IsChecked;
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            // Direct uses SRC_UNKNOWN as its source type; Send uses SRC_FLEXIAUX_PRE and Return
            // uses SRC_FLEXIAUX_POST.
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnLeftAssignDirect.IsChecked, BaseObject.SocketSourceType.SRC_UNKNOWN, IsStereoChannel, true, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data, 0, 0,0);
        }
        private void Left_AssignSend(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Send_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Send_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus();
            ToggleBtnLeftAssignSend.IsChecked = !ToggleBtnLeftAssignSend.IsChecked;
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnLeftAssignSend.IsChecked, BaseObject.SocketSourceType.SRC_FLEXIAUX_PRE, IsStereoChannel, true, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data, 0, 0,0);
        }
        private void Left_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.InsertReturn_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.InsertReturn_AudioPatch_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus();
            ToggleBtnLeftAssignReturn.IsChecked = !ToggleBtnLeftAssignReturn.IsChecked;
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            // These four lines reach both windows without a null test, so inputgainwnd_left and
            // inputgainwnd_right must both exist when Return is pressed.
            MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
            MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
            MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
            MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnLeftAssignReturn.IsChecked, BaseObject.SocketSourceType.SRC_FLEXIAUX_POST, IsStereoChannel, true, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data, 0, 0,0);
        }
        /// <summary>
        /// A bus window is closed only on a side whose input gain window is shown. Its IsShown is
        /// cleared before CloseBusExtendedWnd runs.
        /// </summary>
        private void CloseExtenedBusWindows()
        {
            if ((MyDm.busextendwnd_left?.IsShown == true))
            {
                if ((MyDm.inputgainwnd_left?.isShown == true))
                {
                    MyDm.busextendwnd_left.IsShown = false;
                    MyDm.busextendwnd_left.CloseBusExtendedWnd();
                }
            }
            if ((MyDm.busextendwnd_right?.IsShown == true))
            {
                if ((MyDm.inputgainwnd_right?.isShown == true))
                {
                    MyDm.busextendwnd_right.IsShown = false;
                    MyDm.busextendwnd_right.CloseBusExtendedWnd();
                }
            }
        }
        private void Right_AssignInput(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus(InputGainObj.InputGainSvIds.InputGain_RightAB_Status);
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = !ToggleRightAssignInput.IsChecked;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleRightAssignInput.IsChecked, BaseObject.SocketSourceType.SRC_INPUT, IsStereoChannel, false, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data,0,0,0);
        }
        private void Right_AssignDirect(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.DirectOut_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.DirectOut_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Visible;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus(InputGainObj.InputGainSvIds.InputGain_RightAB_Status);
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = !ToggleBtnRightAssignDirect.IsChecked;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnRightAssignDirect.IsChecked, BaseObject.SocketSourceType.SRC_UNKNOWN, IsStereoChannel, false, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data,0,0,0);
       }
        private void Right_AssignSend(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Send_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Send_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Visible;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus(InputGainObj.InputGainSvIds.InputGain_RightAB_Status);

            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = !ToggleBtnRightAssignSend.IsChecked;
            ToggleBtnRightAssignReturn.IsChecked = false;
            CopyAssignedInputs();
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnRightAssignSend.IsChecked, BaseObject.SocketSourceType.SRC_FLEXIAUX_PRE, IsStereoChannel, false, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data,0,0,0);

        }
        private void Right_AssignReturn(object sender, MouseButtonEventArgs e)
        {
            StateVars SelectedChannelForInput;
            if (IsLeftWnd)
            {
                MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Return_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                LinkedToLeft = true;
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_left.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            else
            {
                MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Return_AudioPatchRight_Status, out SelectedChannelForInput);
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                LinkedToRight = true;
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.DirectOutSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcLeftStatus_Value = System.Windows.Visibility.Hidden;
                    MyDm.inputgainwnd_right.InputGainLarge.SendSrcRightStatus_Value = System.Windows.Visibility.Hidden;
                }
            }
            CloseExtenedBusWindows();
            getChannelStatus(InputGainObj.InputGainSvIds.InputGain_RightAB_Status);
            ToggleBtnLeftAssignInput.IsChecked = false;
            ToggleBtnLeftAssignDirect.IsChecked = false;
            ToggleBtnLeftAssignSend.IsChecked = false;
            ToggleBtnLeftAssignReturn.IsChecked = false;
            ToggleRightAssignInput.IsChecked = false;
            ToggleBtnRightAssignDirect.IsChecked = false;
            ToggleBtnRightAssignSend.IsChecked = false;
            ToggleBtnRightAssignReturn.IsChecked = !ToggleBtnRightAssignReturn.IsChecked;
            CopyAssignedInputs();
            MyDm.SocketAssignController.ShowSocketAssign((bool)ToggleBtnRightAssignReturn.IsChecked, BaseObject.SocketSourceType.SRC_FLEXIAUX_POST, IsStereoChannel, false, this, Is_A_Selected, LinkedToLeft, LinkedToRight, ((StateVarsSwitch16)SelectedChannelForInput).Data,0,0,0);
        }
        /// <summary>
        /// Moves the checked states between columns. true pulls the right column into the left;
        /// false pushes the left column into the right. Copying must come before clearing, or the
        /// states are lost.
        /// </summary>
        public void CheckAssignTogglesForStereo(bool isLeft)
        {
            if (isLeft)
            {
                ToggleBtnLeftAssignInput.IsChecked = ToggleRightAssignInput.IsChecked;
                ToggleBtnLeftAssignDirect.IsChecked = ToggleBtnRightAssignDirect.IsChecked;
                ToggleBtnLeftAssignSend.IsChecked = ToggleBtnRightAssignSend.IsChecked;
                ToggleBtnLeftAssignReturn.IsChecked = ToggleBtnRightAssignReturn.IsChecked;
                ToggleRightAssignInput.IsChecked = false;
                ToggleBtnRightAssignDirect.IsChecked = false;
                ToggleBtnRightAssignSend.IsChecked = false;
                ToggleBtnRightAssignReturn.IsChecked = false;
            }
            else
            {
                ToggleRightAssignInput.IsChecked = ToggleBtnLeftAssignInput.IsChecked;
                ToggleBtnRightAssignDirect.IsChecked = ToggleBtnLeftAssignDirect.IsChecked;
                ToggleBtnRightAssignSend.IsChecked = ToggleBtnLeftAssignSend.IsChecked;
                ToggleBtnRightAssignReturn.IsChecked = ToggleBtnLeftAssignReturn.IsChecked;
                ToggleBtnLeftAssignInput.IsChecked = false;
                ToggleBtnLeftAssignDirect.IsChecked = false;
                ToggleBtnLeftAssignSend.IsChecked = false;
                ToggleBtnLeftAssignReturn.IsChecked = false;
            }
        }
        void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key is marked handled at the preview stage, so no control in this window
            // receives key input.
            e.Handled = true;
        }
        /* Mic null amp, Left and Right */
        private void ReNullMicAmp(object sender, RoutedEventArgs e)
        {
            // Both Null Mic buttons share this handler. It writes the selected input or inputs to
            // MicAutoNullMode and then flashes the pressed button. The sender must be a Button
            // with an x:Name, because the storyboard finds its target by name.
            StateVars SelectedChannel,SelectedChannelRight;
            Button name = (Button)sender;
            ushort buttonpress = 0;
            if (StereoChannel == false)
            {
                if (IsLeftWnd)
                {
                    MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannel);
                }
                else
                {
                    MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannel);
                }
                // Inputs 1 to 64 go in the low byte as the input number itself, because the -1 and
                // the +1 cancel out: Data 5 gives 5. A value outside 1 to 128, such as 0, writes
                // nothing to MicAutoNullMode.
                if (((StateVarsSwitch16)SelectedChannel).Data >= 1 && ((StateVarsSwitch16)SelectedChannel).Data <= 64)
                {
                    buttonpress = (ushort)((((StateVarsSwitch16)SelectedChannel).Data - 1));
                    buttonpress += 1;
                    MyDm.MicAutoNullMode = buttonpress;
                }
                else if (((StateVarsSwitch16)SelectedChannel).Data >= 65 && ((StateVarsSwitch16)SelectedChannel).Data <= 128)
                {
                    // Inputs 65 to 128 go in the high byte, counted from 1. For example, Data 70
                    // gives (70 - 65 + 1) << 8 = 6 << 8 = 1536 (0x0600), with the low byte zero.
                    buttonpress = (ushort)(((((StateVarsSwitch16)SelectedChannel).Data - 65)+1) << 8);
                    MyDm.MicAutoNullMode = buttonpress;
                }
            }
            else
            {
                if (IsLeftWnd)
                {
                    MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannel);
                    MyDm.InputGainLeft.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatchRight_Status, out SelectedChannelRight);
                }
                else
                {
                    MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatch_Status, out SelectedChannel);
                    MyDm.InputGainRight.SvMap.TryGetValue(InputGainObj.InputGainSvIds.Main_AudioPatchRight_Status, out SelectedChannelRight);
                }
                if (((StateVarsSwitch16)SelectedChannel).Data >= 1 && ((StateVarsSwitch16)SelectedChannel).Data <= 64)
                {
                    buttonpress = (ushort)((((StateVarsSwitch16)SelectedChannel).Data - 1));
                    buttonpress += 1;
                    MyDm.MicAutoNullMode = buttonpress;
                }
                else if (((StateVarsSwitch16)SelectedChannel).Data >= 65 && ((StateVarsSwitch16)SelectedChannel).Data <= 128)
                {
                    buttonpress = (ushort)(((((StateVarsSwitch16)SelectedChannel).Data - 65)+1) << 8);
                    MyDm.MicAutoNullMode = buttonpress;
                }
                // The right input is handled after the left, so MicAutoNullMode is written twice,
                // left first. If only one side is in 1 to 128, only that side is written.
                if (((StateVarsSwitch16)SelectedChannelRight).Data >= 1 && ((StateVarsSwitch16)SelectedChannelRight).Data <= 64)
                {
                    buttonpress = (ushort)((((StateVarsSwitch16)SelectedChannelRight).Data - 1));
                    buttonpress += 1;
                    MyDm.MicAutoNullMode = buttonpress;
                }
                else if (((StateVarsSwitch16)SelectedChannelRight).Data >= 65 && ((StateVarsSwitch16)SelectedChannelRight).Data <= 128)
                {
                    buttonpress = (ushort)(((((StateVarsSwitch16)SelectedChannelRight).Data - 65)+1) << 8);
                    MyDm.MicAutoNullMode = buttonpress;
                }
            }
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            System.TimeSpan duration = System.TimeSpan.FromMilliseconds(2000);
            System.TimeSpan durationdown = System.TimeSpan.FromMilliseconds(10);
            System.Windows.Media.Animation.DoubleAnimation animationup = new System.Windows.Media.Animation.DoubleAnimation { From = 0.0, To = 1.0, Duration = new Duration(duration) };
            System.Windows.Media.Animation.DoubleAnimation animationdn = new System.Windows.Media.Animation.DoubleAnimation { From = 1.0, To = 0.0, Duration = new Duration(durationdown) };
            Storyboard.SetTargetName(animationdn, name.Name);
            Storyboard.SetTargetProperty(animationdn, new PropertyPath(UIElement.OpacityProperty));
            storyboard.Children.Add(animationdn);
            // The first Begin runs only the 10 ms fade to 0. The 2 s fade-up is then added to the
            // same storyboard, and the second Begin restarts it with both Opacity animations
            // starting from time zero.
            storyboard.Begin(name);
            Storyboard.SetTargetName(animationup, name.Name);
            Storyboard.SetTargetProperty(animationup, new PropertyPath(UIElement.OpacityProperty));
            storyboard.Children.Add(animationup);
            storyboard.Begin(name);
        }
        #endregion Window Control
    }
}
