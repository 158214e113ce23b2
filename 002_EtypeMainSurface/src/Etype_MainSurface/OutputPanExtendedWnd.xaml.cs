using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Galritra.Objects;
using MelriRa.GUIControls;
using LorroFen;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for OutputPanExtendedWnd.xaml
    /// </summary>
    public partial class OutputPanExtendedWnd : Window
    {
        /// <summary>
        /// Floating window that pans an output bus on the bottom encoders. Only one bus is active
        /// at a time; OutPutExtWindow holds its number, or 255 when none.
        /// </summary>
        private const int OutputPanHeight = 650;

        private const int OutputPanWidth = 120;

        /// <summary>
        /// defaults for animating
        /// </summary>
        private double outputpanwndtopm = -1450;

        private const int outputpanwndtop = 324;

        /// <summary>
        /// where to store a pointer to the encoder controller
        /// </summary>
        private EncoderCtrlObj myHorizontalEncoderCtrlObj;

        /// <summary>
        /// private members
        /// </summary>

        private int m_channel;

        private DeviceManager m_DeviceManager;

        /// <summary>
        /// our encoder mode
        /// </summary>
        private SurfaceObject.EncoderControllerModes currentEncoderMode = SurfaceObject.EncoderControllerModes.EncoderModeOff;

        /// <summary>
        /// construct our extended output pan window
        /// </summary>
        public OutputPanExtendedWnd(DeviceManager dm)
        {
            this.InitializeComponent();

            this.MyDeviceManager = dm;
            this.IsShown = false;

            BaseObject tmpobject;
            ((MainSurfaceDm)this.MyDeviceManager).ObjectNameMap.TryGetValue("Bottom Encoder Controller", out tmpobject);
            // Null if "Bottom Encoder Controller" is not registered. OutputWindowSetup then fails
            // when it sets encoder modes.
            myHorizontalEncoderCtrlObj = (EncoderCtrlObj)tmpobject;
        }

        public DeviceManager MyDeviceManager
        {
            get
            {
                return m_DeviceManager;
            }

            set
            {
                m_DeviceManager = value;
            }
        }

        public bool IsShown { get; set; }

        public int ChannelNum
        {
            get
            {
                return m_channel;
            }

            set
            {
                m_channel = value;
            }
        }

        /// <summary>
        /// whether or not the input is in the custom controller
        /// </summary>
        public bool IsCustomCtrl { get; set; }

        private void LeftRightPanExtendedWnd_Loaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// method to setup our channel, setup all the other variables and launch our floating window
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="name"></param>
        /// <param name="Upperval"></param>
        /// <param name="IsCustom"></param>
        public void OutputWindowSetup(int channel, string name, Point Upperval, bool IsCustom)
        {
            this.ChannelNum = channel;
            bool oldIsCustom = this.IsCustomCtrl;
            this.IsCustomCtrl = IsCustom;
            // The previous channel is read before it is overwritten, so its pan assignments can be
            // restored below.
            int oldext = ((MainSurfaceDm)this.MyDeviceManager).OutPutExtWindow.Data;    //be careful of this
            ((MainSurfaceDm)this.MyDeviceManager).OutPutExtWindow.Data = (byte)this.ChannelNum;
            int custLoc = 0;
            if (this.IsCustomCtrl)
                custLoc = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(channel, false);

            //if there was another window running it will need to return assignments to the old.
            if (!(oldext == 255))//const 255 is OFF
            {
                ushort ptype;
                EncoderCtrlObj.PanSwitchStates pswitch;
                int oldLoc = 0;
                if (oldIsCustom)
                    oldLoc = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(oldext, false);
                ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.ReturnOutputPanTypes((ushort)oldext, oldLoc, oldIsCustom, out ptype, out pswitch);
                ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.UpdateAssignmentSetPan(oldext, ptype, true, pswitch, oldIsCustom, oldLoc);
            }


            // Bus modes, or a console with no mix channels, show the matrix form of the pan.
            if (((MainSurfaceDm)this.MyDeviceManager).GetBusMode(channel) == (byte)Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes.MatrixBusMode ||
                ((MainSurfaceDm)this.MyDeviceManager).GetBusMode(channel) == (byte)Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusModes.ListenBusMode ||
                BaseObject.MaxMixChannels == 0)
            {
                OutputPanLarge.MatrixModeValue = true;
            }
            else
            {
                OutputPanLarge.MatrixModeValue = false;
            }
            this.IsShown = true;
            this.Show();
            // Parked above the screen before the slide, so the window is never seen at its
            // previous spot.
            this.Top = -2000;
            myHorizontalEncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.EncoderModePanLR, this, this.ChannelNum, true, "");

            this.ChannelNameText.Content = name;

            // One-based slot. For example, channel 13 with 8 slots gives 13 % 8 + 1 = 6.
            int LeftEncoderIndex = ((this.ChannelNum) % (BaseObject.NumberOfMultiChannelSlots)) + 1;
            ((MainSurfaceDm)this.MyDeviceManager).outputPanObj.LeftEncoderIndex = LeftEncoderIndex;
            ((MainSurfaceDm)this.MyDeviceManager).outputPanObj.IsCustom = this.IsCustomCtrl;
            ((MainSurfaceDm)this.MyDeviceManager).outputPanObj.CustomLoc = custLoc;
            int ScreenOffset = 0;

            if (((MainSurfaceDm)this.MyDeviceManager).CustomScreenSideIsLeft)
                ScreenOffset = ((MainSurfaceDm)this.MyDeviceManager).ScreenOffsett;
            // Outputs are numbered after the inputs, so MaxInputChannels is subtracted from the
            // left strip index. For example, 8 slots, left strip 40, 32 inputs, offset 0 and
            // channel 3 give 8 - (16 - 3) = -5.
            int RightEncoderIndex = (BaseObject.NumberOfMultiChannelSlots - ((((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.LeftStripIndex - ScreenOffset - BaseObject.MaxInputChannels + BaseObject.NumberOfMultiChannelSlots) - this.ChannelNum));

            double UpValue = 0.0;

            // The window ends with its bottom edge at Upperval.Y.
            UpValue = Upperval.Y - this.Height;


            if (this.IsCustomCtrl)
            {
                List<LayerLibItem.Libitem> ss_ = ((MainSurfaceDm)this.MyDeviceManager).CurrentCustSurface.FindAll(x => x.Type != LayerLibItem.Libitem.Types.MasterChannel);
                int slij = custLoc;
                if (((MainSurfaceDm)this.MyDeviceManager).CustomScreenSideIsLeft)
                {
                    this.Left = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.Left + (slij * BaseObject.ChannelSlotWidth);
                }
                else
                {
                    // On the right-hand screen, custom positions are shifted past the normal
                    // slots, less the screen offset.
                    this.Left = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.Left + ((slij + BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)this.MyDeviceManager).ScreenOffsett) * BaseObject.ChannelSlotWidth);
                }
            }
            else
            {
                this.Left = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.Left + (RightEncoderIndex * BaseObject.ChannelSlotWidth);
            }

            DoubleAnimation animation = new DoubleAnimation(UpValue, new Duration(TimeSpan.FromSeconds(.1)));
            this.BeginAnimation(Window.TopProperty, animation);

            this.Topmost = true;
        }


        /// <summary>
        /// our cur enc mode
        /// </summary>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode
        {
            get
            {
                return currentEncoderMode;
            }
            set
            {
                currentEncoderMode = value;
            }
        }

        /// <summary>
        /// method to close the output pan when done
        /// </summary>
        public void OnClickOutputPanDoneExtracted()
        {
            //Slide the window away
            DoubleAnimation animation = new DoubleAnimation(outputpanwndtopm, new Duration(TimeSpan.FromSeconds(.2)));
            this.BeginAnimation(Window.TopProperty, animation);

            //done
            this.IsShown = false;//take this window off
            ((MainSurfaceDm)this.MyDeviceManager).OutPutExtWindow.Data = 255;//const 255 is OFF
            ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.middlemousedown = false;
            //since we are manually ending this extended window, we need to return to the last assignment before leaving.

            int lastLocII = 0;//default in case of non custom.
            if (this.IsCustomCtrl)
            {//replace last assignment on close
                // If the custom controller does not exist yet, the custom branch skips the restore
                // entirely.
                if (((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.CustomStripController != null)
                {//in case we close before this even exists.
                    //we need to know the disp index we would be on to get the right state.
                    lastLocII = ((MainSurfaceDm)this.MyDeviceManager).MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(this.ChannelNum, false);
                    ushort ptype;
                    EncoderCtrlObj.PanSwitchStates pswitch;
                    ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.ReturnOutputPanTypes((ushort)(this.ChannelNum), lastLocII, this.IsCustomCtrl, out ptype, out pswitch);
                    //custloc is needed in index mode to return the right locii state.
                    ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.UpdateAssignmentSetPan(this.ChannelNum, ptype, true, pswitch, this.IsCustomCtrl, lastLocII);
                }
            }
            else
            {//replace last assignment on close
                // Non-custom outputs restore with location 0.
                ushort ptype;
                EncoderCtrlObj.PanSwitchStates pswitch;
                ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.ReturnOutputPanTypes((ushort)(this.ChannelNum), lastLocII, this.IsCustomCtrl, out ptype, out pswitch);
                ((MainSurfaceDm)this.MyDeviceManager).PanEncoders.UpdateAssignmentSetPan(this.ChannelNum, ptype, true, pswitch, this.IsCustomCtrl, lastLocII);
            }
        }

        /// <summary>
        /// doneout button clocked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickOutputPanDone(object sender, RoutedEventArgs e)
        {
            this.OnClickOutputPanDoneExtracted();
        }



        /// <summary>
        /// debug keypress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
