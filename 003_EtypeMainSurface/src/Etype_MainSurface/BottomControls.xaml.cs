/*
 * Two WPF pop-up pan controllers for a mixing surface. BottomControls is the lower part of one
 * channel strip: it shows or blanks its pan display for talkback, opens the channel settings
 * window on a name double-click, and on a pan press slides the shared extended input pan window
 * over its strip and hands the bottom encoder controller to it. OutputPanExtendedWnd does the same
 * for an output channel. It records the open output in OutPutExtWindow.Data, where 255 means none
 * is open, and refreshes assignment pans when it opens and closes. Both work through state held on
 * MainSurfaceDm, such as InputPanWnd, Outputpanwnd and the multichannel window's middlemousedown
 * flag, so that object must be assigned before any pan method runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MelriRa;
using MelriRa.GUIControls;
using LorroFen.LayerLibItem;
using Galritra.Objects;
using Etype_MainSurface;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BottomControls.xaml
    /// </summary>
    public partial class BottomControls : UserControl
    {
        private bool enableTalkBack;
        /// <summary>
        /// The CLR setter below also recolours the VCA border, but WPF bindings and animations call
        /// SetValue directly and skip that recolouring.
        /// </summary>
        public static readonly DependencyProperty ChannelOpen_Property = DependencyProperty.Register("ChannelOpen_Value", typeof(byte), typeof(BottomControlsClass));

        private double leftPosition;

        public BottomControlsClass bottomctrlclass;

        public int ChannelMode;

        public MainSurfaceDm myMainSurfaceDm;
        /// <summary>
        /// This is kept apart from BottomCtrlCl.StripIndex, which is the index PanUp actually
        /// reads.
        /// </summary>
        private int stripindex;

        /// <summary>
        /// This is the Top value that PanUp animates the input pan window to after parking it lower
        /// on screen.
        /// </summary>
        private int inputpanwndtop = 432;

        public BottomControls()
        {
            InitializeComponent();
            // The pointer is hidden while over the channel name and the pan control.
            StripeChannelName.Cursor = Cursors.None;
            LeftRightCtrl.Cursor = Cursors.None;
        }

        public byte ChannelOpen_Value
        {
            get { return (byte)GetValue(ChannelOpen_Property); }
            set
            {
                SetValue(ChannelOpen_Property, value);
                // Zero shows a lime green border and any other value shows silver.
                if (value == 0)
                {
                    VcaBorderControl.BorderBrush = Brushes.LimeGreen;
                }
                else
                {
                    VcaBorderControl.BorderBrush = Brushes.Silver;
                }
            }
        }

        public BottomControlsClass BottomCtrlCl
        {
            get { return bottomctrlclass; }
            // Assigning the object also makes it the DataContext, so the XAML bindings follow the
            // new strip object.
            set
            {
                bottomctrlclass = value;
                this.DataContext = bottomctrlclass;
            }
        }

        public double LeftPosition
        {
            get { return this.leftPosition; }
            set
            {
                this.leftPosition = value;
            }
        }

        public MainSurfaceDm MainSurfDm
        {
            get
            {
                return this.myMainSurfaceDm;
            }
            set
            {
                this.myMainSurfaceDm = value;
            }
        }

        /// <summary>
        /// PanUp sets this to true only after it has actually shown the input pan window.
        /// </summary>
        public bool PanLeftRightWndExists { get; set; }

        public int StripIndex
        {
            get { return stripindex; }
            set
            {
                stripindex = value;
            }
        }

        public void Setup_LR_LR_Display(int Mode)
        {
            // The mode is passed straight to the pan control's LR/LR status display.
            LeftRightCtrl.LRLRStatusValue = Mode;
        }

        private delegate void UpdatePanSelect();

        public bool EnableTalkBack
        {
            get { return enableTalkBack; }
            set
            {
                enableTalkBack = value;
                // When true, the blank overlays cover the pan display and the meter. Hidden,
                // rather than Collapsed, keeps their layout space when they go away.
                if (enableTalkBack)
                {
                    BlankPanDisplay.Visibility = System.Windows.Visibility.Visible;
                    BlankMeter.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    BlankPanDisplay.Visibility = System.Windows.Visibility.Hidden;
                    BlankMeter.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }


        public void ClosePanLeftRightWnd()
        {
            // OnDonePan runs only if the shared window exists, but middlemousedown is cleared
            // every time, so myMainSurfaceDm and its MyMultiChannelWindow must be set.
            if (myMainSurfaceDm.InputPanWnd != null)
            {
                myMainSurfaceDm.InputPanWnd.OnDonePan();
            }

            myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
        }

        public void UpdateXPositionOfPanLeftRight(double position)
        {
            // This closes any open input pan window; it does not move it.
            if (myMainSurfaceDm.InputPanWnd != null)
            {
                ClosePanLeftRightWnd();
            }
        }

        /// <summary>
        /// Bring up the Extended Pan Panner window
        /// </summary>
        public void PanUp()
        {
            // The whole body is skipped when there are no mix channels.
            if (BaseObject.MaxMixChannels != 0)
            {
                if (!this.LeftRightCtrl.IsControlVisible_Value)
                {
                    return;
                }

                // The pan pop-up is not opened while input dynamics or the extended output
                // dynamics are showing.
                if (myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels || myMainSurfaceDm.dynextoutput.IsShown)
                {
                    return;
                }

                // An open output pan is closed first, so that the input and output pop-ups are not
                // both up.
                if (myMainSurfaceDm.Outputpanwnd.IsShown)
                {
                    myMainSurfaceDm.Outputpanwnd.OnClickOutputPanDoneExtracted();
                }

                // Sets the encoder controller to the channel of this bottom controller
                SurfaceObject.EncoderControllerModes emode_value = SurfaceObject.EncoderControllerModes.INPUT_PAN;
                BaseObject o;
                int ch;
                // The channel for the encoder is the mapped input channel of the strip, or the
                // strip index itself for a custom strip.
                int stripnum = BottomCtrlCl.StripIndex;

                ch = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)stripnum);
                if (BottomCtrlCl.CustomStrip)
                    ch = BottomCtrlCl.StripIndex;

                // The named object must exist, because encoder_ctrl_object is used without a null
                // check further down.
                myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out o);
                EncoderCtrlObj encoder_ctrl_object = (EncoderCtrlObj)o;

                bool shift_to_left = false;

                // Check if the Extended pan panner has been created, if not create it
                if (myMainSurfaceDm.InputPanWnd == null)
                {
                    // The first call only creates the window and returns without showing it or
                    // binding the encoder, so a later PanUp is needed to bring it up.
                    myMainSurfaceDm.InputPanWnd = new LeftRightPanExtendedWnd(myMainSurfaceDm);
                    return;
                }
                else 
                {
                    myMainSurfaceDm.InputPanWnd.Show();
                    myMainSurfaceDm.InputPanWnd.IsShown = true;
                    
                    // Allow the extended pan wnd to be brought up on a new channel (de-selecting the off channel SS mode)
                    myMainSurfaceDm.InputPanWnd.PanChangedChannel();

                    // The window is given this strip control so it can refer back to the strip
                    // that opened it.
                    myMainSurfaceDm.InputPanWnd.bottomctrls = this;

                myMainSurfaceDm.InputPanWnd.Allign5171ToLeft = shift_to_left;
                
                myMainSurfaceDm.InputPanWnd.CurrentEncoderMode = emode_value; // update the encoder mode

                
                // This gives the strip's slot within a screen, stored one-based. For example, with
                // 8 slots and strip 13, 13 % 8 = 5, so LeftEncoderIndex is 6.
                int leftstriplocation = this.bottomctrlclass.StripIndex % BaseObject.NumberOfMultiChannelSlots;
                    
                myMainSurfaceDm.PanLeftRight.LeftEncoderIndex = leftstriplocation + 1;

                    int pan_offset_val = 0;
                    if (myMainSurfaceDm.CustomScreenSideIsLeft)
                    {
                        pan_offset_val = myMainSurfaceDm.ScreenOffsett;
                    }
                    // Together with the next line this reduces to index = StripIndex -
                    // LeftStripIndex + pan_offset_val. For example, with 8 slots, LeftStripIndex
                    // 16, strip 19 and no offset, left_offset_val is 16 - 0 + 8 - 19 = 5, so index
                    // is 8 - 5 = 3, the fourth slot from the left.
                    int left_offset_val = myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex - pan_offset_val + BaseObject.NumberOfMultiChannelSlots - this.bottomctrlclass.StripIndex;
                    int index = BaseObject.NumberOfMultiChannelSlots - left_offset_val;

                
                if (BottomCtrlCl.CustomStrip == true)
                {
                        // custindex is the position in the whole CurrentCustSurface list of the
                        // input-channel item whose Number matches the strip, not its position
                        // among input channels only.
                        var tempbottom = myMainSurfaceDm.CurrentCustSurface.FindAll(x => x.Type == Libitem.Types.InputChannel);
                        int custindex = myMainSurfaceDm.CurrentCustSurface.IndexOf(tempbottom.Find(x => x.Number == BottomCtrlCl.StripIndex));
                        if (myMainSurfaceDm.CustomScreenSideIsLeft)
                        {
                            // On the left screen side the window is placed by custom position
                            // alone; otherwise it is shifted right by NumberOfMultiChannelSlots -
                            // ScreenOffsett slots. Both branches, and the non-custom branch,
                            // subtract 50 pixels.
                            myMainSurfaceDm.InputPanWnd.Left = myMainSurfaceDm.MyMultiChannelWindow.Left + custindex * BaseObject.ChannelSlotWidth - 50;
                        }
                        else
                        {
                            myMainSurfaceDm.InputPanWnd.Left = myMainSurfaceDm.MyMultiChannelWindow.Left + (custindex + BaseObject.NumberOfMultiChannelSlots - myMainSurfaceDm.ScreenOffsett) * BaseObject.ChannelSlotWidth - 50;
                        }
                }
                else
                    {
                        myMainSurfaceDm.InputPanWnd.Left = myMainSurfaceDm.MyMultiChannelWindow.Left + index * BaseObject.ChannelSlotWidth - 50;
                    }




                    // The window starts low at 1585 and is animated up to inputpanwndtop over 0.1
                    // s, so it appears to slide up.
                    myMainSurfaceDm.InputPanWnd.Top = 1585;
                    myMainSurfaceDm.InputPanWnd.Topmost = true;
                    myMainSurfaceDm.InputPanWnd.Activate();

                    DoubleAnimation lAni = new DoubleAnimation(inputpanwndtop, new Duration(TimeSpan.FromSeconds(0.1)));
                    myMainSurfaceDm.InputPanWnd.BeginAnimation(Window.TopProperty, lAni);
                    myMainSurfaceDm.InputPanWnd.Topmost = true;
                }
                    
                // The large pan control takes the small control's stereo mode so both show the
                // same pan layout.
                myMainSurfaceDm.InputPanWnd.PanLeftRightLarge.StereoChannelModeValue = this.LeftRightCtrl.StereoChannelModeValue;

                // Set the encoder controller to this channels pan settings
                encoder_ctrl_object.setEncoderModes(SurfaceObject.EncoderControllerModes.PAN, myMainSurfaceDm.InputPanWnd, ch);

                PanLeftRightWndExists = true;
            }
        }

        public void UpdatePan()
        {
            // BeginInvoke queues PanUp on this control's dispatcher and returns at once, so the
            // pop-up opens later on the UI thread and callers on other threads can use it.
            Dispatcher.BeginInvoke(new UpdatePanSelect(this.PanUp));
        }

        private delegate void UpdatePanLeftRightToSelectedChannel(int selectedch, int switchselected);

        public void UpdateRes(string newresourcestring)
        {
            // FindResource throws if the key is not found. The found element is added on top of
            // the existing canvas children.
            UIElement newContent = (UIElement)FindResource(newresourcestring);
            BottomControls_Canvas.Children.Add(newContent);
        }

        private void OnBottomControlsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnLeftRightCtrlDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnMouseDownPan(object sender, MouseButtonEventArgs e)
        {
            // Pan presses are ignored while either of these two windows is showing.
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
            {
                return;
            }
            PanUp();
        }

        private void OnDoubleClickChannelRename(object sender, MouseButtonEventArgs e)
        {
            int input;

            //Don't bring them up if in talk back but off
            if (this.StripeChannelOFF.Visibility == Visibility.Visible) return;

            // On the left-hand surface, the talkback phones switch is set to 4 and its subscribers
            // are notified before the settings window opens.
            if (myMainSurfaceDm.IsThistheLefthandSurface)
            {
                StateVars svar;
                myMainSurfaceDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.SurfaceTalkBackPhones, out svar);
                ((StateVarsSwitch)svar).Data = 4;
                svar.NotifySubscriber();
            }

            input = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)bottomctrlclass.StripIndex);
            // The setup list is selected with the mapped input channel plus one, then the channel
            // settings window is launched.
            myMainSurfaceDm.channelsSetupWndMain.SelectAndSetItemByIndex(input + 1);
            myMainSurfaceDm.LaunchChannelSettingWindow(false);
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, so no key reaches handlers further along the route.
            e.Handled = true;
            Key k = e.Key;
        }
    }
  
    /// <summary>
    /// Interaction logic for OutputPanExtendedWnd.xaml
    /// </summary>
    public partial class OutputPanExtendedWnd : Window
    {
        private const int OutputPanHeight = 650; /** Height in Galritra pixels of the output pan pop-up **/
        private const int OutputPanWidth = 120; /** Width in Galritra pixels of the output pan pop-up **/
        private SurfaceObject.EncoderControllerModes currentEncoderMode;
        /// <summary>
        /// This is the off-screen Top that the window animates to when closed; it stays shown up
        /// there rather than being hidden.
        /// </summary>
        private double outputpanwndtopm = -1450;
        /// <summary>
        /// This works out to 1000 - 650 - 26 = 324. OutputWindowSetup declares a local of the same
        /// name that hides it.
        /// </summary>
        private const int outputpanwndtop = 1000 - OutputPanHeight - 26;

        private EncoderCtrlObj myHorizontalEncoderCtrlObj;
        private int m_channel;

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// dm must be a MainSurfaceDm, since the "as" casts would otherwise give null. The bottom
        /// encoder controller is looked up once here and cached.
        /// </summary>
        public OutputPanExtendedWnd(DeviceManager dm)
        {
            InitializeComponent();

            this.MyDeviceManager = dm;
            this.IsShown = false;

            BaseObject o;
            (MyDeviceManager as MainSurfaceDm).ObjectNameMap.TryGetValue("Bottom Encoder Controller", out o);
            this.myHorizontalEncoderCtrlObj = (EncoderCtrlObj)o;
        }

        public DeviceManager MyDeviceManager
        {
            get { return this.m_DeviceManager; }
            set
            {
                this.m_DeviceManager = value;
            }
        }

        public bool IsShown { get; set; }
        public int ChannelNum { get { return this.m_channel; } set { this.m_channel = value; } }
        public bool IsCustomCtrl { get; set; }

        private void LeftRightPanExtendedWnd_Loaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The previous output channel is swapped out of OutPutExtWindow.Data, where 255 means none
        /// was open. If one was open, its assignment pan is refreshed before this channel takes
        /// over. The cast to byte keeps only the low 8 bits of ChannelNum.
        /// </summary>
        public void OutputWindowSetup(int channel, string name, Point Upperval, bool IsCustom)
        {
            ChannelNum = channel;
            IsCustomCtrl = IsCustom;

            //If the assignment pan was fist open and closed and then an extended input pan is brought up run the update assignment command
            byte value = (MyDeviceManager as MainSurfaceDm).OutPutExtWindow.Data;
            (MyDeviceManager as MainSurfaceDm).OutPutExtWindow.Data = (byte)ChannelNum;

            int customloc = 0;
            if (IsCustomCtrl == true)
            {
                // For a non-custom channel customloc stays 0, and that is what gets passed to the
                // pan update calls.
                customloc = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(channel);
            }
            if (value != 255)
            {//There was an Output pan open
                ushort outputtype;
                EncoderCtrlObj.PanSwitchStates pantype;
                (MyDeviceManager as MainSurfaceDm).PanEncoders.ReturnOutputPanTypes(value, customloc, IsCustomCtrl, out outputtype, out pantype);
                (MyDeviceManager as MainSurfaceDm).PanEncoders.UpdateAssignmentSetPan((ushort)value, outputtype, true, pantype, IsCustomCtrl, customloc);
            }

            byte bustype = (MyDeviceManager as MainSurfaceDm).GetBusMode(ChannelNum);
            // Bus types 2 and 3, or a desk with no mix channels, put the large pan into matrix
            // mode.
            if ((bustype == 3) || (bustype == 2) || (BaseObject.MaxMixChannels == 0))
            {
                OutputPanLarge.MatrixModeValue = true;
            }
            else
            {
                OutputPanLarge.MatrixModeValue = false; //bus and main sends
            }

            this.IsShown = true;
            this.Show();
            // The window is shown far above the screen first, then animated into place below.
            this.Top = -2000;

                this.myHorizontalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.PAN, this, ChannelNum, true);
            this.ChannelNameText.Content = name;

            // As with inputs, this is the one-based slot on the screen.
            int leftstriplocation = ChannelNum % BaseObject.NumberOfMultiChannelSlots;
            (MyDeviceManager as MainSurfaceDm).outputPanObj.LeftEncoderIndex = leftstriplocation + 1;
            (MyDeviceManager as MainSurfaceDm).outputPanObj.IsCustom = IsCustomCtrl;
            (MyDeviceManager as MainSurfaceDm).outputPanObj.CustomLoc = customloc;

            int pan_offset_val = 0;
            if ((MyDeviceManager as MainSurfaceDm).CustomScreenSideIsLeft)
            {
                pan_offset_val = (MyDeviceManager as MainSurfaceDm).ScreenOffsett;
            }

            // Together with the next line this reduces to index = ChannelNum + MaxInputChannels -
            // LeftStripIndex + pan_offset_val. For example, with MaxInputChannels 48,
            // LeftStripIndex 50, channel 4 and no offset, index is 2.
            int left_offset_val = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.LeftStripIndex - pan_offset_val - BaseObject.MaxInputChannels + BaseObject.NumberOfMultiChannelSlots - ChannelNum;
            int index = BaseObject.NumberOfMultiChannelSlots - left_offset_val;

            // The window's bottom edge lands on Upperval.Y, so it sits just above that point.
            double outputpanwndtop = (Upperval.Y - this.Height);

            if (IsCustomCtrl == true)
            {
                var tempbottom = (MyDeviceManager as MainSurfaceDm).CurrentCustSurface.FindAll(x => x.Type != Libitem.Types.InputChannel);
                
                // Custom controls are placed by their strip position from CustomStripController,
                // using the same side rule as the input pan.
                int tempindex = customloc;
                if ((MyDeviceManager as MainSurfaceDm).CustomScreenSideIsLeft)
                {
                    this.Left = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.Left + tempindex * BaseObject.ChannelSlotWidth;
                }
                else
                {
                    this.Left = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.Left + (tempindex + BaseObject.NumberOfMultiChannelSlots - (MyDeviceManager as MainSurfaceDm).ScreenOffsett) * BaseObject.ChannelSlotWidth;
                }
            }
            else
            {
                this.Left = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.Left + index * BaseObject.ChannelSlotWidth;
            }

            DoubleAnimation lAni = new DoubleAnimation(outputpanwndtop, new Duration(TimeSpan.FromSeconds(0.1)));
            this.BeginAnimation(Window.TopProperty, lAni);
            this.Topmost = true;
        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set { this.currentEncoderMode = value; }
        }

        public void OnClickOutputPanDoneExtracted()
        {
            // Closing slides the window up to -1450 over 0.2 s and clears IsShown; it is never
            // hidden or closed.
            DoubleAnimation lAni = new DoubleAnimation(outputpanwndtopm, new Duration(TimeSpan.FromSeconds(0.2)));
            this.BeginAnimation(Window.TopProperty, lAni);
            this.IsShown = false;

            (MyDeviceManager as MainSurfaceDm).OutPutExtWindow.Data = 255;


            (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.middlemousedown = false;

            int test = 0;
            // For a custom control the assignment pan is refreshed only when the strip controller
            // exists, using its strip index. A non-custom control always refreshes, passing 0 as
            // its location.
            if (IsCustomCtrl == true)
            {

                if ((MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.CustomStripController != null)
                {
                    test = (MyDeviceManager as MainSurfaceDm).MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(ChannelNum);
                    ushort outputtype;
                    EncoderCtrlObj.PanSwitchStates pantype;
                    (MyDeviceManager as MainSurfaceDm).PanEncoders.ReturnOutputPanTypes((ushort)ChannelNum, test, IsCustomCtrl, out outputtype, out pantype);
                    (MyDeviceManager as MainSurfaceDm).PanEncoders.UpdateAssignmentSetPan((ushort)ChannelNum, outputtype, true, pantype, IsCustomCtrl, test);
                }
            }
            else
            {
                ushort outputtype;
                EncoderCtrlObj.PanSwitchStates pantype;
                (MyDeviceManager as MainSurfaceDm).PanEncoders.ReturnOutputPanTypes((ushort)ChannelNum, test, IsCustomCtrl, out outputtype, out pantype);
                (MyDeviceManager as MainSurfaceDm).PanEncoders.UpdateAssignmentSetPan((ushort)ChannelNum, outputtype, true, pantype, IsCustomCtrl, test);
            }
        }

        private void OnClickOutputPanDone(object sender, RoutedEventArgs e)
        {
            // The button handler only calls the shared close routine, so PanUp can close this
            // window the same way.
            OnClickOutputPanDoneExtracted();
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // As on the bottom strip, every key is swallowed here.
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
