/*
 * Turns presses on a channel strip's three top controls (input gain, frequency/gain/Q EQ and
 * dynamics) into opening, moving or retargeting popout windows that all strips share through
 * myMainSurfaceDm: dynext, EQSectionDisplay and inputgainwnd_left/right. Before a window opens,
 * windows that would compete for the same screen side are closed through EQExist,
 * CloseBottomControls, CloseLeftControls or CloseRightControls. An encoder controller, looked up
 * by name in ObjectNameMap, is then tied to the new window with setEncoderModes. The channel shown
 * is the mapped input channel for TopCtrlCl.StripIndex, or the strip index itself when
 * TopCtrlCl.CustomStrip is set. The Update*ToSelectedIndex methods queue retargeting onto the
 * target window's dispatcher instead of running it inline.
 */
using Galritra.Objects;
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using StateVariablesIds = Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for TopControls.xaml
    /// </summary>
    ///
    public partial class TopControls : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Top coordinate for a mono input gain window, used both as a direct Top and as the slide
        /// animation target; stereo windows use 0 instead.
        /// </summary>
        private const int inputgainwndtop = 273;
        /// <summary>
        /// Subtracted from every right-side x position computed in InputGainUp; at 0 it leaves
        /// those positions unchanged.
        /// </summary>
        private const int leftrightwndoffset = 0;
        private int dynwndtop = 613;
        /// <summary>
        /// Records the strip index that last opened the left input gain window through the
        /// first-open path of InputGainUp; it stays -1 until then.
        /// </summary>
        private int leftselected = -1;
        /// <summary>
        /// Records the strip index that last opened the right input gain window through the
        /// first-open path of InputGainUp; it stays -1 until then.
        /// </summary>
        private int rightselected = -1;

        public TopControls()
        {
            InitializeComponent();
            CurrentChannelNumber = 0;
            // Cursors.None means no pointer is drawn over the three top controls while the mouse
            // is over them.
            TopControls_InputGainControl.Cursor = Cursors.None;
            TopControls_FGQControl.Cursor = Cursors.None;
            TopControls_DynamicsControl.Cursor = Cursors.None;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int channelMode;
        /// <summary>
        /// InputGainUp reads 2 as stereo and 4 as talkback; the setter raises PropertyChanged so
        /// XAML bindings see each change.
        /// </summary>
        public int ChannelMode
        { 
            get { return channelMode; }
            set { channelMode = value; NotifyUpdate("ChannelMode"); }
        }

        public bool CurrentlySelected { get; set; }
        /// <summary>
        /// Set true by DynamicsUp when this strip creates the shared dynamics window;
        /// CloseBottomControls reads it on every strip to decide whether to call CloseDynamicsWnd.
        /// </summary>
        public bool DynamicsWndExists { get; set; }
        /// <summary>
        /// Set true by EQSectionUp after a window is created and false by CloseSingleEQWnd; EQExist
        /// reads it on every strip.
        /// </summary>
        public bool EQSectionWndExists { get; set; }
        /// <summary>
        /// Holds the last channel that InputGainUp or UpdateInputGainToSelectedIndex aimed the
        /// input gain window at, which is the mapped channel rather than the strip index.
        /// </summary>
        public int CurrentChannelNumber { get; set; }
        public MelriRa.GUIControls.FreqGainQControl1 GetFreqGainQControl1 
        { 
            get { return TopControls_FGQControl; }
        }

        public delegate void OpenInputGain();
        public bool InputGainWndExists { get; set; }
        public dynamic EncoderCtrlObj;

        /// <summary>
        /// These private delegates wrap the Update*SelectedCh methods and DynamicsUp so they can be
        /// posted with Dispatcher.BeginInvoke together with their argument lists.
        /// </summary>
        private delegate void UpdateDynSelect();
        private delegate void UpdateInputGainToSelectedChannel(int selectedch, bool isstereo) ;
        private delegate void UpdateEQToSelectedChannel(int selectedch, int index);
        private delegate void UpdateDynamicsToSelectedChannel(int selectedch, int index);
        /// <summary>
        /// The shared surface state that every method here dereferences without a null check, so it
        /// must be assigned before any mouse handler or public method runs.
        /// </summary>
        public MainSurfaceDm myMainSurfaceDm { get; set; }


        public TopControlsClass topctrlsclas;
        /// <summary>
        /// Besides storing the value, the setter makes it this control's DataContext so XAML
        /// bindings resolve against it; StripIndex and CustomStrip are read from it throughout.
        /// </summary>
        public TopControlsClass TopCtrlCl
        {
            get { return topctrlsclas; }
            set
            {
                topctrlsclas = value;
                DataContext = topctrlsclas;
            }
        }

        /// <summary>
        /// Closes whichever shared dynamics windows exist, the output one first and then the input
        /// one, and collapses the dynamics settings library for each. The middle-mouse flag and
        /// DynamicsIsShown_InputChannels are cleared only when the input window is present. It
        /// works on myMainSurfaceDm state, so calling it from any strip's instance closes the same
        /// windows.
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
                myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
                myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels = false;

                if(myMainSurfaceDm.dynext != null)
                    myMainSurfaceDm.dynext.OnDoneDynamicsExtracted();

                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
            }
        }

        #region EQ_Section

        public void CloseSingleEQWnd()
        {
            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                var mode = myMainSurfaceDm.EQSectionDisplay.CurrentEncoderMode;
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
                // Close runs before IsShown is cleared and the reference dropped, so code that
                // checks IsShown or null afterwards sees the window as gone.
                myMainSurfaceDm.EQSectionDisplay.Close();
                myMainSurfaceDm.EQSectionDisplay.IsShown = false;
                myMainSurfaceDm.EQSectionDisplay = null;
                EQSectionWndExists = false;
            }
            myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            myMainSurfaceDm.LayerController.EQIsShown_InputChannels = false;

            myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
            EncoderCtrlObj.FindEncoderMode();
            
        }

        /// <summary>
        /// Opens the shared dynamics window for this strip, or retargets it if it is already up. It
        /// returns at once when the dynamics control is hidden, and it always binds the bottom
        /// encoder controller. After either path, the window's large control is given a live
        /// VisualBrush of this strip's gate grid, and DynamicsIsShown_InputChannels is set.
        /// </summary>
        public void DynamicsUp()
        {
            if (TopControls_DynamicsControl.IsControlVisible_Value == false)
                return;

            SurfaceObject.EncoderControllerModes mode = SurfaceObject.EncoderControllerModes.Dynamics;
            BaseObject eobj;

            EncoderCtrlObj renc;

            bool DoDyn = true;

            myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out eobj);
            renc = (EncoderCtrlObj)eobj;

            //Close output version first
            if (myMainSurfaceDm.dynextoutput?.IsShown == true)
            {
                myMainSurfaceDm.dynextoutput.OnDoneDynamicsExtracted();
            }


            if (!DynamicsWndExists)
            {
                // Closes any strip's EQ window whose PositionOnScreen is 0 before dynamics takes
                // the space.
                EQExist(0);
                // The shown test inside the loop does not depend on ic, so DoDyn ends false if any
                // strip's dynamics window is showing. The loop's real per-strip work is closing
                // every open pan window on the main input strips.
                for (int ic = 0; ic < BaseObject.MaxInputChannels; ic++)
                {
                    //Check if dyn is already open
                    if (myMainSurfaceDm.dynext != null && myMainSurfaceDm.dynext.IsShown == true)
                    {
                        DoDyn = false;
                    }
                    BottomControls bCtrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControl(ic);
                    if(bCtrl.PanLeftRightWndExists == true)
                    {
                        bCtrl.ClosePanLeftRightWnd();
                    }
                }
                {
                    // When DoDyn is true a new window is built and aligned with the multichannel
                    // window's Left. Otherwise the window already shown is reused and shifted to
                    // this strip.
                    if(DoDyn)
                    {
                        myMainSurfaceDm.dynext = new DynamicsExtended(this, renc, myMainSurfaceDm);
                        myMainSurfaceDm.dynext.Left = myMainSurfaceDm.MyMultiChannelWindow.Left;
                        myMainSurfaceDm.dynext.Topmost = true;
                        DynamicsWndExists = true;
                        myMainSurfaceDm.dynext.Show();
                        myMainSurfaceDm.dynext.Activate();
                        myMainSurfaceDm.dynext.CurrentEncoderMode = mode;
                        myMainSurfaceDm.dynext.IsShown = true;
                        // Example: with StripIndex 5 and CustomStrip false, the channel is
                        // whatever getMappedInputChannel(5) returns. With CustomStrip true it is 5
                        // itself.
                        var selCh_dyn = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                        if (TopCtrlCl.CustomStrip)
                            selCh_dyn = (ushort)TopCtrlCl.StripIndex;
                        myMainSurfaceDm.dynext.current_index = (ushort)selCh_dyn;
                        // Binding the encoder in DynamicsExtended mode only after Show and
                        // current_index are set means the encoders start on the new window's
                        // channel.
                        renc.setEncoderModes(SurfaceObject.EncoderControllerModes.DynamicsExtended, myMainSurfaceDm.dynext, selCh_dyn, false, "");
                    }
                    else
                    {
                        SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
                        myMainSurfaceDm.dynext.current_index = TopCtrlCl.StripIndex;
                        var selCh_dyn = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                        if (TopCtrlCl.CustomStrip)
                            selCh_dyn = (ushort)TopCtrlCl.StripIndex;
                        // ShiftToSelectedIndex receives both the mapped channel and the raw strip
                        // index; for a custom strip the two are equal.
                        myMainSurfaceDm.dynext.ShiftToSelectedIndex(selCh_dyn, TopCtrlCl.StripIndex);
                        // The font size goes from 20 to 30 and, because AutoReverse is set, back
                        // to 20, taking 0.25 s each way and 0.5 s in total, to flag the channel
                        // change.
                        DoubleAnimation doubleAnimation = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25))) { From = 20, To = 30, AutoReverse = true };
                        myMainSurfaceDm.dynext.ChannelNameText.BeginAnimation(Control.FontSizeProperty, doubleAnimation);
                        myMainSurfaceDm.dynext.ChannelNameText.FontWeight = FontWeights.Normal;
                         myMainSurfaceDm.dynext.Topmost = true;
                    }




                }
            }
            else
            {
                // This strip already created the window, so the same retarget-and-pulse steps as
                // the reuse path run without building a new window.
                var selCh_dyn = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                if (TopCtrlCl.CustomStrip)
                    selCh_dyn = (ushort)TopCtrlCl.StripIndex;
                myMainSurfaceDm.dynext.ShiftToSelectedIndex(selCh_dyn, TopCtrlCl.StripIndex);
                DoubleAnimation doubleAnimation = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25))) { From = 20, To = 30, AutoReverse = true };
                myMainSurfaceDm.dynext.ChannelNameText.BeginAnimation(Control.FontSizeProperty, doubleAnimation);
                myMainSurfaceDm.dynext.ChannelNameText.FontWeight = FontWeights.Normal;


            }
            // A VisualBrush draws the live gate grid of the top control at this strip index, so
            // the large window follows that grid's changes instead of showing a copy. This step
            // needs dynext to be non-null on every path that reaches it.
            VisualBrush gategrid = new VisualBrush();
            gategrid.Visual = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(TopCtrlCl.StripIndex).TopControls_DynamicsControl.GateGridControl();
            myMainSurfaceDm.dynext.DynamicsLargeCtrl.SetGateGridVisual(gategrid);
            myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels = true;



        }



        /// <summary>
        /// Opens the shared EQ window for this strip, or retargets it. It returns at once when the
        /// FGQ control is hidden. The screen side stored in SingleEq.PositionOnScreen chooses which
        /// encoder controller is used and which competing windows are closed first.
        /// </summary>
        public void EQSectionUp()
        {
            if (TopControls_FGQControl.IsControlVisible_Value == false)
                return;

            SurfaceObject.EncoderControllerModes mode = SurfaceObject.EncoderControllerModes.EQ1;
            BaseObject eobj;
            // Top uses the upper encoder with InputGain mode. Bottom, Left and Right first clear
            // their side's windows and keep the chosen encoder's current mode. If no case matches,
            // mode stays EQ1 and EncoderCtrlObj keeps its previous value.
            switch ((StateVariablesIds.StateVariableIDs.ScreenPositions)myMainSurfaceDm.SingleEq.PositionOnScreen.Data)
            {
                case StateVariablesIds.StateVariableIDs.ScreenPositions.Top:
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Upper Encoder Controller", out eobj);

                    EncoderCtrlObj = (EncoderCtrlObj)eobj;
                    mode = SurfaceObject.EncoderControllerModes.InputGain;


                    break;

                case StateVariablesIds.StateVariableIDs.ScreenPositions.Bottom:


                    CloseBottomControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out eobj);
                    EncoderCtrlObj = (EncoderCtrlObj)eobj;
                    mode = EncoderCtrlObj.CurrentEncoderMode;

                    break;

                case StateVariablesIds.StateVariableIDs.ScreenPositions.Left:
                    CloseLeftControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out eobj);

                    EncoderCtrlObj = (EncoderCtrlObj)eobj;
                    mode = EncoderCtrlObj.CurrentEncoderMode;

                    break;

                case StateVariablesIds.StateVariableIDs.ScreenPositions.Right:
                    CloseRightControls();
                    myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out eobj);

                    EncoderCtrlObj = (EncoderCtrlObj)eobj;

                    mode = EncoderCtrlObj.CurrentEncoderMode;
                    break;
            }




            // When an input EQ window is already shown, the strip that owns its current_index
            // retargets it to this strip and nothing new is built. An output EQ window is closed
            // instead, which nulls the reference so the create path below runs.
            if (myMainSurfaceDm.EQSectionDisplay != null && myMainSurfaceDm.EQSectionDisplay.IsShown == true)
            {
                if (myMainSurfaceDm.EQSectionDisplay.IsOutput == false)
                {
                    //Update to new channel instead of closing old one
                    TopControls ctrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl((int)myMainSurfaceDm.EQSectionDisplay.current_index);
                    var selCh = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                    if (TopCtrlCl.CustomStrip)
                        selCh = (ushort)TopCtrlCl.StripIndex;
                    ctrl.UpdateEQToSelectedIndex(selCh, TopCtrlCl.StripIndex);
                    return;
                }
                else
                {

                    CloseSingleEQWnd();
                }
            }

            // The create path runs when this strip has no window flagged or the shared reference
            // is null. The else branch is reached only when the flag is set and a window exists
            // but is not shown, and it retargets that window.
            if (!EQSectionWndExists || myMainSurfaceDm.EQSectionDisplay == null)
            {
                var selected = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                if (TopCtrlCl.CustomStrip)
                    selected = (ushort)TopCtrlCl.StripIndex;
                // The window receives the encoder stored by the switch above, so the switch has to
                // run before this line.
                myMainSurfaceDm.EQSectionDisplay = new EQSectionWindow(this, EncoderCtrlObj, myMainSurfaceDm, myMainSurfaceDm.SingleEq);


                {
                    myMainSurfaceDm.EQSectionDisplay.CurrentEncoderMode = mode;
                    myMainSurfaceDm.EQSectionDisplay.Left = myMainSurfaceDm.MyMultiChannelWindow.Left;
                    myMainSurfaceDm.EQSectionDisplay.Topmost = true;

                }
                // The encoder switches to EQ1Extended before Show, so the window is bound to its
                // channel as soon as it appears.
                EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.EQ1Extended, myMainSurfaceDm.EQSectionDisplay, selected, false );
                {
                    // The side graphics are set from the same PositionOnScreen value the switch
                    // used, before the window is shown.
                    myMainSurfaceDm.EQSectionDisplay.ChangeScreenSideGraphics(myMainSurfaceDm.SingleEq.PositionOnScreen.Data);

                    myMainSurfaceDm.EQSectionDisplay.Show();
                    myMainSurfaceDm.EQSectionDisplay.IsShown = true;
                    myMainSurfaceDm.EQSectionDisplay.Topmost = true;

                    myMainSurfaceDm.EQSectionDisplay.Activate();
                    myMainSurfaceDm.EQSectionDisplay.current_index = selected;
                    EQSectionWndExists = true;

                }
            }
            else
            {
                var selected = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
                if (TopCtrlCl.CustomStrip)
                    selected = (ushort)TopCtrlCl.StripIndex;
                UpdateEQToSelectedIndex(selected, TopCtrlCl.StripIndex);
                return;
            }


            // For every PositionOnScreen value other than 3, blanking follows the multibus popout:
            // blanking with the GEQ flag when the popout is active, and neither when it is not. A
            // value of 3 leaves blanking as it was.
            if (myMainSurfaceDm.SingleEq.PositionOnScreen.Data != 3)
            {
                if (myMainSurfaceDm.LayerController.MultiBus_PopoutActive == true)
                {
                    if (myMainSurfaceDm.BusBarMultiInfo.IsGEQ_Shown)
                        myMainSurfaceDm.EQSectionDisplay.AdjustFollowBlanking(true, true);
                    else
                        myMainSurfaceDm.EQSectionDisplay.AdjustFollowBlanking(true, false);
                }
                else
                {
                    myMainSurfaceDm.EQSectionDisplay.AdjustFollowBlanking(false, false);
                }
            }
            myMainSurfaceDm.LayerController.EQIsShown_InputChannels = true;
        }

        
        /// <summary>
        /// Builds the shared EQ window in advance with the current EncoderCtrlObj, without showing
        /// it or setting EQSectionWndExists.
        /// </summary>
        public void CreateWindows()
        {
            myMainSurfaceDm.EQSectionDisplay = new EQSectionWindow(this, EncoderCtrlObj, myMainSurfaceDm, myMainSurfaceDm.SingleEq);
        }
        #endregion

        /// <summary>
        /// Closes every strip-owned EQ window when the shared window's PositionOnScreen equals
        /// position, then always collapses the EQ settings library. Once one strip closes it,
        /// EQSectionDisplay becomes null, so the ?. comparison is false for all later strips.
        /// </summary>
        private void EQExist(byte position)
        {
            for (int ic = 0; ic < BaseObject.MaxInputChannels; ic++)
            {
                TopControls tpCtrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(ic);
                if (tpCtrl.EQSectionWndExists)
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                        tpCtrl.CloseSingleEQWnd();
            }
            // Custom surface strips are checked only when ScreenOffsett is positive. The index i
            // counts every item in CurrentCustSurface, including types that are skipped, so it
            // stays aligned with the custom controller's slots.
            if (myMainSurfaceDm.ScreenOffsett > 0)
            {
                int i = 0;
                foreach (LorroFen.LayerLibItem.Libitem A_Item in myMainSurfaceDm.CurrentCustSurface)
                {
                    switch (A_Item.Type)
                    {
                        case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
                            {
                                TopControls tpInCtrl = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(i);
                                // The ?. checks let a slot with no control at that index pass
                                // without an exception.
                                if (tpInCtrl?.EQSectionWndExists  == true)
                                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                        tpInCtrl.CloseSingleEQWnd();
                            }
                            break;
                        case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                            {
                                TopControlsOutputChannels tpOutCtrl = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(i);
                                if (tpOutCtrl?.EQSectionWndExists == true)
                                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                                        tpOutCtrl.CloseSingleEQWnd();
                            }

                            break;
                        default:
                            break;
                    }

                    i++;

                }
            }

            SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
        }

        /// <summary>
        /// Clears the bottom of the screen before the EQ window opens there. For each main input
        /// strip it closes the shared dynamics window if that strip flags it, and closes that
        /// strip's pan window. It then repeats the same work for custom surface strips when
        /// ScreenOffsett is positive.
        /// </summary>
        public void CloseBottomControls()
        {
            for (int ic = 0; ic < BaseObject.MaxInputChannels; ic++)
            {
                if (myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(ic).DynamicsWndExists)
                {
                    // CloseDynamicsWnd acts on the shared windows, so calling it from this
                    // instance closes the dynamics window that strip ic opened.
                    CloseDynamicsWnd();
                    SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);

                }
                BottomControls bCtrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControl(ic);
                if (bCtrl.PanLeftRightWndExists == true)
                {
                    bCtrl.ClosePanLeftRightWnd();
                }
            }

            if(myMainSurfaceDm.ScreenOffsett > 0)
            {
                int i = 0;
                foreach (LorroFen.LayerLibItem.Libitem A_Item in myMainSurfaceDm.CurrentCustSurface)
                {
                    switch (A_Item.Type)
                    {
                        case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
                            {
                                if (myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleTopControl(i)?.DynamicsWndExists == true)
                                {
                                    CloseDynamicsWnd();
                                    SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);

                                }
                                BottomControls bInCtrl = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControl(i);
                                if (bInCtrl?.PanLeftRightWndExists == true)
                                {
                                    bInCtrl.ClosePanLeftRightWnd();
                                }
                            }

                            break;
                        case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
                            {   
                                // Unlike the input case, bOutCtrl is used without a null check, so
                                // an OutputChannel item needs a matching control at index i.
                                BottomControlsOutputChannels bOutCtrl = myMainSurfaceDm.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(i);

                                // The output pan window is closed only when OutPutExtWindow.Data
                                // is not 255.
                                if (myMainSurfaceDm.OutPutExtWindow.Data != 255)
                                    bOutCtrl.CloseOutputPanWnd();

                                // For output items, dynamics is closed when either the input or
                                // the output dynamics flag is set, regardless of which strip
                                // opened it.
                                if (myMainSurfaceDm.LayerController.DynamicsIsShown_OutputChannels || myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels)
                                    CloseDynamicsWnd();
                            }
                            break;
                        default:
                            break;
                    }

                    i++;

                }
            }
        }

        /// <summary>
        /// Closes the left bus-extended and left input gain windows, each only if it has been
        /// created and is shown.
        /// </summary>
        public void CloseLeftControls()
        {
            if (myMainSurfaceDm.busextendwnd_left != null)
            {
                if (myMainSurfaceDm.busextendwnd_left.IsShown == true)
                    myMainSurfaceDm.busextendwnd_left.CloseBusExtendedWnd();
            }

            if (myMainSurfaceDm.inputgainwnd_left != null)
            {
                if (myMainSurfaceDm.inputgainwnd_left.IsShown == true)
                    myMainSurfaceDm.inputgainwnd_left.CloseInputGainExtendedWnd();

            }
        }

        /// <summary>
        /// The right-side twin of CloseLeftControls, for the right bus-extended and right input
        /// gain windows.
        /// </summary>
        public void CloseRightControls()
        {
            if (myMainSurfaceDm.busextendwnd_right != null)
            {
                if (myMainSurfaceDm.busextendwnd_right.IsShown == true)
                    myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();  
            }
            if (myMainSurfaceDm.inputgainwnd_right != null)
            {
                if (myMainSurfaceDm.inputgainwnd_right.IsShown == true)
                    myMainSurfaceDm.inputgainwnd_right.CloseInputGainExtendedWnd();
            }
        }

        private bool noForceToTop;

        /// <summary>
        /// When true, the first two InputGainUp branches skip Topmost and Activate, so callers can
        /// open the gain window without raising it over another window.
        /// </summary>
        public bool NoForceToTop
        {
            get { return noForceToTop; }
            set { noForceToTop = value; }
        }

        /// <summary>
        /// Opens or moves an input gain popout for this strip. There are three branches: reuse the
        /// right window if it was activated before, reuse the left one when left_selected and it
        /// was activated, or otherwise do the first-time setup. Every branch binds the right
        /// encoder controller in InputGain2 mode and slides Top to 0 for stereo or 273 for mono. It
        /// returns at once when the gain control is hidden.
        /// </summary>
        public void InputGainUp()
        {
            

            if (TopControls_InputGainControl.IsControlVisible_Value == false)
                return;

            myMainSurfaceDm.LayerController.UpdateIORack();

            SurfaceObject.EncoderControllerModes mode = SurfaceObject.EncoderControllerModes.InputGain;
            BaseObject eobj;
            EncoderCtrlObj renc;

            bool left_selected = false;
            var tpCtrlIndex = TopCtrlCl.StripIndex;
            var left_wnd_strip = myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex;

            myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out eobj);

            // Closes any strip's EQ window whose PositionOnScreen is 1 so it does not overlap the
            // gain window.
            EQExist(1);
            myMainSurfaceDm.AllowBusEncodersRight = false;

            myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(false); 

            // Other right-side popouts are closed before the right gain window takes their place.
            if (myMainSurfaceDm.outputtrimwnd_right?.IsShown == true)
                myMainSurfaceDm.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
            if (myMainSurfaceDm.matrixextendwnd_right?.IsShown == true)
                myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();

            // Both windows are created if missing, because each branch below dereferences both
            // sides, for example when swapping assign buttons.
            if (myMainSurfaceDm.inputgainwnd_left == null)
                myMainSurfaceDm.CreateExGainWindowLeft();
            if (myMainSurfaceDm.inputgainwnd_right == null)
                myMainSurfaceDm.CreateExGainWindowRight();

            renc = (EncoderCtrlObj)eobj;
            int Channel = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)TopCtrlCl.StripIndex);
            if (TopCtrlCl.CustomStrip)
                Channel = TopCtrlCl.StripIndex;
            CurrentChannelNumber = Channel;
            // Channel identity is cleared on both gain models before one side is set up for the
            // new channel.
            myMainSurfaceDm.InputGainLeft.ClearAllChannelIdent(0);
            myMainSurfaceDm.InputGainRight.ClearAllChannelIdent(0);
            // This is the reuse path, for a right window that was activated by an earlier
            // first-time open.
            if (!left_selected && myMainSurfaceDm.inputgainwnd_right.m_activated)
            {
                if (ChannelMode == 2)//Stereo
                {
                    myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue = true;
                    myMainSurfaceDm.InputGainRight.stereovalue = true;
                }
                else
                {
                    myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue = false;
                    myMainSurfaceDm.InputGainRight.stereovalue = false;

                    // Only a mono channel marks the socket controller as the left part of a stereo
                    // pair and rechecks the assign toggles.
                    if (myMainSurfaceDm?.SocketAssignController != null)
                    {
                        myMainSurfaceDm.SocketAssignController.IsLeftPartOfStereo = true;
                        myMainSurfaceDm.inputgainwnd_right.CheckAssignTogglesForStereo(true);
                    }
                }

                renc.setEncoderModes(SurfaceObject.EncoderControllerModes.InputGain2, myMainSurfaceDm.inputgainwnd_right, Channel, false);
                myMainSurfaceDm.inputgainwnd_right.IsShown = true;
                if (NoForceToTop == false)
                    myMainSurfaceDm.inputgainwnd_right.Topmost = true;
                if (myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue)
                {
                    myMainSurfaceDm.inputgainwnd_right.Top = (double)(0);
                    myMainSurfaceDm.inputgainwnd_right.stckPanelButtonsRight.Visibility = Visibility.Visible;
                }
                else
                {
                    myMainSurfaceDm.inputgainwnd_right.Top = (double)inputgainwndtop;
                    myMainSurfaceDm.inputgainwnd_right.stckPanelButtonsRight.Visibility = Visibility.Collapsed;
                }
                if (ChannelMode == 4) //TalkBack
                    myMainSurfaceDm.inputgainwnd_right.TalkBackSend = true;
                else
                    myMainSurfaceDm.inputgainwnd_right.TalkBackSend = false;

                // If the right window has no assign selected, the left window's assignment is
                // moved over and the left window's buttons are reset.
                if (myMainSurfaceDm.inputgainwnd_right.TestforSelectedAssign() == false)
                {
                    myMainSurfaceDm.inputgainwnd_right.SwapAssignButtons(myMainSurfaceDm.inputgainwnd_left);
                    myMainSurfaceDm.inputgainwnd_left.ResetAssignButtons();
                }


                myMainSurfaceDm.inputgainwnd_right.SelectedChannel = Channel;
                myMainSurfaceDm.inputgainwnd_right.Show();

                if (NoForceToTop == false)
                    myMainSurfaceDm.inputgainwnd_right.Activate();

                // With the right bus window shown, the bus window is either closed, when the
                // socket-assign window is up, or shifted left to sit beside the gain window.
                // Example: Left 0, gain width 400 and bus width 300 give a bus offset of
                // 0+1920-400-300-0 = 1220 and a gain offset of 1520.
                if (myMainSurfaceDm.busextendwnd_right?.IsShown == true)
                {
                    if (myMainSurfaceDm.SocketAssignController?.SocketAssignWnd.IsShown == true) 
                    {
                        myMainSurfaceDm.busextendwnd_right.IsShown = false;
                        myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();
                    }
                    else
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width - myMainSurfaceDm.MyMultiChannelWindow.RightBusWndWidth - leftrightwndoffset;
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width - leftrightwndoffset;
                    }
                }
                else
                {
                    myMainSurfaceDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width - leftrightwndoffset;
                }
                // The width is stored so that other code placing right-side windows can allow for
                // the gain window.
                myMainSurfaceDm.MyMultiChannelWindow.RightInputGainWndWidth = (int)myMainSurfaceDm.inputgainwnd_right.Width;

                // Left is set from the same sum as RightWndInputGainOffset, so the window lines up
                // with that offset.
                myMainSurfaceDm.inputgainwnd_right.Left = (double)((int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920f - (int)myMainSurfaceDm.inputgainwnd_right.Width - leftrightwndoffset);
                DoubleAnimation da2;
                if (myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue)
                {
                    da2 = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                }
                else
                {
                    da2 = new DoubleAnimation(inputgainwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                }
                // Top is set directly above and then animated to the same value over 0.2 s. The
                // animation then holds Top at that value for as long as it stays applied.
                myMainSurfaceDm.inputgainwnd_right.BeginAnimation(Window.TopProperty, da2);

                // The left window, if shown, is also set Topmost so showing the right window does
                // not hide it.
                if (myMainSurfaceDm.inputgainwnd_left.IsShown == true && !NoForceToTop)
                    myMainSurfaceDm.inputgainwnd_left.Topmost = true;
            }
            else if (left_selected && myMainSurfaceDm.inputgainwnd_left.m_activated)
            {
                if (ChannelMode == 2)
                {
                    myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue = true;
                    myMainSurfaceDm.InputGainLeft.stereovalue = true;
                    myMainSurfaceDm.inputgainwnd_left.StereoChannel = true;

                }
                else
                {
                    myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue = false;
                    myMainSurfaceDm.InputGainLeft.stereovalue = false;
                    myMainSurfaceDm.inputgainwnd_left.StereoChannel = false;
                }


                renc.setEncoderModes(SurfaceObject.EncoderControllerModes.InputGain2, myMainSurfaceDm.inputgainwnd_left, Channel, false);


                myMainSurfaceDm.inputgainwnd_left.IsShown = true;
                //No forcebool is for hiding currectwnd when opening assign wind.
                if (NoForceToTop == false)
                    myMainSurfaceDm.inputgainwnd_left.Topmost = true;
                if (myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue)
                {
                    myMainSurfaceDm.inputgainwnd_left.Top = (double)(0);
                    myMainSurfaceDm.inputgainwnd_left.stckPanelButtonsRight.Visibility = Visibility.Visible;
                }
                else
                {
                    myMainSurfaceDm.inputgainwnd_left.Top = (double)inputgainwndtop;
                    myMainSurfaceDm.inputgainwnd_left.stckPanelButtonsRight.Visibility = Visibility.Collapsed;
                }
                if (ChannelMode == 4) //TalkBack
                    myMainSurfaceDm.inputgainwnd_left.TalkBackSend = true;
                else
                    myMainSurfaceDm.inputgainwnd_left.TalkBackSend = false;

                if (myMainSurfaceDm.inputgainwnd_left.TestforSelectedAssign() == false)
                {
                    myMainSurfaceDm.inputgainwnd_left.SwapAssignButtons(myMainSurfaceDm.inputgainwnd_right);
                    myMainSurfaceDm.inputgainwnd_right.ResetAssignButtons();
                }
                myMainSurfaceDm.inputgainwnd_left.SelectedChannel = Channel;
                myMainSurfaceDm.inputgainwnd_left.Show();

                if (NoForceToTop == false)
                    myMainSurfaceDm.inputgainwnd_left.Activate();

                if (myMainSurfaceDm.busextendwnd_left?.IsShown == true)
                {
                    if (myMainSurfaceDm?.SocketAssignController?.SocketAssignWnd.IsShown == true)
                    {
                        myMainSurfaceDm.busextendwnd_left.IsShown = false;
                        myMainSurfaceDm.busextendwnd_left.CloseBusExtendedWnd();
                    }
                    else
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.inputgainwnd_left.Width;
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)(myMainSurfaceDm.MyMultiChannelWindow.Left);
                    }
                }
                else
                {
                    myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                }
                myMainSurfaceDm.MyMultiChannelWindow.LeftInputGainWndWidth = (int)myMainSurfaceDm.inputgainwnd_left.Width;
                myMainSurfaceDm.inputgainwnd_left.Left = (double)(int)myMainSurfaceDm.MyMultiChannelWindow.Left;

                DoubleAnimation da3;
                if (myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue)
                {
                    da3 = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                }
                else
                {
                    da3 = new DoubleAnimation(inputgainwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                }
                myMainSurfaceDm.inputgainwnd_left.BeginAnimation(Window.TopProperty, da3);
                if (myMainSurfaceDm.inputgainwnd_right.IsShown == true && !NoForceToTop)
                    myMainSurfaceDm.inputgainwnd_right.Topmost = true;
            }
            else
            {
                if (left_selected)
                {

                    myMainSurfaceDm.inputgainwnd_left.CurrentEncoderMode = mode;
                    myMainSurfaceDm.inputgainwnd_left.Left = (double)(0);
                    myMainSurfaceDm.inputgainwnd_left.Top = (double)(-450);
                    // Stereo mode is looked up by channel pair: channels 6 and 7 both give index
                    // 3.
                    int SelChannel = Channel / 2;
                    if (myMainSurfaceDm.I_O_MappingObj.GetStereoMode((ushort)SelChannel) == ChannelModeStatusFlags.Channel_Stereo)
                    {
                        myMainSurfaceDm.InputGainLeft.stereovalue = true;
                        myMainSurfaceDm.inputgainwnd_left.StereoChannel = true;
                    }
                    else
                    {
                        myMainSurfaceDm.InputGainLeft.stereovalue = false;
                        myMainSurfaceDm.inputgainwnd_left.StereoChannel = false;
                    }

                    // When a left bus window has width, the gain window takes the Left edge and
                    // the bus sits beside it. Otherwise the gain offset is set only when no gain
                    // width has been recorded yet.
                    if (myMainSurfaceDm.MyMultiChannelWindow.LeftBusWndWidth > 0)
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)(myMainSurfaceDm.MyMultiChannelWindow.Left);
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.inputgainwnd_left.Width;
                    }
                    else if (myMainSurfaceDm.MyMultiChannelWindow.LeftInputGainWndWidth <= 0)
                    {
                        //This is for open case
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                    }
                    myMainSurfaceDm.MyMultiChannelWindow.LeftInputGainWndWidth = (int)myMainSurfaceDm.inputgainwnd_left.Width;
                    myMainSurfaceDm.inputgainwnd_left.IsLeftWnd = true;
                   
                    // Binding Window.Left to LeftWndInputGainOffset means later changes to that
                    // offset on the multichannel window move this window, provided the source
                    // raises change notification.
                    Binding bdg = new Binding();
                    bdg.Source = myMainSurfaceDm.MyMultiChannelWindow;
                    bdg.Path = new PropertyPath("LeftWndInputGainOffset");
                    myMainSurfaceDm.inputgainwnd_left.SetBinding(Window.LeftProperty, bdg);

                    myMainSurfaceDm.inputgainwnd_left.ResetAssignButtons();
                    myMainSurfaceDm.inputgainwnd_right.ResetAssignButtons();
                    
                    myMainSurfaceDm.inputgainwnd_left.SelectedChannel = Channel;
                    leftselected = TopCtrlCl.StripIndex;
                    
                    myMainSurfaceDm.inputgainwnd_left.Show();
                    myMainSurfaceDm.inputgainwnd_left.Topmost = true;

                }
                else
                {
                    myMainSurfaceDm.inputgainwnd_right.CurrentEncoderMode = mode;
                    myMainSurfaceDm.inputgainwnd_right.Left = (double)(0);
                    myMainSurfaceDm.inputgainwnd_right.Top = (double)(-450);
                    int SelChannel = Channel / 2;
                    if (myMainSurfaceDm.I_O_MappingObj.GetStereoMode((ushort)SelChannel) == ChannelModeStatusFlags.Channel_Stereo)
                    {

                        myMainSurfaceDm.InputGainRight.stereovalue = true;
                        myMainSurfaceDm.inputgainwnd_right.StereoChannel = true;
                    }
                    else
                    {
                        myMainSurfaceDm.InputGainRight.stereovalue = false;
                        myMainSurfaceDm.inputgainwnd_right.StereoChannel = false;

                    }
                    // The right window's buttons are arranged to the left, toward the middle of
                    // the screen.
                    myMainSurfaceDm.inputgainwnd_right.InputGainLarge.ArrangeButtonsToLeft();
                    if (myMainSurfaceDm.MyMultiChannelWindow.RightBusWndWidth <= 0)
                    {

                        // Both cases give the same gain offset. A bus width above 0 also places
                        // the bus window just left of the gain window: 1920-400-300 = 1220 for a
                        // 400-wide gain window and a 300-wide bus window at Left 0.
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width;
                    }
                    else
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width;
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.inputgainwnd_right.Width - myMainSurfaceDm.MyMultiChannelWindow.RightBusWndWidth;

                    }

                    myMainSurfaceDm.MyMultiChannelWindow.RightInputGainWndWidth = (int)myMainSurfaceDm.inputgainwnd_right.Width;
                    myMainSurfaceDm.inputgainwnd_right.IsLeftWnd = false;
                    Binding bdg = new Binding();
                    bdg.Source = myMainSurfaceDm.MyMultiChannelWindow;
                    bdg.Path = new PropertyPath("RightWndInputGainOffset");
                    myMainSurfaceDm.inputgainwnd_right.SetBinding(Window.LeftProperty, bdg);
                    // The left window's assign state moves to the right window, and the left
                    // window is then reset, so only the shown side holds assignments.
                    myMainSurfaceDm.inputgainwnd_right.SwapAssignButtons(myMainSurfaceDm.inputgainwnd_left);
                    myMainSurfaceDm.inputgainwnd_left.ResetAssignButtons();
                    myMainSurfaceDm.inputgainwnd_right.SelectedChannel = Channel;
                    rightselected = TopCtrlCl.StripIndex;
                    
                    myMainSurfaceDm.inputgainwnd_right.Show();

                    myMainSurfaceDm.inputgainwnd_right.Topmost = true;
                }

                if (left_selected)
                {
                    if (ChannelMode == 2)//Stereo
                    {
                        myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue = true;
                    }
                    else
                    {
                        myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue = false;
                    }
                    if (ChannelMode == 4) //TalkBack
                        myMainSurfaceDm.inputgainwnd_left.TalkBackSend = true;
                    else
                        myMainSurfaceDm.inputgainwnd_left.TalkBackSend = false;


                    renc.setEncoderModes(SurfaceObject.EncoderControllerModes.InputGain2, myMainSurfaceDm.inputgainwnd_left, Channel, false);
                    // Setting m_activated is what sends the next InputGainUp for this window into
                    // the reuse branch.
                    myMainSurfaceDm.inputgainwnd_left.m_activated = true;
                    myMainSurfaceDm.inputgainwnd_left.IsShown = true;
                    myMainSurfaceDm.inputgainwnd_left.Show();
                    myMainSurfaceDm.inputgainwnd_left.Activate();
                    if (myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue)
                    {
                        myMainSurfaceDm.inputgainwnd_left.Top = (double)(0);
                        myMainSurfaceDm.inputgainwnd_left.stckPanelButtonsRight.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myMainSurfaceDm.inputgainwnd_left.Top = (double)inputgainwndtop;
                        myMainSurfaceDm.inputgainwnd_left.stckPanelButtonsRight.Visibility = Visibility.Collapsed;
                    }


                    DoubleAnimation da;
                    if (myMainSurfaceDm.inputgainwnd_left.InputGainLarge.StereoChannelModeValue)
                    {
                        da = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                    }
                    else
                    {
                        da = new DoubleAnimation(inputgainwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                    }
                    myMainSurfaceDm.inputgainwnd_left.BeginAnimation(Window.TopProperty, da);

                    myMainSurfaceDm.inputgainwnd_left.Topmost = true;
                }
                else
                {
                    if (ChannelMode == 2)//Stereo
                    {
                        myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue = true;
                        myMainSurfaceDm.inputgainwnd_right.stckPanelButtonsRight.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue = false;
                        myMainSurfaceDm.inputgainwnd_right.stckPanelButtonsRight.Visibility = Visibility.Collapsed;
                    }
                    if (ChannelMode == 4) //TalkBack
                        myMainSurfaceDm.inputgainwnd_right.TalkBackSend = true;
                    else
                        myMainSurfaceDm.inputgainwnd_right.TalkBackSend = false;



                    // The encoder is bound before Show and Activate, as in the reuse path.
                    renc.setEncoderModes(SurfaceObject.EncoderControllerModes.InputGain2, myMainSurfaceDm.inputgainwnd_right, Channel, false);
                    myMainSurfaceDm.inputgainwnd_right.m_activated = true;
                    myMainSurfaceDm.inputgainwnd_right.IsShown = true;
                    myMainSurfaceDm.inputgainwnd_right.Show();
                    myMainSurfaceDm.inputgainwnd_right.Activate();
                    if (myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue)
                    {
                        myMainSurfaceDm.inputgainwnd_right.Top = (double)(0);
                    }
                    else
                    {
                        myMainSurfaceDm.inputgainwnd_right.Top = (double)inputgainwndtop;
                    }

                    DoubleAnimation da;
                    if (myMainSurfaceDm.inputgainwnd_right.InputGainLarge.StereoChannelModeValue)
                    {
                        da = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                    }
                    else
                    {
                        da = new DoubleAnimation(inputgainwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                    }
                    myMainSurfaceDm.inputgainwnd_right.BeginAnimation(Window.TopProperty, da);

                    myMainSurfaceDm.inputgainwnd_right.Topmost = true;
                }
                // Set only on the first-time path; the reuse paths leave it unchanged.
                InputGainWndExists = true;
            }
        }


        /// <summary>
        /// All three mouse handlers do nothing while cpwnd or RecallSafeWnd is shown, and open
        /// their window only when the multichannel window allows top selection.
        /// </summary>
        private void OnMouseDouwnInputGain(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;
            if (myMainSurfaceDm.MyMultiChannelWindow.AllowTopSelect)
                InputGainUp();
        }
        private void OnMouseDownDynamics(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;
            if (myMainSurfaceDm.MyMultiChannelWindow.AllowTopSelect)
                DynamicsUp();
        }

        private void OnMouseDownEQ(object sender, MouseButtonEventArgs e)
        {
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;
            if (myMainSurfaceDm.MyMultiChannelWindow.AllowTopSelect)
                EQSectionUp();
        }

        /// <summary>
        /// Collapses the dynamics settings library and then shifts the window; it does nothing when
        /// no dynamics window exists.
        /// </summary>
        private void UpdateDynamicsSelectedCh(int channel, int index)
        {
            if (myMainSurfaceDm.dynext != null)
            {
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.Dynamics, null);
                myMainSurfaceDm.dynext.ShiftToSelectedIndex(channel, index);
            }

        }

        /// <summary>
        /// The EQ twin of UpdateDynamicsSelectedCh, collapsing the EQ settings library before
        /// shifting the window.
        /// </summary>
        private void UpdateEQSelectedCh(int channel, int index)
        {
            if(myMainSurfaceDm.EQSectionDisplay != null)
            {
                SettingsLibView.CollapseSettingsLib(LorroFen.SettingsLibItem.Types.AudioItemEq, null);
                myMainSurfaceDm.EQSectionDisplay.ShiftToSelectedIndex(channel, index);
            }
        }

        /// <summary>
        /// Channels below LeftStripIndex prefer the left gain window, and the rest prefer the right
        /// one. If the preferred window is not shown, the other shown window is used. The bool
        /// passed to ShiftToSelectedIndex and SetAttachedToLeft tells which side was used. Example:
        /// with LeftStripIndex 8, channel 3 goes left when the left window is shown.
        /// </summary>
        private void UpdateInputGainSelectedCh(int channel, bool isstereo)
        {

            int Channel = channel;
            if (Channel < this.myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_left.ShiftToSelectedIndex(Channel, true, isstereo);
                    myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(true);
                }
                else if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_right.ShiftToSelectedIndex(Channel, false, isstereo);
                    myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(false);
                }
            }
            else
            {
                if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_right.ShiftToSelectedIndex(Channel, false, isstereo);
                    myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(false);
                }
                else if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_left.ShiftToSelectedIndex(Channel, true, isstereo);
                    myMainSurfaceDm?.SocketAssignController?.SetAttachedToLeft(true);
                }
            }

        }
        /// <summary>
        /// Queues DynamicsUp on this control's dispatcher and returns before it runs, so the
        /// caller's current work finishes first.
        /// </summary>
        public void UpdateDynamics()
        {
            Dispatcher.BeginInvoke(new UpdateDynSelect(DynamicsUp));
        }

        /// <summary>
        /// Called from dynamics shift L/R
        /// </summary>
            public void UpdateDynamicsToSelectedIndex(int selectedchannel, int index)
        {
            // The work is queued on the dynamics window's dispatcher; with no window present,
            // nothing is queued.
            if (myMainSurfaceDm.dynext != null)
            {
                myMainSurfaceDm.dynext.Dispatcher.BeginInvoke(new UpdateDynamicsToSelectedChannel(this.UpdateDynamicsSelectedCh), selectedchannel, index);
            }

        }

        /// <summary>
        /// An input EQ window is retargeted asynchronously. An output window instead makes this
        /// strip run EQSectionUp synchronously, which closes the output window and opens an input
        /// one, so selectedchannel and index are not used on that path.
        /// </summary>
        public void UpdateEQToSelectedIndex(int selectedchannel, int index)
        {

            if (myMainSurfaceDm.EQSectionDisplay != null)
            {
                if (myMainSurfaceDm.EQSectionDisplay.IsOutput == false)
                {
                    //Input
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.BeginInvoke(new UpdateEQToSelectedChannel(this.UpdateEQSelectedCh), selectedchannel, index);
                }
                else
                {
                    //Output
                    myMainSurfaceDm.EQSectionDisplay.Dispatcher.Invoke(new Action(() => 
                    { //Close and then EQSectionUp
                        this.EQSectionUp();
                    }));
                   
                }
            }

        }

        /// <summary>
        /// CurrentChannelNumber is updated at once, but the window shift is queued. The side is
        /// chosen here only to pick a dispatcher, and it is chosen again when
        /// UpdateInputGainSelectedCh runs, when IsShown may have changed. If neither window is
        /// shown, nothing is queued.
        /// </summary>
        public void UpdateInputGainToSelectedIndex(int selectedchannel, bool stereoval)
        {
            bool isstereo = stereoval;
            CurrentChannelNumber = selectedchannel;
            if (selectedchannel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_left.Dispatcher.BeginInvoke(new UpdateInputGainToSelectedChannel(this.UpdateInputGainSelectedCh), selectedchannel, isstereo);
                }
                else
                {
                    if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                    {
                        myMainSurfaceDm.inputgainwnd_right.Dispatcher.BeginInvoke(new UpdateInputGainToSelectedChannel(this.UpdateInputGainSelectedCh), selectedchannel, isstereo);
                    }
                }
            }
            else
            {
                if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_right.Dispatcher.BeginInvoke(new UpdateInputGainToSelectedChannel(this.UpdateInputGainSelectedCh), selectedchannel, isstereo);
                }
                else
                {
                    if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                    {
                        myMainSurfaceDm.inputgainwnd_left.Dispatcher.BeginInvoke(new UpdateInputGainToSelectedChannel(this.UpdateInputGainSelectedCh), selectedchannel, isstereo);
                    }
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }

        }

        /// <summary>
        /// Marking the key event handled stops it from being passed on to further handlers along
        /// its route.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            var a = e.Key;
        }
    }


}
