/*
 * Shows the extended dynamics controls for one output channel in a window laid over the
 * multichannel window. The constructor finds the bottom encoder controller by name, and
 * DynamicsWindowSetup must run before anything else, because it stores the channel and parent,
 * shows the window and puts the encoder into dynamics mode. The left and right arrows step the
 * channel within fixed bounds, re-target the encoder strips and pulse the channel name.
 * OnDoneDynamicsExtracted undoes the setup: it clears the parent, surface and layer flags,
 * restores the encoder mode and hides the window so the same instance can be shown again.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Galritra.Objects;
using System.Windows.Media.Animation;
using MelriRa.GUIControls;
using Microsoft.Expression.Media;
using Microsoft.Surface.Presentation.Controls;
using LorroFen;

namespace Etype_MainSurface
{
    public partial class DynamicsExtendedOutput : Window
    {

        private const int outputdynwndtop = 573; // n.b. this will depend on the height of the large dynnamics control

        /// <summary>
        /// Set true by DynamicsWindowSetup and false by OnDoneDynamicsExtracted.
        /// </summary>
        public bool IsShown { get; set; }

        /// <summary>
        /// Looked up by the name "Bottom Encoder Controller" in the constructor; if that name is
        /// absent this stays null.
        /// </summary>
        private EncoderCtrlObj myHorizEncoderCtrlObj;

        private SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.OutChannelMode;
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set { currentEncoderMode = value; }
        }

        private DeviceManager m_DeviceManager;
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <summary>
        /// Index into MainSurfaceDm.BusNamesArr and the encoder strips; the arrow handlers keep it
        /// in range, the setter does not.
        /// </summary>
        private int m_channel;
        public int ChannelNum
        {
            get { return m_channel; }
            set { m_channel = value; }
        }

        /// <summary>
        /// Stays null until DynamicsWindowSetup runs, and OnDoneDynamicsExtracted does nothing
        /// while it is null.
        /// </summary>
        private TopControlsOutputChannels myParent;

        /**************************
         * 
         * Constructor
         * 
         * ***********************/

        public DynamicsExtendedOutput(DeviceManager dm)
        {
            InitializeComponent();

            MyDeviceManager = dm;

            IsShown = false;

            BaseObject encoderctrl;
            ((MainSurfaceDm)MyDeviceManager).ObjectNameMap.TryGetValue("Bottom Encoder Controller", out encoderctrl);
            myHorizEncoderCtrlObj = (EncoderCtrlObj)encoderctrl;

            this.Height = 1080d;

            btnOneLeft.Arrow_Dir_Value = ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = ArrowOrientation.Right;
        }

        /*******************
         * 
         * Called by Top control have chosen to display
         * 
         * ****************/

        public void DynamicsWindowSetup(int channel, TopControlsOutputChannels _myParent)
        {
            ChannelNum = channel;

            myParent = _myParent;

            // Aligns the left edge with the multichannel window so this window overlays the same
            // screen.
            this.Left = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.Left;

            this.Topmost = true;

            Show();
            IsShown = true;

            // Closes any open dynamics settings library before the encoder is switched to this
            // channel.
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            //set up the encoder mode for fadersleft
            myHorizEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.DYNAMICSMODE, this, channel, true, "");

            double currentfontsize = 30d;

            // Runs after the encoder has been put into dynamics mode, so the strip shift applies
            // to the dynamics strips.
            ShiftToSelectedIndex(channel);

            // Throws if the channel is outside BusNamesArr.
            string str = MainSurfaceDm.BusNamesArr[channel].ToString();
            ChannelNameText.Content = str;

            // The 30 passed here is the To value and is set again below; with AutoReverse the font
            // goes 20 to 30 and back to 20, taking 0.5 s in total.
            DoubleAnimation dfontsize1 = new DoubleAnimation(currentfontsize,
                       new Duration(TimeSpan.FromSeconds(0.25)));
            dfontsize1.From = 20;
            dfontsize1.To = 30;
            dfontsize1.AutoReverse = true;
            ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty, dfontsize1);
            ChannelNameText.FontWeight = FontWeights.Normal;

            ((MainSurfaceDm)MyDeviceManager).LayerController.DynamicsIsShown_OutputChannels = true;
        }

        /// <summary>
        /// Shifts the strip data first, then moves to the chosen strip; every channel change goes
        /// through this pair of calls.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex)
        {
            myHorizEncoderCtrlObj.ShiftStripData(2);
            myHorizEncoderCtrlObj.ShiftToStrip(selectedindex, true);
        }


        /// <summary>
        /// Public so the closing sequence can be run without the Done button.
        /// </summary>
        public void OnDoneDynamicsExtracted()
        {
            if (myParent != null)
            {
                myParent.DynamicsWndExists = false;
                IsShown = false;
                ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.middlemousedown = false;
                ((MainSurfaceDm)MyDeviceManager).LayerController.DynamicsIsShown_OutputChannels = false;

                //restore encoder mode
                myHorizEncoderCtrlObj.FindEncoderMode();

                // Hide rather than Close, because WPF cannot Show a window again after it has been
                // closed.
                Hide();
            }
        }
        /// <summary>
        /// Gui handler for the Dynamics-out button on Output dynamics
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        
        private void OnDoneDynamics(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            OnDoneDynamicsExtracted();
        }



        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            // No wrap-around: a press on channel 0 does nothing.
            if (ChannelNum == 0) // first channel
                return;

            ChannelNum--;

            ShiftToSelectedIndex(ChannelNum);

            ChannelNameText.Content = MainSurfaceDm.BusNamesArr[ChannelNum];

            double currentfontsize = 30d;

            DoubleAnimation dfontsize1 = new DoubleAnimation(currentfontsize,
                       new Duration(TimeSpan.FromSeconds(0.25)));
            dfontsize1.From = 20;
            dfontsize1.To = 30;
            dfontsize1.AutoReverse = true;
            ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty, dfontsize1);

            ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            // Last valid index is the sum minus one; with 8 output, 8 mix and 2 extra slots, a
            // press on channel 17 does nothing.
            if (ChannelNum == BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots - 1)
                return;

            ChannelNum++;

            ShiftToSelectedIndex(ChannelNum);

            ChannelNameText.Content = MainSurfaceDm.BusNamesArr[ChannelNum];

            double currentfontsize = 30d;

            DoubleAnimation dfontsize1 = new DoubleAnimation(currentfontsize,
                       new Duration(TimeSpan.FromSeconds(0.25)));
            dfontsize1.From = 20;
            dfontsize1.To = 30;
            dfontsize1.AutoReverse = true;
            ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty, dfontsize1);

            ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            SettingsLibVM settingsLibVm = SettingsLibVM.Factory(m_DeviceManager, SettingsLibItem.Types.Dynamics);

            // Pixel offsets that position the settings dialog.
            settingsLibVm.MyOffsetX = 651;
            settingsLibVm.MyOffsetY = 213;
            


            // MinOutputChannels maps to front fill, the next channel to side and the one after to
            // rear; any other channel, including those below MinOutputChannels, maps to front
            // output.
            if (ChannelNum == BaseObject.MinOutputChannels)
                settingsLibVm.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;
            else
                if (ChannelNum == BaseObject.MinOutputChannels + 1)
                    settingsLibVm.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;
                else
                    if (ChannelNum == BaseObject.MinOutputChannels + 2)
                        settingsLibVm.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;
                    else
                        settingsLibVm.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;

            settingsLibVm.CurrentChannelNo = ChannelNum;

            settingsLibVm.ShowSettingsDialog();
        }

        
        /// <summary>
        /// Marking the key handled stops the key event from being routed any further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Mark key as handled!
            e.Handled = true;

            Key pressedKey = e.Key;
        }
    }
}
