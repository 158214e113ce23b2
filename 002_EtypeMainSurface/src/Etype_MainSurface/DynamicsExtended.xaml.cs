/*
 * Code-behind for a dynamics window tied to one input strip. It starts at the strip index held by
 * the top controls. The left and right arrows step through the input slots and skip the right half
 * of a stereo pair. Each step resolves the slot through the I/O mapping to a channel, then hands
 * that channel to the object registered as "Bottom Encoder Controller". The settings-library
 * button turns the slot into a channel number by counting the stereo-left slots before it. Done
 * collapses the settings library, closes the window, clears the shown flags and has the horizontal
 * encoder re-evaluate its mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Galritra.Objects;
using Microsoft.Expression.Media;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.GUIControls;
using static LorroFen.SettingsLibManager;
using static LorroFen.SettingsLibItem;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for DynamicsExtended.xaml
    /// </summary>
    public partial class DynamicsExtended : Window
    {
        /// <summary>
        /// Slot position that the arrow handlers step and check against the range bounds.
        /// Current_Index reads and writes this same field.
        /// </summary>
        public int current_index;
        /// <summary>
        /// Stored and returned only through CurrentEncoderMode; nothing else in this class reads
        /// it.
        /// </summary>
        private Galritra.Objects.SurfaceObject.EncoderControllerModes currentEncoderMode = Galritra.Objects.SurfaceObject.EncoderControllerModes.NormalMode;
        private EncoderCtrlObj myHorizEncoderCtrlObj;
        private TopControls topctrls;


        DeviceManager MyDM;

        public DynamicsExtended(TopControls tpct, EncoderCtrlObj horizEncoderCtrlObj, DeviceManager dm)
        {
            InitializeComponent();

            topctrls = tpct;
            MyDM = dm;

            // Get the current selected strip index
            current_index = topctrls.TopCtrlCl.StripIndex;

            // Store the Horizontal Top encoder object
            myHorizEncoderCtrlObj = horizEncoderCtrlObj;

            // The window starts flagged as not shown and with a fixed height of 1080.
            this.IsShown = false;
            this.Height = 1080;

            // The two arrow controls are the same control type, pointed in opposite directions.
            btnOneLeft.Arrow_Dir_Value = ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = ArrowOrientation.Right;
        }

        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get { return currentEncoderMode; }
            set
            {
                currentEncoderMode = value;
            }
        }
        public void ShiftToSelectedIndex(int realval, int selectedindex)
        {
            BaseObject erp;
            // If no object has that name, erp stays null, and setting DynamicsWnd below then
            // throws a NullReferenceException.
            topctrls.myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out erp);
            EncoderCtrlObj myEncoderCtrlObj = (EncoderCtrlObj)erp;

            current_index                           = realval;
            ((LowerEncoderCtrlObj)myEncoderCtrlObj).DynamicsWnd = this;
            myEncoderCtrlObj.ShiftStripData(2);
            myEncoderCtrlObj.ShiftToStrip(realval,false);
        }

        public void OnDoneDynamicsExtracted()
        {
            // The shown flag is cleared on the main surface's own dynext reference, which can be a
            // different object from this.IsShown.
            topctrls.myMainSurfaceDm.dynext.IsShown = false;
            this.Close();
            topctrls.DynamicsWndExists = false;
            topctrls.myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
            topctrls.myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels = false;
            // This runs last, after all the flags above are cleared, so the horizontal encoder
            // sees the window as gone.
            myHorizEncoderCtrlObj.FindEncoderMode();
        }

        private void OnDoneDynamics(object sender, RoutedEventArgs e)
        {
            // The settings library is collapsed before the window closes.
            SettingsLibView.CollapseSettingsLib(Types.Dynamics, null );

            OnDoneDynamicsExtracted();
        }

        public int Current_Index
        {
            get { return current_index; }

            set
            {

                current_index = value;

            }
        }
        public bool IsShown
        {
            get;
            set;
        }

        /// <summary>
        /// Moves one strip to the left. If the slot to the left maps to the right half of a stereo
        /// pair, it lands on that pair's left slot. For example, from slot 5 with slot 4
        /// stereo-right, current_index ends at 3; otherwise it ends at 4.
        /// </summary>
        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(Types.Dynamics, null );

            // Slot 0 is the left edge, so there is nothing to step to.
            if (current_index == 0)
                return;


            int realidx;
            ushort chid = (ushort)topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 1));
            ChannelModeTypeFlags m = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannelFlag(chid);
            if (m == ChannelModeTypeFlags.Channel_Stereo_Right)
            {
                chid = (ushort)topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index - 2));
                current_index--;
            }
            // Only the final chid is turned into a channel, so a stereo pair is reached through
            // its left half.
            realidx = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel(chid);

            current_index--;
            ShiftToSelectedIndex(realidx, current_index);
            // The From and To set below replace this constructor target. AutoReverse runs the 0.25
            // s rise from 20 to 30 back down, so the name pulses for 0.5 s.
            double fromval = 30;
            DoubleAnimation myDoubleAnimation
                = new DoubleAnimation(fromval,
                    new Duration(TimeSpan.FromSeconds(0.25)));
            myDoubleAnimation.From = 20;
            myDoubleAnimation.To = 30;
            myDoubleAnimation.AutoReverse = true;
            ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty,
                                myDoubleAnimation);
            ChannelNameText.FontWeight = FontWeights.Normal;
        }
        /// <summary>
        /// Moves one strip to the right, jumping two slots when the next slot is the right half of
        /// a stereo pair. For example, from slot 3 with slot 4 stereo-right, current_index ends at
        /// 5.
        /// </summary>
        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(Types.Dynamics, null );


            // The last input slot is the right edge, so there is nothing to step to.
            if (current_index == (BaseObject.MaxInputChannels - 1))
                return;

            int realidx;
            ushort chid = (ushort)topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 1));
            ChannelModeTypeFlags m = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannelFlag(chid);
            if (m == ChannelModeTypeFlags.Channel_Stereo_Right)
            {
                // The last slot is the right half of the strip already shown: nothing to the right.
                if (current_index + 2 > BaseObject.MaxInputChannels - 1)
                    return;
                chid = (ushort)topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputIndex((ushort)(current_index + 2));
                current_index++;
            }
            realidx = topctrls.myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel(chid);

            current_index++;
            ShiftToSelectedIndex(realidx, current_index);
            double fromval = 30;
            DoubleAnimation myDoubleAnimation
                = new DoubleAnimation(fromval,
                    new Duration(TimeSpan.FromSeconds(0.25)));
            myDoubleAnimation.From = 20;
            myDoubleAnimation.To = 30;
            myDoubleAnimation.AutoReverse = true;
            ChannelNameText.BeginAnimation(TextBlock.FontSizeProperty,
                                myDoubleAnimation);
            ChannelNameText.FontWeight = FontWeights.Normal;
        }

        /// <summary>
        /// Opens the settings library for dynamics on the current strip, at fixed offsets 710 and
        /// 163.
        /// </summary>
        private void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            // Strip counters
            int currcid = (int)current_index;

            // Objects
            SettingsLibVM sm        = SettingsLibVM.Factory(MyDM, Types.Dynamics);

            sm.MyOffsetX            = 710;
            sm.MyOffsetY            = 163;

            // This cast throws if the device manager passed to the constructor is not a
            // MainSurfaceDm.
            InputOutputMappingObj x = ((MainSurfaceDm)MyDM).I_O_MappingObj;
            // Each stereo-left slot before the current one adds one to the channel number. For
            // example, at current_index 4 with slots 0 and 2 stereo-left, currcid becomes 6.
            for (ushort i = 0; i < current_index; i++)
            {
                if (x.getMappedInputChannelFlag(i) == ChannelModeTypeFlags.Channel_Stereo_Left)
                    currcid++;
            }
            sm.CurrentChannelType   = ChannelType.InputChannel;
            sm.CurrentChannelNo     = currcid;

            sm.ShowSettingsDialog();
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops it from routing any further.
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
