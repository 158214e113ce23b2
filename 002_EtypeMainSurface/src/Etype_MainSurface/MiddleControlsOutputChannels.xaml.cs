/*
 * Shows the matrix (output bus) sends of one output strip as a column of small bus controls and
 * opens a larger floating window that mirrors them. The constructor hides the rows above the
 * configured output count and loads the XAML bus controls into an indexed array. A left mouse-up
 * calls BusesUp, which closes the conflicting right-hand windows and has CreateMatrixBusSend build
 * or reuse the right matrix window. CreateMatrixBusSend copies visibility and names into that
 * window, places it beside the main window and switches the encoders to matrix mode. Selection
 * changes go through UpdateBusesToSelectedIndex, which queues the update on the dispatcher of
 * whichever matrix window is showing.
 */
using Galritra.Objects;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Media.Effects;
using MelriRa.Globals;
using System.Windows.Threading;
using DALRIVIK_Globals;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for MiddleControlsOutputChannels.xaml
    /// </summary>
    public partial class MiddleControlsOutputChannels : UserControl
    {
        /// <summary>
        /// Added to the left edge of the matrix window when it is left-aligned and subtracted from
        /// it when it is right-aligned; at zero the window sits flush against the edge.
        /// </summary>
        private const int leftrightwndoffset = 0;

		public string						busChannelName;
		public MiddleControlsClass			middlectrlclass;

		public MainSurfaceDm			        myMainSurfaceDm;

		private int							stripindex = 0;

		private bool isControlVisible = true;
		private bool busWndExists = false;
		private bool isLeftWnd = false;


		private bool matrixStrip = false;
		private bool monitorStrip = false;
		private bool monitorlrStrip = false;

		private bool lcrStrip = false;
		private bool phonesStrip = false;
		private bool wedgeStrip = false;

		/// <summary>
		/// Has 72 slots, but the constructor fills only indexes 0 to 61, from BusContrOutput1 to
		/// BusContrOutput62, so higher slots stay null.
		/// </summary>
		private MelriRa.GUIControls.BusControlSmallOutput[] BusControlArray;

		/// <summary>
		/// Indexes below MaxOutputChannels + MaxListenChannels are returned as they are; any larger
		/// index is logged and answered with the control in slot 0, so callers always get an
		/// element from the array.
		/// </summary>
		public MelriRa.GUIControls.BusControlSmallOutput getBusControl(int index)
		{
			if(index < (BaseObject.MaxOutputChannels + BaseObject.MaxListenChannels))
			return BusControlArray[index];
			else
			{
				Logger.Write("BusControlSmallOutput Index Error", MelriRa.Properties.ClassSettings.Default.ProcessName);
				return BusControlArray[0];
			}
		}


		public EncoderCtrlObj EncoderCtrlObj;


		/// <summary>
		/// Created here but never started or given a handler in this class.
		/// </summary>
		private DispatcherTimer tmrBuses = new DispatcherTimer();

        public MiddleControlsOutputChannels()
        {
            this.InitializeComponent();

			BusControlArray = new MelriRa.GUIControls.BusControlSmallOutput[72];
			// The middlectrlclass field has not been assigned yet, so this gives no usable
			// context; the real one arrives when MiddleCtrlCl is set.
			this.DataContext = middlectrlclass;

			IsControlVisible = true;
			



			// An exception anywhere in this block is caught and dropped, so the remaining rows
			// keep their XAML visibility and later array slots stay unset.
			try
			{

				// Height of the matrix viewbox for the larger layouts; only the 24- and 30-output
				// cases below make it smaller.
				MtxViewBox.Height = 776;

				// Collapses every matrix row pair above the output count. For example, with 30
				// outputs the pairs 31_32 through 61_62 go and 1 to 30 stay. The default case
				// hides the same rows as 48, and 62 hides nothing.
				switch (BaseObject.MaxOutputChannels)
				{
					case 24:
						Mtx_25_26.Visibility = Visibility.Collapsed;
						Mtx_27_28.Visibility = Visibility.Collapsed;
						Mtx_29_30.Visibility = Visibility.Collapsed;
						Mtx_31_32.Visibility = Visibility.Collapsed;
						Mtx_33_34.Visibility = Visibility.Collapsed;
						Mtx_35_36.Visibility = Visibility.Collapsed;
						Mtx_37_38.Visibility = Visibility.Collapsed;
						Mtx_39_40.Visibility = Visibility.Collapsed;
						Mtx_41_42.Visibility = Visibility.Collapsed;
						Mtx_43_44.Visibility = Visibility.Collapsed;
						Mtx_45_46.Visibility = Visibility.Collapsed;
						Mtx_47_48.Visibility = Visibility.Collapsed;
						Mtx_49_50.Visibility = Visibility.Collapsed;
						Mtx_51_52.Visibility = Visibility.Collapsed;
						Mtx_53_54.Visibility = Visibility.Collapsed;
						Mtx_55_56.Visibility = Visibility.Collapsed;
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						MtxViewBox.Height = 550;
						break;
					case 30:
						Mtx_31_32.Visibility = Visibility.Collapsed;
						Mtx_33_34.Visibility = Visibility.Collapsed;
						Mtx_35_36.Visibility = Visibility.Collapsed;
						Mtx_37_38.Visibility = Visibility.Collapsed;
						Mtx_39_40.Visibility = Visibility.Collapsed;
						Mtx_41_42.Visibility = Visibility.Collapsed;
						Mtx_43_44.Visibility = Visibility.Collapsed;
						Mtx_45_46.Visibility = Visibility.Collapsed;
						Mtx_47_48.Visibility = Visibility.Collapsed;
						Mtx_49_50.Visibility = Visibility.Collapsed;
						Mtx_51_52.Visibility = Visibility.Collapsed;
						Mtx_53_54.Visibility = Visibility.Collapsed;
						Mtx_55_56.Visibility = Visibility.Collapsed;
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						MtxViewBox.Height = 580;
						break;
					case 48:
						Mtx_49_50.Visibility = Visibility.Collapsed;
						Mtx_51_52.Visibility = Visibility.Collapsed;
						Mtx_53_54.Visibility = Visibility.Collapsed;
						Mtx_55_56.Visibility = Visibility.Collapsed;
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						break;
					case 54:
						Mtx_53_54.Visibility = Visibility.Collapsed;
						Mtx_55_56.Visibility = Visibility.Collapsed;
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						break;
					case 56:
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						break;
					case 62:
						break;
					default:
						Mtx_49_50.Visibility = Visibility.Collapsed;
						Mtx_51_52.Visibility = Visibility.Collapsed;
						Mtx_53_54.Visibility = Visibility.Collapsed;
						Mtx_55_56.Visibility = Visibility.Collapsed;
						Mtx_57_58.Visibility = Visibility.Collapsed;
						Mtx_59_60.Visibility = Visibility.Collapsed;
						Mtx_61_62.Visibility = Visibility.Collapsed;
						break;
				}

				// Slot n holds BusContrOutput(n+1), which lets getBusControl and
				// CreateMatrixBusSend turn a zero-based bus number into its control.
				this.BusControlArray[0] = this.BusContrOutput1;
				this.BusControlArray[1] = this.BusContrOutput2;
				this.BusControlArray[2] = this.BusContrOutput3;
				this.BusControlArray[3] = this.BusContrOutput4;
				this.BusControlArray[4] = this.BusContrOutput5;
				this.BusControlArray[5] = this.BusContrOutput6;

				this.BusControlArray[6] = this.BusContrOutput7;
				this.BusControlArray[7] = this.BusContrOutput8;
				this.BusControlArray[8] = this.BusContrOutput9;
				this.BusControlArray[9] = this.BusContrOutput10;
				this.BusControlArray[10] = this.BusContrOutput11;
				this.BusControlArray[11] = this.BusContrOutput12;

				this.BusControlArray[12] = this.BusContrOutput13;
				this.BusControlArray[13] = this.BusContrOutput14;
				this.BusControlArray[14] = this.BusContrOutput15;
				this.BusControlArray[15] = this.BusContrOutput16;
				this.BusControlArray[16] = this.BusContrOutput17;
				this.BusControlArray[17] = this.BusContrOutput18;

				this.BusControlArray[18] = this.BusContrOutput19;
				this.BusControlArray[19] = this.BusContrOutput20;
				this.BusControlArray[20] = this.BusContrOutput21;
				this.BusControlArray[21] = this.BusContrOutput22;
				this.BusControlArray[22] = this.BusContrOutput23;
				this.BusControlArray[23] = this.BusContrOutput24;

				this.BusControlArray[24] = this.BusContrOutput25;
				this.BusControlArray[25] = this.BusContrOutput26;
				this.BusControlArray[26] = this.BusContrOutput27;
				this.BusControlArray[27] = this.BusContrOutput28;
				this.BusControlArray[28] = this.BusContrOutput29;
				this.BusControlArray[29] = this.BusContrOutput30;

				this.BusControlArray[30] = this.BusContrOutput31;
				this.BusControlArray[31] = this.BusContrOutput32;
				this.BusControlArray[32] = this.BusContrOutput33;
				this.BusControlArray[33] = this.BusContrOutput34;
				this.BusControlArray[34] = this.BusContrOutput35;
				this.BusControlArray[35] = this.BusContrOutput36;

				this.BusControlArray[36] = this.BusContrOutput37;
				this.BusControlArray[37] = this.BusContrOutput38;
				this.BusControlArray[38] = this.BusContrOutput39;
				this.BusControlArray[39] = this.BusContrOutput40;
				this.BusControlArray[40] = this.BusContrOutput41;
				this.BusControlArray[41] = this.BusContrOutput42;

				this.BusControlArray[42] = this.BusContrOutput43;
				this.BusControlArray[43] = this.BusContrOutput44;
				this.BusControlArray[44] = this.BusContrOutput45;
				this.BusControlArray[45] = this.BusContrOutput46;
				this.BusControlArray[46] = this.BusContrOutput47;
				this.BusControlArray[47] = this.BusContrOutput48;

				this.BusControlArray[48] = this.BusContrOutput49;
				this.BusControlArray[49] = this.BusContrOutput50;
				this.BusControlArray[50] = this.BusContrOutput51;
				this.BusControlArray[51] = this.BusContrOutput52;
				this.BusControlArray[52] = this.BusContrOutput53;
				this.BusControlArray[53] = this.BusContrOutput54;

				this.BusControlArray[54] = this.BusContrOutput55;
				this.BusControlArray[55] = this.BusContrOutput56;
				this.BusControlArray[56] = this.BusContrOutput57;
				this.BusControlArray[57] = this.BusContrOutput58;
				this.BusControlArray[58] = this.BusContrOutput59;
				this.BusControlArray[59] = this.BusContrOutput60;

				this.BusControlArray[60] = this.BusContrOutput61;
				this.BusControlArray[61] = this.BusContrOutput62;

            }
          catch (Exception)
          {
          }

		}
		


		/// <summary>
		/// Setting false uses Hidden rather than Collapsed, so the border keeps its layout space;
		/// BusesUp does nothing while this is false.
		/// </summary>
		public bool IsControlVisible
		{
			get { return this.isControlVisible; }
			set 
			{
				isControlVisible = value;
				if (value == true)
				{
					this.border_middlecontrols.Visibility = Visibility.Visible;

				}
				else
				{

					this.border_middlecontrols.Visibility = Visibility.Hidden;
				}
			}

		}

        public bool BusWndExists
		{
			get { return this.busWndExists; }
			set { this.busWndExists = value; }
		}


        public bool IsLeftWnd
		{
			get { return this.isLeftWnd; }
			set { this.isLeftWnd = value; }
		}

		public MainSurfaceDm MainSurfDm
		{
			set { this.myMainSurfaceDm = value; }
			get { return this.myMainSurfaceDm; }
		}

		/// <summary>
		/// Besides toggling the label, the flag is copied to the bottom control of the same strip.
		/// This needs myMainSurfaceDm and middlectrlclass set first, or the setter throws.
		/// </summary>
		public bool MatrixStrip
		{
			get { return this.matrixStrip; }
			set 
			{ 
				matrixStrip = value;

				if (matrixStrip == true)
					this.txtMatrix.Visibility = Visibility.Visible;
				else
					this.txtMatrix.Visibility = Visibility.Hidden;

				BottomControlsOutputChannels btmcntrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(this.middlectrlclass.StripIndex);
				btmcntrl.MatrixStrip = this.matrixStrip;

			}
		}

		/// <summary>
		/// Same pattern as MatrixStrip: toggles the local label and copies the flag to the bottom
		/// control found by strip index.
		/// </summary>
		public bool MonitorStrip
		{
			get { return this.monitorStrip; }
			set { 
				monitorStrip = value;

				if (monitorStrip == true)
					this.txtMonitor.Visibility = Visibility.Visible;
				else
					this.txtMonitor.Visibility = Visibility.Hidden;

				BottomControlsOutputChannels btmcntrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(this.middlectrlclass.StripIndex);
				btmcntrl.MonitorStrip = this.monitorStrip;

			
			}

		}

		/// <summary>
		/// Only the local label changes here; unlike MatrixStrip and MonitorStrip, nothing is sent
		/// to the bottom control.
		/// </summary>
		public bool LCRStrip
		{
			get { return this.lcrStrip; }
			set
			{
				lcrStrip = value;

				if (lcrStrip == true)
					this.txtLCR.Visibility = Visibility.Visible;
				else
					this.txtLCR.Visibility = Visibility.Hidden;


			}
		}

		public bool MonitorLRStrip
		{
			get { return this.monitorlrStrip; }
			set 
			{
				monitorlrStrip = value;

				if (monitorlrStrip == true)
					this.txtMonitorLR.Visibility = Visibility.Visible;
				else
					this.txtMonitorLR.Visibility = Visibility.Hidden;


			}
		}

		public bool WedgeStrip
		{
			get { return this.wedgeStrip; }
			set 
			{
				wedgeStrip = value;

				if (wedgeStrip == true)
					this.txtWedge.Visibility = Visibility.Visible;
				else
					this.txtWedge.Visibility = Visibility.Hidden;
			}

		}

		public bool PhonesStrip
		{
			get { return this.phonesStrip; }
			set
			{
				phonesStrip = value;

				if (phonesStrip == true)
					this.txtPhonesLR.Visibility = Visibility.Visible;
				else
					this.txtPhonesLR.Visibility = Visibility.Hidden;
			}

		}


		/// <summary>
		/// Setting this is what gives the XAML bindings their data, because the constructor assigns
		/// a DataContext that is still null.
		/// </summary>
		public MiddleControlsClass MiddleCtrlCl
		{
			get
			{
				return middlectrlclass;
			}
			set
			{
				middlectrlclass = value;
				this.DataContext = middlectrlclass;
			}
		}

		public int StripIndex
		{
			get { return this.stripindex; }
			set { this.stripindex = value; }
		}


		/// <summary>
		/// Opens matrix sends on the right side only: right encoder controller, right-side offset
		/// and right matrix window, with IsLeftWnd forced false.
		/// </summary>
		public void BusesUp()
		{
			if (IsControlVisible == false)
				return;

				BaseObject tempBaseObj;
				// If the name is missing, TryGetValue leaves tempBaseObj null, and the cast below
				// then stores null in EncoderCtrlObj.
				myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out tempBaseObj);
                // Closes the open EQ windows of every strip when the shared EQ display is at
                // screen position 1, before the right-hand window opens.
                EQExist(1);

				IsLeftWnd = false;
				myMainSurfaceDm.BusRightOutput.Offset = 0;
				myMainSurfaceDm.AllowBusEncodersRight = true;

				this.EncoderCtrlObj = (EncoderCtrlObj)tempBaseObj;

				// A null window counts as not shown, so only an open bus-extended or input-gain
				// window on the right is closed.
				if ((myMainSurfaceDm.busextendwnd_right?.IsShown ?? false) == true)
				{
					myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();
				}

                if ((myMainSurfaceDm.inputgainwnd_right?.IsShown ?? false) == true)
                {
                    myMainSurfaceDm.inputgainwnd_right.CloseInputGainExtendedWnd();
                }

				// The returned window is stored back, so a window created on first use is reused
				// by later calls.
				myMainSurfaceDm.matrixextendwnd_right = this.CreateMatrixBusSend(myMainSurfaceDm.matrixextendwnd_right, this.EncoderCtrlObj, IsLeftWnd);
		}

		/// <summary>
		/// Builds or reuses the matrix window, fills its bus list from the current strip, places
		/// and shows it, then binds its title and sets encoder modes. Callers must store the
		/// returned window, because a new one is created when MatrixWnd is null.
		/// </summary>
		private BusExtendedWndOutput CreateMatrixBusSend(BusExtendedWndOutput MatrixWnd, EncoderCtrlObj Encoders, bool IsLeft)
		{
			int buscnt = 0;
			

			if (MatrixWnd == null)
			{
				MatrixWnd = new BusExtendedWndOutput(this,  Encoders); 
			}
			myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width = (int)MatrixWnd.Width;
			MatrixWnd.Topmost = true;
			MatrixWnd.Owner = myMainSurfaceDm.MyMultiChannelWindow;
			MatrixWnd.CurrentEncoderMode = SurfaceObject.EncoderControllerModes.BUS_CHANNELS;
			MatrixWnd.IsShown = true;
			MatrixWnd.IsLeftWnd = IsLeft;
			MatrixWnd.current_index = this.middlectrlclass.StripIndex;

			// Bus visibility comes from the middle control registered for this strip's index in
			// the strip controller, not directly from this instance.
			MiddleControlsOutputChannels MiddleControls = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(this.middlectrlclass.StripIndex);


			object obj;
			int i = 1;
			// Walks the window's buses in order with i counting from 1, so the nth window bus
			// matches BusContrOutput n and array slot n-1. Each bus shows only if its small
			// control is visible, and buscnt counts the visible ones.
			foreach (BusControlOutput BusControl in MatrixWnd.BusList)
			{
				obj = MiddleControls.FindName("BusContrOutput" + i.ToString());

				if (((BusControlSmallOutput)obj).Visibility == Visibility.Visible)
				{
					BusControl.Visibility = Visibility.Visible;
					buscnt++;
				}
				else
				{
					BusControl.Visibility = Visibility.Collapsed;
				}
				// Bus names start after the mix channels in BusNamesArr, so window bus 1 reads
				// entry MaxMixChannels; the name is written to both the small control and the
				// window bus.
				BusControlArray[i - 1].BusA_LeftName_Value = MainSurfaceDm.BusNamesArr[i - 1 + BaseObject.MaxMixChannels];
				BusControl.BusA_LeftName_Value = MainSurfaceDm.BusNamesArr[i - 1 + BaseObject.MaxMixChannels];
				BusControl.BusButton_LeftName_Value = string.Format("Bus {0}", i);
				i++;
			}
			MatrixWnd.BusCountVal = buscnt;


			// Left windows align with the main window's left edge. Right windows align with a
			// right edge 1920 pixels further on. For example, with Left 0 and width 400 the window
			// goes to 1520. The offsets recorded on the main window are computed the same way.
			if (IsLeft == true)
			{
				MatrixWnd.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + leftrightwndoffset;
				myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;

				myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)MatrixWnd.Width;

			}
			else
			{
				MatrixWnd.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)MatrixWnd.Width - leftrightwndoffset;

				myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)MatrixWnd.Width;

				// The trim offset on the right also subtracts the width of outputtrimwnd_left,
				// which must already exist here or this line throws.
				myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)MatrixWnd.Width - (int)myMainSurfaceDm.outputtrimwnd_left.Width;

			}
			MatrixWnd.Show();
			// Topmost is set again after Show and Activate; Top is set only after the window has
			// been shown.
			MatrixWnd.Topmost = true;
			MatrixWnd.Activate();
			this.BusWndExists = true;




			MatrixWnd.Top =  300;
			// Channels are numbered from 1, so strip index 0 is channel 1; a result of zero or
			// less is logged and processing goes on.
			int currChanid = (this.middlectrlclass.StripIndex + 1);
			if (currChanid <= 0)
			{
				Logger.Write("Bad Index", MelriRa.Properties.ClassSettings.Default.ProcessName);
			}

			Binding myBinding = new Binding();
			bool doTheBinding = true;

			// Channels up to MaxMixChannels use a fixed title. Channels 1 to 3 get the matching
			// LCR name and skip the binding, and the window shows no bus prefix.
			if (currChanid <= BaseObject.MaxMixChannels)
			{
				switch (currChanid)
				{

					case 1:
						MatrixWnd.lblIG.Content = "";
						MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[0];
						doTheBinding = false;

						break;
					case 2:
						MatrixWnd.lblIG.Content = "";
						MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[1];
						doTheBinding = false;

						break;
					case 3:
						MatrixWnd.lblIG.Content = "";
						MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[2];
						doTheBinding = false;

						break;
				}
			}
			else
			{
				// Converts the channel to a zero-based bus in the window list. For example, if
				// MaxMixChannels were 3, strip index 5 gives channel 6 and bus 2, shown as "Bus 3
				// : ".
				int curridx = (currChanid - (BaseObject.MaxMixChannels + 1));

				//update the wnd display
				MatrixWnd.lblIG.Content = string.Format("Bus {0} : ", curridx + 1);
				myBinding.Source = MatrixWnd.BusList.ElementAt<BusControlOutput>(curridx) as BusControlOutput;

				// The strip's own bus is dimmed to 10 percent and disabled in the window, so it
				// cannot be chosen as a send to itself.
				MatrixWnd.BusList.ElementAt<BusControlOutput>(curridx).Opacity = 0.10;
				MatrixWnd.BusList.ElementAt<BusControlOutput>(curridx).IsEnabled = false;
				MatrixWnd.BusList.ElementAt<BusControlOutput>(curridx).BusA_LeftName_Value = BusControlArray[curridx].BusA_LeftName_Value;

			}
			// Binding the title to the selected bus's BusA_LeftName_Value keeps the window heading
			// in step when that bus is renamed.
			if (doTheBinding == true)
			{
				myBinding.Path = new PropertyPath("BusA_LeftName_Value");
				MatrixWnd.BusChannelName.SetBinding(Label.ContentProperty, myBinding);
			}

			EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.MATRIX_CHANNELS, MatrixWnd, this.middlectrlclass.StripIndex, true,"");

			// Gives the window's buses consecutive hardware event ids in list order, starting at
			// 522.
			ushort hwidx = 0;
			foreach (BusControlOutput Bus in MatrixWnd.BusList)
			{
				Bus.HwEvent = (BaseObject.HardwareEventIds)(522 + hwidx);
				hwidx++;
			}

			return MatrixWnd;
		}

        /// <summary>
        /// Scans every slot, counting outputs, mix channels and extra slots, and closes a strip's
        /// EQ window when it is open and the shared EQ display sits at the given position.
        /// </summary>
        private void EQExist(byte position)
        {
			int totslots = BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots;

			for (int i = 0; i < totslots; i++)
			{
                TopControlsOutputChannels TopCntrl;
                TopCntrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(i);
                if(TopCntrl.EQSectionWndExists == true)
                {
                    if(MainSurfDm.EQSectionDisplay?.PositionOnScreen == position)
                    {
                        TopCntrl.CloseSingleEQWnd();
                    }
                }
            }
        }

		/// <summary>
		/// Closes whichever of the left and right matrix windows is showing; a null window is
		/// treated as closed.
		/// </summary>
		public void CloseBusWnd()
		{
			if ((myMainSurfaceDm.matrixextendwnd_left?.IsShown ?? false) == true)
			{
				myMainSurfaceDm.matrixextendwnd_left.CloseThisExtendWnd();
			}
			if ((myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false) == true)
			{
				myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();
			}
		}


		private delegate void UpdateBusesToSelectedChannel(int selectedch,bool isleft);
		/// <summary>
		/// Strips below LeftStripIndex go to the left matrix window first and fall back to the
		/// right one; other strips do the opposite. The work is queued with BeginInvoke on the
		/// chosen window's dispatcher, so this returns true at once and whether any window was
		/// showing is not reported.
		/// </summary>
		public bool UpdateBusesToSelectedIndex(int selectedchannel)
		{
			if (selectedchannel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
			{
				if ((myMainSurfaceDm.matrixextendwnd_left?.IsShown ?? false) == true)
					myMainSurfaceDm.matrixextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(this.UpdateBusesSelectedCh), selectedchannel, true);
				else if ((myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false) == true)
					myMainSurfaceDm.matrixextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(this.UpdateBusesSelectedCh), selectedchannel, false);

			}
			else
			{
				if ((myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false) == true)
					myMainSurfaceDm.matrixextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(this.UpdateBusesSelectedCh), selectedchannel, false);
				else if ((myMainSurfaceDm.matrixextendwnd_left?.IsShown ?? false) == true)
					myMainSurfaceDm.matrixextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(this.UpdateBusesSelectedCh), selectedchannel, true);

			}
			return true;
		}

		/// <summary>
		/// Checks the left/right choice again when the queued call runs, because a window may have
		/// closed or opened since it was queued; the window that is showing decides which side gets
		/// the shift.
		/// </summary>
		private void UpdateBusesSelectedCh(int channel, bool isleft)
		{


			if (channel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
			{

				if ((myMainSurfaceDm.matrixextendwnd_left?.IsShown ?? false) == true)
				{
					myMainSurfaceDm.matrixextendwnd_left.ShiftToSelectedIndex(channel,true);
				}
				else if ((myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false) == true)
				{
					myMainSurfaceDm.matrixextendwnd_right.ShiftToSelectedIndex(channel, false);
				}
			}
			else
			{
				if ((myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false) == true)
				{
					myMainSurfaceDm.matrixextendwnd_right.ShiftToSelectedIndex(channel, false);
				}
				else if ((myMainSurfaceDm.matrixextendwnd_left?.IsShown ?? false) == true)
				{
					myMainSurfaceDm.matrixextendwnd_left.ShiftToSelectedIndex(channel, true);
				}
			}
		}

		/// <summary>
		/// Marks double-clicks on a bus control as handled so they go no further up the element
		/// tree.
		/// </summary>
		private void OnBusControlOutputDoubleClick(object sender, MouseButtonEventArgs e)
		{

			e.Handled = true;
		}

	
		/// <summary>
		/// Tells the layer controller on a background task that the mouse is no longer down, then
		/// ignores right-clicks and clicks made while the cp or RecallSafe window is showing.
		/// </summary>
		private void OnMouseUpBusesOutput(object sender, MouseButtonEventArgs e)
		{

			Task.Factory.StartNew(() =>
				myMainSurfaceDm.LayerController.ProcessMouseDownState(false)
				);
			if (e.ChangedButton == MouseButton.Right)
				return;

            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;

			// The matrix window opens only while the multi-channel window allows selection.
			if (myMainSurfaceDm.MyMultiChannelWindow.AllowSelect == true)
				BusesUp();

			


		}


		/// <summary>
		/// Marks every key event as handled, so keys pressed here never reach parent elements; the
		/// key is read but not used.
		/// </summary>
		private void DumpKey(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			Key key = e.Key;


		}

	}

	}
