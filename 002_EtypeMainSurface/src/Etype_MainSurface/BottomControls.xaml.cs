/*
 * A WPF user control for the bottom section of one channel strip. It tints the VCA border from the
 * channel-open value, shows blanking overlays while talkback is on, opens the channel settings
 * window on a rename double-click, and drives the floating input pan window. A mouse down on the
 * pan area, or UpdatePan through the dispatcher, runs PanUp. PanUp checks its guard conditions,
 * then creates, or else positions, animates and binds, the input pan window that lives on the
 * shared MainSurfaceDm. MainSurfDm and BottomCtrlCl must be assigned before any pan or rename
 * handler runs, because those handlers dereference both without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using MelriRa;
using MelriRa.GUIControls;
using LorroFen;
using System.Windows.Threading;
using StateVariablesIds = Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BottomControls.xaml
    /// </summary>
    public partial class BottomControls : UserControl
    {
        /// <summary>
        /// Data object for the strip. Assigning the field directly skips the DataContext update
        /// that the BottomCtrlCl setter performs.
        /// </summary>
        public BottomControlsClass bottomctrlclass;

        public MainSurfaceDm myMainSurfaceDm;

        /// <summary>
        /// Final Top the input pan window animates to after PanUp places it at 1585.
        /// </summary>
        private int inputpanwndtop = 432;

        public static readonly DependencyProperty ChannelOpen_Property =
           DependencyProperty.Register("ChannelOpen_Value", typeof(byte), typeof(BottomControlsClass));

        public byte ChannelOpen_Value
        {
            get { return (byte)GetValue(ChannelOpen_Property); }
            // The brush only changes when the value goes through this CLR setter: 0 gives
            // LimeGreen, any other byte gives Silver. A binding or a direct SetValue on the
            // property updates the value but leaves the border brush unchanged.
            set
            {
                SetValue(ChannelOpen_Property, value);
                if ( value == 0)
                {
                    VcaBorderControl.BorderBrush = Brushes.LimeGreen;
                }
                else
                {
                    VcaBorderControl.BorderBrush = Brushes.Silver;
                }
            }
        }

        public int ChannelMode = 0;

        private bool enableTalkBack = false;

        public BottomControls()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting this also makes the object the control's DataContext, so the XAML bindings
        /// resolve against it.
        /// </summary>
        public BottomControlsClass BottomCtrlCl
        {
            get
            {
                return bottomctrlclass;
            }
            set
            {
                bottomctrlclass = value;
                DataContext = bottomctrlclass;
            }
        }

        private double leftPosition;
        public double LeftPosition
        {
            get
            {
                return leftPosition;
            }
            set
            {
                leftPosition = value;
            }
        }


        public MainSurfaceDm MainSurfDm
        {
            get
            {
                return myMainSurfaceDm;
            }
            set
            {
                myMainSurfaceDm = value;
            }
        }

        /// <summary>
        /// PanUp sets this to true after it positions the window. Nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool PanLeftRightWndExists { get; set; }

        private int stripindex;
        public int StripIndex
        {
            get { return stripindex; }
            set { stripindex = value; }
        }

        /// <summary>
        /// set the LR/LR status of the left right control
        /// </summary>
        /// <param name="Mode"></param>
        public void Setup_LR_LR_Display(int Mode)
        {
            this.LeftRightCtrl.LRLRStatusValue = Mode;
        }

        /// <summary>
        /// whether talkback is enabled or not
        /// </summary>
        public bool EnableTalkBack
        {
            get
            {
                return enableTalkBack;
            }
            set
            {
                enableTalkBack = value;
                // Hidden, rather than Collapsed, keeps the layout space of the pan display and
                // meter overlays when talkback is off.
                if (enableTalkBack)
                {
                    this.BlankPanDisplay.Visibility = Visibility.Visible;
                    this.BlankMeter.Visibility = Visibility.Visible;

                }
                else
                {
                    this.BlankPanDisplay.Visibility = Visibility.Hidden;
                    this.BlankMeter.Visibility = Visibility.Hidden;
                }
            }
        }


        /// <summary>
        /// method to kill our pan/lr extended window
        /// </summary>
        public void ClosePanLeftRightWnd()
        {
            // OnDonePan runs only when a pan window exists, but middlemousedown on the
            // multichannel window is cleared in every case.
            if (this.myMainSurfaceDm.InputPanWnd != null)
            {
                this.myMainSurfaceDm.InputPanWnd.OnDonePan();
            }
            myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
        }

        /// <summary>
        /// close pan, as the user switched to a different input
        /// </summary>
        /// <param name="position"></param>
        public void UpdateXPositionOfPanLeftRight(double position)
        {
            // The position argument is not used: a strip change only closes an open pan window.
            if (myMainSurfaceDm.InputPanWnd != null)
            {
                ClosePanLeftRightWnd();
            }
        }

        /// <summary>
        ///  first check to see if the floating pan exists. If so, then build the pan for the currently selected channels
        /// </summary>
        public void PanUp()
        {
            // With no mix channels configured, PanUp does nothing.
            if (BaseObject.MaxMixChannels != 0)
            {
                // Pan does not open while the strip's left/right control is hidden, or while input
                // dynamics or the extended output dynamics are showing.
                if (!LeftRightCtrl.IsControlVisible_Value) return;

                if (this.myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels)
                    return;

                if (this.myMainSurfaceDm.dynextoutput.IsShown)
                    return;

                // An open output pan window is dismissed first, so it does not stay up alongside
                // the input pan.
                if (this.myMainSurfaceDm.Outputpanwnd.IsShown)
                {
                    this.myMainSurfaceDm.Outputpanwnd.OnClickOutputPanDoneExtracted();
                }
                SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.EncoderModePan;
                int stripindex = this.BottomCtrlCl.StripIndex;
                // The strip index is mapped to an input channel. Custom strips skip the mapping
                // and use the strip index itself as the channel.
                int channel = this.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)stripindex);
                if (this.BottomCtrlCl.CustomStrip)
                {
                    channel = this.BottomCtrlCl.StripIndex;
                }
                BaseObject tmpobject;
                this.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out tmpobject);
                EncoderCtrlObj tmpECobj = (EncoderCtrlObj)tmpobject;
                bool Allign5171ToLeft = false;

                // On the first call the window is only constructed. Showing, positioning and
                // encoder binding happen only on a call where the window already exists.
                if (this.myMainSurfaceDm.InputPanWnd == null)
                {
                    this.myMainSurfaceDm.InputPanWnd = new LeftRightPanExtendedWnd(this.myMainSurfaceDm);
                }
                else
                {
                    this.myMainSurfaceDm.InputPanWnd.Show();
                    this.myMainSurfaceDm.InputPanWnd.IsShown = true;
                    this.myMainSurfaceDm.InputPanWnd.PanChangedChannel();
                    this.myMainSurfaceDm.InputPanWnd.bottomctrls = this;
                    this.myMainSurfaceDm.InputPanWnd.Allign5171ToLeft = Allign5171ToLeft;
                    this.myMainSurfaceDm.InputPanWnd.CurrentEncoderMode = currentEncoderMode;
                    // Gives a 1-based encoder index inside the visible bank. For example, with 8
                    // slots and StripIndex 10, the result is 10 % 8 + 1 = 3.
                    int LeftEncoderIndex = ((bottomctrlclass.StripIndex) % (BaseObject.NumberOfMultiChannelSlots)) + 1;
                   this.myMainSurfaceDm.PanLeftRight.LeftEncoderIndex = LeftEncoderIndex;
                    int ScreenOffset = 0;
                    if (this.myMainSurfaceDm.CustomScreenSideIsLeft)
                        ScreenOffset = this.myMainSurfaceDm.ScreenOffsett;
                    // These two lines reduce to slotPos = StripIndex - LeftStripIndex +
                    // ScreenOffset. For example, with LeftStripIndex 8, no offset, 8 slots and
                    // StripIndex 10: z = 16 - 10 = 6 and slotPos = 8 - 6 = 2.
                    int z = (this.myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex - ScreenOffset + BaseObject.NumberOfMultiChannelSlots) - this.bottomctrlclass.StripIndex;
                    int slotPos = BaseObject.NumberOfMultiChannelSlots - z;
                    if (this.BottomCtrlCl.CustomStrip)
                    {
                        // For a custom strip, the slot is the position in the full custom surface
                        // list of the master-channel item whose Number equals the strip index.
                        List<LayerLibItem.Libitem> ss_ = this.myMainSurfaceDm.CurrentCustSurface.FindAll(x => x.Type == LayerLibItem.Libitem.Types.MasterChannel);
                        int slij = this.myMainSurfaceDm.CurrentCustSurface.IndexOf(ss_.Find(x => x.Number == BottomCtrlCl.StripIndex));
                        if (this.myMainSurfaceDm.CustomScreenSideIsLeft)
                        {
                            this.myMainSurfaceDm.InputPanWnd.Left = this.myMainSurfaceDm.MyMultiChannelWindow.Left + (slij * BaseObject.ChannelSlotWidth) - 50;
                        }
                        else
                        {
                            // On the right-hand screen the custom slot is shifted by the slot
                            // count minus the screen offset. For example, slij 2, 8 slots and an
                            // offset of 4 give slot 6. Both branches subtract 50 px from the
                            // computed left edge.
                            this.myMainSurfaceDm.InputPanWnd.Left = this.myMainSurfaceDm.MyMultiChannelWindow.Left + ((slij + BaseObject.NumberOfMultiChannelSlots) - this.myMainSurfaceDm.ScreenOffsett) * BaseObject.ChannelSlotWidth - 50;
                        }
                    }
                    else
                    {
                        this.myMainSurfaceDm.InputPanWnd.Left = this.myMainSurfaceDm.MyMultiChannelWindow.Left + (slotPos * BaseObject.ChannelSlotWidth) - 50;
                    }

                    // The window starts low at 1585 and slides up to inputpanwndtop over 0.1 s.
                    this.myMainSurfaceDm.InputPanWnd.Top = 1585;
                    this.myMainSurfaceDm.InputPanWnd.Topmost = true;
                    this.myMainSurfaceDm.InputPanWnd.Activate();
                    DoubleAnimation animation = new DoubleAnimation(inputpanwndtop, new Duration(TimeSpan.FromSeconds(.1)));
                    this.myMainSurfaceDm.InputPanWnd.BeginAnimation(Window.TopProperty, animation);
                    this.myMainSurfaceDm.InputPanWnd.Topmost = true;
                    // The large pan control takes its stereo mode from the strip's small
                    // left/right control.
                    this.myMainSurfaceDm.InputPanWnd.PanLeftRightLarge.StereoChannelModeValue = LeftRightCtrl.StereoChannelModeValue;
                    // Points the bottom encoder controller at this window and channel in PanLR
                    // mode.
                    tmpECobj.setEncoderModes(SurfaceObject.EncoderControllerModes.EncoderModePanLR, this.myMainSurfaceDm.InputPanWnd, channel, false, "");
                    PanLeftRightWndExists = true;
                }
            }
        }

        /// <summary>
        /// method to update our pan window when a user changes pan
        /// </summary>
        /// <param name="selectedch"></param>
        /// <param name="switchselected"></param>
        private delegate void UpdatePanLeftRightToSelectedChannel(int selectedch, int switchselected);

        private delegate void UpdatePanSelect();

        public void UpdatePan()
        {
            // Queues PanUp on the control's UI thread and returns before it runs, so callers on
            // other threads can request a pan update.
            this.Dispatcher.BeginInvoke(
                 new UpdatePanSelect(PanUp));
        }




        /// <summary>
        /// add the named resource to the bottom controls canvas
        /// </summary>
        /// <param name="newresourcestring"></param>
        public void UpdateRes(string newresourcestring)
        {
            // FindResource throws if the key is not found. The resource must be a UIElement, or
            // the cast throws.
            UIElement u1 = (UIElement)FindResource(newresourcestring);
            this.BottomControls_Canvas.Children.Add(u1);
        }


        /// <summary>
        /// double click overall
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBottomControlsMouseDoubleClick(object sender,
            MouseButtonEventArgs e)
        {
        }

        private void OnLeftRightCtrlDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Mouse Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownPan(object sender, MouseButtonEventArgs e)
        {
            // Pan is ignored while the cpwnd window or the recall safe window is showing.
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;

            this.PanUp();
        }

        private void OnDoubleClickChannelRename(object sender, MouseButtonEventArgs e)
        {
            //disable name dialog opening if its owned by the map scheme
            if (StripeChannelOFF.Visibility == Visibility.Visible)
                return;

            // Only the left-hand surface publishes value 4 to the ChannelSettingsActiveWnd state
            // variable and notifies its subscribers.
            if (myMainSurfaceDm.IsThistheLefthandSurface)
            {
                StateVars currentstate;
                myMainSurfaceDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.ChannelSettingsActiveWnd, out currentstate);
                ((StateVarsSwitch)currentstate).Data = 4;
                currentstate.NotifySubscriber();
            }
            //map from ourstrip index to layout,strip index of the remote surface
            int switchindex = this.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)bottomctrlclass.StripIndex);
            // The settings list is selected with the mapped channel plus one. For example, a strip
            // mapped to channel 5 selects item 6.
            myMainSurfaceDm.channelsSetupWndMain.SelectAndSetItemByIndex(switchindex+1);
            this.myMainSurfaceDm.LaunchChannelSettingWindow(false);
        }


        /// <summary>
        /// debug key
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks every key routed here as handled, so it stops routing onward.
            e.Handled = true;
        }





    }
}
