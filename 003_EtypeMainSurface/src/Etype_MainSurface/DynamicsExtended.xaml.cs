using Galritra.Objects;
using MelriRa.GUIControls;
using LorroFen;
using Microsoft.Expression.Media;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

#pragma warning disable 1591

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for DynamicsExtended.xaml
    /// </summary>
    public partial class DynamicsExtended : Window
    {
        public int current_index;
        private SurfaceObject.EncoderControllerModes currentEncoderMode;
        private EncoderCtrlObj myHorizEncoderCtrlObj;
        private TopControls topctrls;
        private DeviceManager MyDM;

        /// <summary>
        /// Opens on the strip currently selected in the top controls. The pointer is hidden over
        /// the window's interactive controls.
        /// </summary>
        public DynamicsExtended(TopControls tpct, EncoderCtrlObj horizEncoderCtrlObj, DeviceManager dm)
        {
            this.InitializeComponent();
            topctrls = tpct;
            MyDM = dm;
            current_index = topctrls.TopCtrlCl.StripIndex;
            this.myHorizEncoderCtrlObj = horizEncoderCtrlObj;
            IsShown = false;
            this.Height = 1080;

            btnOneLeft.Arrow_Dir_Value = ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = ArrowOrientation.Right;

            this.DynamicsLargeCtrl.Cursor = System.Windows.Input.Cursors.None;
            this.btnDone.Cursor = System.Windows.Input.Cursors.None;
            this.btnOneLeft.Cursor = System.Windows.Input.Cursors.None;
            this.btnOneRight.Cursor = System.Windows.Input.Cursors.None;

        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set
            {
                currentEncoderMode = value;
            }
        }

        /// <summary>
        /// realval becomes current_index and is the strip shifted to. This needs an entry named
        /// "Bottom Encoder Controller" of type LowerEncoderCtrlObj in ObjectNameMap; otherwise the
        /// cast or the next line throws.
        /// </summary>
        public void ShiftToSelectedIndex(int realval, int selectedindex)
        {
            BaseObject newenc;
            topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out newenc);

            var msd = (LowerEncoderCtrlObj)newenc;
            current_index = realval;
            msd.DynamicsWnd = this;
            msd.ShiftStripData(2);
            msd.ShiftToStrip(realval, false);
        }

        /// <summary>
        /// Clears every flag elsewhere that marks the dynamics window as shown. FindEncoderMode
        /// runs last, so it sees those cleared flags.
        /// </summary>
        public void OnDoneDynamicsExtracted()
        {
            this.topctrls.myMainSurfaceDm.dynext.IsShown = false;
            Close();
            topctrls.DynamicsWndExists = false;
            topctrls.myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            topctrls.myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels = false;
            myHorizEncoderCtrlObj.FindEncoderMode();
        }

        /// <summary>
        /// Collapses any open settings library first, so it does not stay open after this window
        /// closes.
        /// </summary>
        private void OnDoneDynamics(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);
            OnDoneDynamicsExtracted();
        }

        public int Current_Index
        {
            get { return current_index; }
            set { current_index = value; }
        }

        public bool IsShown { get; set; }


        private void OnOneLeft(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            // Already at the first strip, so there is nothing to the left.
            if (current_index == 0)
                return;

            // Represents the channel NUMBER shown to the user.
            int channel_number;
            // Represents the real channel NUMBER that needs to be sent to the Category controller, which is stored in the InputOutputMappingObj.
            // current_index-1 represents OnEachShift's 'current_index' after user pressed the left arrow button.
            int realindex = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 1));
            // If the realindex belongs to an inactive channel, skip it and take the one before it.
            if (topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)realindex) == ChannelModeTypeFlags.Inactive)
            {
                // Only one inactive neighbour is skipped, and the replacement is not checked
                // again. Example: current_index 5 with index 4 inactive reads index 3, and the two
                // decrements leave current_index at 3.
                if (current_index < 2)
                    return;
                realindex = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 2));
                //skip the unmapped channel on screen
                current_index--;
            }

            channel_number = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)realindex);

            //current_index 'moves' down 1 to point to the mapped channel in OnEachShift.
            current_index--;
            // Updated with the channel (This function displays the actual 'channel_number')
            // PLUS the 'current_index' so that the correct strip is SHOWN in the UI.
            ShiftToSelectedIndex(channel_number, current_index);

            // Pulses the channel name from size 20 to 30 and back. AutoReverse doubles the 0.25 s
            // duration to 0.5 s in total. To overrides the 30 passed to the constructor.
            DoubleAnimation da = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25)));
            da.From = 20;
            da.To = 30;
            da.AutoReverse = true;
            this.ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty, da);
            this.ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnOneRight(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.Dynamics, null);

            // MaxInputChannels - 1 is the last strip index, so there is nothing to the right.
            if (current_index == BaseObject.MaxInputChannels - 1)
                return;

            // Represents the channel NUMBER shown to the user.
            int channel_number;
            // Represents the real channel NUMBER that needs to be sent to the Category controller, which is stored in the InputOutputMappingObj.
            // current_index+1 represents OnEachShift's 'current_index' after user pressed the right arrow button.
            int realindex = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 1));
            // If the realindex belongs to an inactive channel, skip it and take the one after it.
            if (topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannelFlag((ushort)realindex) == ChannelModeTypeFlags.Inactive)
            {
                // Mirror of the left arrow. Example: current_index 5 with index 6 inactive reads
                // index 7 and ends at 7. Only one inactive neighbour is skipped.
                if (current_index + 2 > BaseObject.MaxInputChannels - 1)
                    return;
                realindex = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 2));
                //skip the unmapped channel on screen
                current_index++;
            }

            channel_number = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)realindex);
            //current_index 'moves' up by 1 to point to the mapped channel in OnEachShift.
            current_index++;

            ShiftToSelectedIndex(channel_number, current_index);

            // Same pulse as the left arrow.
            DoubleAnimation da = new DoubleAnimation(30, new Duration(TimeSpan.FromSeconds(0.25)));
            da.From = 20;
            da.To = 30;
            da.AutoReverse = true;
            this.ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty, da);
            this.ChannelNameText.FontWeight = FontWeights.Normal;
        }

        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            // The library numbers channels with Failed ones included. Each Failed channel below
            // current_index pushes the number up by one. Example: current_index 4 with channels 1
            // and 2 Failed gives ChannelNo 6.
            int ChannelNo = current_index;
            SettingsLibVM vm = SettingsLibVM.Factory(MyDM,SettingsLibItem.Types.Dynamics);
            vm.MyOffsetX = 710;
            vm.MyOffsetY = 163;

            for (ushort i = 0; i < current_index; i++)
            {
                if (((MainSurfaceDm)MyDM).I_O_MappingObj.getMappedInputChannelFlag(i) == ChannelModeTypeFlags.Failed)
                    ChannelNo = ChannelNo + 1;
            }

            vm.CurrentChannelType = SettingsLibManager.ChannelType.InputChannel;
            vm.CurrentChannelNo = ChannelNo;

            vm.ShowSettingsDialog();
        }

        /// <summary>
        /// Marks every key press as handled in the preview phase, so no control in this window gets
        /// keyboard input.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
