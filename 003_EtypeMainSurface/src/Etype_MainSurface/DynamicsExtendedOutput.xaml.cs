/*
 * A dynamics editing window for one output bus. Its encoder-controller object is looked up by name
 * in the device manager when the window is constructed. DynamicsWindowSetup shows the window for a
 * channel, switches the bottom encoders into output-dynamics mode and sets the layer controller's
 * dynamics flag. The arrow handlers step ChannelNum within range, shift the encoder strips and
 * animate the bus name. OnDoneDynamicsExtracted clears the same flags, restores the encoder mode
 * and hides the window, so a later DynamicsWindowSetup call can reuse it.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Galritra;
using Galritra.Objects;
using Galritra.Properties;

using MelriRa.GUIControls;

using Microsoft.Expression.Media;
using Microsoft.Win32;

using MainSurfaceControllerCode;
using LorroFen;
using System.Timers;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for DynamicsExtendedOutput.xaml
    /// </summary>
    /// 
    public partial class DynamicsExtendedOutput : Window
    {
        /// <summary>
        /// Vertical position constant for the window.
        /// </summary>
        private const int outputdynwndtop = 573;

        private SurfaceObject.EncoderControllerModes currentEncoderMode;
        /// <summary>
        /// Bottom encoder controller that this window drives; it stays null if the name lookup in
        /// the constructor finds nothing.
        /// </summary>
        EncoderCtrlObj myHorizEncoderCtrlObj;
        private DeviceManager m_DeviceManager;
        private int m_channel;
        /// <summary>
        /// Owning output-channel panel, set by DynamicsWindowSetup; while it is null
        /// OnDoneDynamicsExtracted does nothing.
        /// </summary>
        private TopControlsOutputChannels myParent;
     

        public DynamicsExtendedOutput(DeviceManager dm)
        {
            this.InitializeComponent();
            this.MyDeviceManager = dm;
            IsShown = false;

            // Fetches the shared encoder controller by its registered name so every strip shift
            // and mode change goes through the same object.
            BaseObject elobj;
            ((MainSurfaceDm)MyDeviceManager).ObjectNameMap.TryGetValue("Bottom Encoder Controller", out elobj);
            myHorizEncoderCtrlObj = ((EncoderCtrlObj)elobj);
            this.Height = 1080;
            // Points the two step buttons in opposite directions to match the OnOneLeft and
            // OnOneRight handlers.
            btnOneLeft.Arrow_Dir_Value = ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = ArrowOrientation.Right;
        }


        public bool IsShown { get; set; }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set { currentEncoderMode = value; }
        }

        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        public int ChannelNum
        {
            get { return m_channel; }
            set { m_channel = value; }
        }


        /// <summary>
        /// Must run before the window is used, since it supplies the parent that the done handlers
        /// rely on.
        /// </summary>
        public void DynamicsWindowSetup(int channel, TopControlsOutputChannels _myParent)
        {
            ChannelNum = channel;
            myParent = _myParent;
            // Lines the window up horizontally with the multichannel window.
            Left = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.Left;

            this.Topmost = true;
            this.Show();
            IsShown = true;
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            // Puts the encoders into output-dynamics mode for this channel after the window is
            // shown and IsShown is set.
            myHorizEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.OUTPUT_DYNAMICS, this, channel, true, "");
            var _currentFontSize = 30;
            // The bus name font grows from 20 to 30 over 0.25 s and, because AutoReverse is set,
            // shrinks back over another 0.25 s.
            var doubleAnimFont = new DoubleAnimation(_currentFontSize, new Duration(System.TimeSpan.FromSeconds(0.25)));
            doubleAnimFont.From = 20;
            doubleAnimFont.To = 30;
            doubleAnimFont.AutoReverse = true;

            ShiftToSelectedIndex(channel);
            var stringStripName = (int)channel;
            // The channel number indexes the bus-name array directly, so it must lie within that
            // array.
            string mytext = MainSurfaceDm.BusNamesArr[stringStripName].ToString();
            ChannelNameText.Content = mytext;
            ChannelNameText.BeginAnimation(TextControl.FontSizeProperty, doubleAnimFont);
            ChannelNameText.FontWeight = FontWeights.Normal;

            ((MainSurfaceDm)MyDeviceManager).LayerController.DynamicsIsShown_OutputChannels = true;
        }


        /// <summary>
        /// Clears any pending strip shift before moving the encoder strips to the requested
        /// channel, so two shifts do not overlap.
        /// </summary>
        public void ShiftToSelectedIndex(int selectedindex)
        {
            myHorizEncoderCtrlObj.ShiftStripData(2);  //clear any ongoing shifts
            myHorizEncoderCtrlObj.ShiftToStrip(selectedindex, true);
        }

        /// <summary>
        /// Turns off every flag DynamicsWindowSetup turned on and hands encoder mode selection back
        /// to the controller, then hides the window.
        /// </summary>
        public void OnDoneDynamicsExtracted()
        {
            if (myParent != null)
            {
                myParent.DynamicsWndExists = false;
                IsShown = false;
                ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.middlemousedown = false;
                ((MainSurfaceDm)MyDeviceManager).LayerController.DynamicsIsShown_OutputChannels = false;
                myHorizEncoderCtrlObj.FindEncoderMode();
                this.Hide();
            }
        }

        private void OnDoneDynamics(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);
            this.OnDoneDynamicsExtracted();
        }

        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);
            // Channel 0 is the lowest bus, so stepping left stops there.
            if (ChannelNum == 0)
            {
                return;
            }
            ChannelNum--;
            ShiftToSelectedIndex(ChannelNum);
            ChannelNameText.Content = MainSurfaceDm.BusNamesArr[ChannelNum];
            var _currentFontSize = 30;
            var doubleAnimFont = new DoubleAnimation(_currentFontSize, new Duration(System.TimeSpan.FromSeconds(0.25)));
            doubleAnimFont.From = 20;
            doubleAnimFont.To = 30;
            doubleAnimFont.AutoReverse = true;

            ChannelNameText.BeginAnimation(TextControl.FontSizeProperty, doubleAnimFont);
            ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);
            // The highest index is the sum of output, mix and extra slots minus one; for example 8
            // + 4 + 2 slots make 13 the last channel.
            if (ChannelNum == BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots - 1)
            {
                return;
            }
            ChannelNum++;
            ShiftToSelectedIndex(ChannelNum);
            ChannelNameText.Content = MainSurfaceDm.BusNamesArr[ChannelNum];

            var _currentFontSize = 30;
            var doubleAnimFont = new DoubleAnimation(_currentFontSize, new Duration(System.TimeSpan.FromSeconds(0.25)));
            doubleAnimFont.From = 20;
            doubleAnimFont.To = 30;
            doubleAnimFont.AutoReverse = true;

            ChannelNameText.BeginAnimation(TextControl.FontSizeProperty, doubleAnimFont);
            ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            // Start Settings Library Popup.
            var settinglibvm = SettingsLibVM.Factory(m_DeviceManager, SettingsLibItem.Types.Dynamics);
            settinglibvm.MyOffsetX = 651;
            settinglibvm.MyOffsetY = 213;
            // The settings library is told the bus type from the channel's offset from
            // MinOutputChannels: offset 0 is front fill, 1 is side, 2 is rear, and any other
            // channel is treated as a front output.
            if (ChannelNum == BaseObject.MinOutputChannels)
                settinglibvm.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_FILL_OUTPUT;
            else if (ChannelNum == BaseObject.MinOutputChannels + 1)
                settinglibvm.CurrentChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT;
            else if (ChannelNum == BaseObject.MinOutputChannels + 2)
                settinglibvm.CurrentChannelType = SettingsLibManager.ChannelType.REAR_OUTPUT;
            else
                settinglibvm.CurrentChannelType = SettingsLibManager.ChannelType.FRONT_OUTPUT;

            settinglibvm.CurrentChannelNo = this.ChannelNum;
            settinglibvm.ShowSettingsDialog();
            // End Settings Library Poup.
        }
  
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks every key event as handled so it goes no further along the routed event path.
            e.Handled = true;

            var key = e.Key;
        }
    }
}
