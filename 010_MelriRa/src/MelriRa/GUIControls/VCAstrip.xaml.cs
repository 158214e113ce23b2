/*
 * A per-VCA strip that shows one meter row for each console input channel, with only the channels
 * listed in ChannelToVCA_Value visible. The constructor calls GetConsoleSize and then builds one
 * collapsed VCAMeterCtrl per BaseObject.MaxInputChannels, binding them to ChannelView. Setting
 * ChannelToVCA_Value stores the byte list, and DoGUIUpdate then shows each channel whose 0-based
 * index appears in it and registers that meter in VCAMetersList. MetersVals pushes level bytes
 * only to those registered meters, so the assignment must be set before meter values take effect.
 * Names, button dimming and colour are set through separate calls, and a click on the assign
 * button raises PropertyChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Input;

using System.Linq;


namespace MelriRa.GUIControls
{
    public partial class VCAstrip : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region private fields

        /// <summary>
        /// One meter per input channel, created in the constructor; list position equals the
        /// 0-based channel index used by m_Data, VCANamesList and VCAMetersStruct.channelind.
        /// </summary>
        private List<VCAMeterCtrl> ChannelList = new List<VCAMeterCtrl>();
        /// <summary>
        /// Holds a VCAMetersStruct for each meter DoGUIUpdate made visible; MetersVals updates only
        /// these entries.
        /// </summary>
        private ArrayList VCAMetersList = new ArrayList();
        /// <summary>
        /// Last non-null ChannelToVCA_Value; each byte is compared with 0-based channel indices,
        /// and its length sets the row height.
        /// </summary>
        private byte[] m_Data;
        private int[] m_DataElementCount;
        private int[,] m_VCABins;
        /// <summary>
        /// 0-based VCA number from the constructor; element names add 1 to it.
        /// </summary>
        private int VCA_member;
        /// <summary>
        /// Sized (MaxInputChannels + 1) * 2 in InitAudioArrays and replaced by each MetersVals
        /// assignment.
        /// </summary>
        private byte[] metersVals;
        /// <summary>
        /// Slot i lists the meters renamed by ChannelToNames for 1-based channel i + 1.
        /// </summary>
        private ArrayList[] VCANamesList;
        /// <summary>
        /// Total height shared out among the rows when any channel is visible.
        /// </summary>
        private const double containerheight = 1088;

        #endregion
        /// <summary>
        /// Pairs a meter with its 0-based channel index; as a struct it compares by field values,
        /// so ArrayList.Contains and Remove match a freshly built copy with the same meter and
        /// index.
        /// </summary>
        public struct VCAMetersStruct
        {
            public VCAMeterCtrl vcameterctrl;
            public int channelind;
        }
      
        // Using a DependencyProperty as the backing store for ChannelToVCA_Value.  
        // This enables animation, styling, binding, etc... 
        public static readonly DependencyProperty ChannelToVCA_Property =
            DependencyProperty.Register("ChannelToVCA_Value", typeof(byte[]), typeof(VCAstrip));

        // Using a DependencyProperty as the backing store for MetersVals_Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MetersVals_Property =
            DependencyProperty.Register("MetersVals_Value", typeof(byte[]), typeof(VCAstrip));

        // Using a DependencyProperty as the backing store for VCADisplaySurface_Value.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VCADisplaySurface_Property =
            DependencyProperty.Register("VCADisplaySurface_Value", typeof(Galritra.Objects.SurfaceObject), typeof(VCAstrip));
     
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(fieldName));
            }
        }
         public Galritra.Objects.SurfaceObject VCADisplaySurface_Value
        {
            get { return (Galritra.Objects.SurfaceObject)GetValue(VCADisplaySurface_Property); }
            set { SetValue(VCADisplaySurface_Property, value); }
        }

         /// <summary>
         /// VCANum is the 0-based VCA number; InitAudioArrays runs first so GetConsoleSize is
         /// called before MaxInputChannels is read here.
         /// </summary>
         public VCAstrip(int VCANum)
        {
            InitializeComponent();
            this.InitAudioArrays();
              
            ChannelView.Items.Clear();

            
            string rowname;
            object elem = null;
            object btnelem = null;

            for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
            {
                // Every meter starts collapsed and is named chN_M with 1-based channel N and VCA
                // M, e.g. channel index 2 on VCA 0 gives ch3_1.
                VCAMeterCtrl newChannelMeter = new VCAMeterCtrl() { Name = "ch" + (i + 1).ToString() + "_" + (VCANum+1).ToString(), CurrentText = "CH" + (i + 1).ToString(), Margin = new Thickness(0, 0, 0, 0), Height = 17, MinHeight = 17, MaxHeight = 32, Visibility = Visibility.Collapsed };
                ChannelList.Add(newChannelMeter);
            }
            ChannelView.ItemsSource = ChannelList;

            m_Data = new byte[16];
            m_DataElementCount = new int[16];
            // One row per input channel and 16 columns, the same width as the initial m_Data.
            m_VCABins = new int[Galritra.Objects.BaseObject.MaxInputChannels, 16];
            this.VCA_member = VCANum;
            // GetUpperBound returns the last valid index, so the loops below are inclusive and set
            // every cell to 0xff.
            int upper1 = this.m_VCABins.GetUpperBound(0);
            int upper2 = this.m_VCABins.GetUpperBound(1);
            for (int j = 0; j <= upper2; j++)
            {
                int channel = 0;
                while (channel <= upper1)
                {
                    this.m_VCABins[channel, j] = 0xff;
                    channel++;
                }
            }


            for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
            {
                // make invisibles
                rowname = String.Format("ch{0}_{1}", (i + 1), (VCA_member + 1));
                // FindName searches this control's XAML name scope, so only elements registered
                // there under these names are collapsed.
                elem = this.FindName(rowname);
                if (elem != null)
                {
                    ((VCAMeterCtrl)elem).Visibility = Visibility.Collapsed;
                }
            }
            // Same pass for the names vcmeter1_M to vcmeter45_M.
            for (int i = 0; i < 45; i++)
            {
                // make invisibles
                rowname = String.Format("vcmeter{0}_{1}", (i + 1), (VCA_member + 1));
                btnelem = this.FindName(rowname);
                if (btnelem != null)
                {
                    ((VCAMeterCtrl)btnelem).Visibility = Visibility.Collapsed;
                }
            }

            // Must follow creation of ChannelList, since it indexes it for every channel.
            ActivateListNames();
            // Passes the zero-filled array through the setter; VCAMetersList is still empty here,
            // so no meter value changes yet.
            this.MetersVals = metersVals;
        }

        /// <summary>
        /// Sizes the level buffer to (channels + 1) * 2 bytes and one name slot per channel, e.g.
        /// 32 channels give 66 bytes.
        /// </summary>
        private void InitAudioArrays()
        {
            Galritra.Objects.BaseObject.GetConsoleSize();

            metersVals = new byte[(Galritra.Objects.BaseObject.MaxInputChannels + 1) * 2];
            VCANamesList = new ArrayList[Galritra.Objects.BaseObject.MaxInputChannels];
        }

        private void ActivateListNames()
        {

            object lv;
            lv = null;
            // Rebuilds every slot from scratch, then puts channel i's meter into slot i.
            for (int i1 = 0; i1 < VCANamesList.Length; i1++)
            {
                VCANamesList[i1] = new System.Collections.ArrayList();
            }
            for (int i1 = 0; i1 < (Galritra.Objects.BaseObject.MaxInputChannels); i1++)
            {
                lv = ChannelList[i1];
                if (lv != null)
                {
                    VCAMeterCtrl metrs = (VCAMeterCtrl)lv;
                    if (VCANamesList[i1].Contains(metrs) == false)
                        VCANamesList[i1].Add(metrs);
                }
            }

        }

        /// <summary>
        /// The setter stores the array in the dependency property and the field, then writes
        /// metersVals[channelind] to each registered visible meter; hidden channels are not
        /// updated.
        /// </summary>
        public byte[] MetersVals
        {
            set
            {
                SetValue(MetersVals_Property, value);

                this.metersVals = value;
                foreach (VCAMetersStruct tempmstruct in VCAMetersList)
                {
                    tempmstruct.vcameterctrl.MeterValue = metersVals[tempmstruct.channelind];
                }

            }

            get
            {
                return (byte[])GetValue(MetersVals_Property);
            }
        }
        public void UpdateVCAName(string name)
        {
            //the name changed so lets change it
            VCA_Assign.Titletext = name;

        }

        /// <summary>
        /// Dims the assign button (opacity 0.2, title 0.1) for an empty array or a single 0xff
        /// byte; a single other byte, a null array or any longer array shows it fully.
        /// </summary>
        public void UpdateVCAStatus(byte[] vcablock)
        {
            VcaAssignButton smallchanbut = VCA_Assign;
            //surface changed lets see if anything was enabled

            if ((vcablock != null) && (vcablock.Length == 0))
            {
                // disable
                smallchanbut.VcaButton.Opacity = 0.2;
                smallchanbut.Title.Opacity = 0.1;
            }
            // if the VCA is not assigned to any channel then 
            // one byte  is passed in the byte[], the VCA number, or 0xFF if it is not assigned
            else if ((vcablock != null) && (vcablock.Length == 1))
            {
                if (vcablock[0] == 0xff)
                {
                    // disable
                    smallchanbut.VcaButton.Opacity = 0.2;
                    smallchanbut.Title.Opacity = 0.1;
                }
                else
                {
                    // enable
                    smallchanbut.VcaButton.Opacity = 1;
                    smallchanbut.Title.Opacity = 1;
                }
            }
            else
            {
                // enable
                smallchanbut.VcaButton.Opacity = 1;
                smallchanbut.Title.Opacity = 1;
            }
        }

        /// <summary>
        /// chindex is 1-based: chindex 1 renames the meter in slot 0, and values below 1 or above
        /// MaxInputChannels fall outside the array and throw.
        /// </summary>
        public void ChannelToNames(int chindex, string name)
        {
            foreach (VCAMeterCtrl vcachan in VCANamesList[chindex - 1])
            {
                vcachan.CurrentText = name;
            }
        }

        public byte[] ChannelToVCA_Value
        {
            set
            {

                // A null assignment is ignored, leaving the stored value, m_Data and the visible
                // rows unchanged.
                if (value == null) return;

                SetValue(ChannelToVCA_Property, value);

                m_Data = value;
                // Runs after m_Data is replaced, since DoGUIUpdate reads it.
                DoGUIUpdate();

            }
            get
            {
                return (byte[])GetValue(ChannelToVCA_Property);
            }
        }

        /// <summary>
        /// Shows and registers each channel whose index appears in m_Data, hides and unregisters
        /// the rest, and resets every meter value either way.
        /// </summary>
        private void DoGUIUpdate()
        {
            object lv = null;
            //go through the names we need to show
            for (int i = 0; i <= Galritra.Objects.BaseObject.MaxInputChannels - 1; i++)
            {
                lv = ChannelList[i];
                if (lv != null)
                {
                    bool result = this.IsThisVisible(i);
                    if (result)
                    {
                        ((VCAMeterCtrl)lv).Foreground = Brushes.White;

                        ((VCAMeterCtrl)lv).KillMeterValue();

                        ((VCAMeterCtrl)lv).Visibility = Visibility.Visible;

                        VCAMetersStruct tempVCAMstruct = new VCAMetersStruct();
                        tempVCAMstruct.vcameterctrl = (VCAMeterCtrl)lv;
                        tempVCAMstruct.channelind = i;

                        if (VCAMetersList.Contains(tempVCAMstruct) == false)
                        {
                            VCAMetersList.Add(tempVCAMstruct);
                        }
                    }
                    else
                    {
                        ((VCAMeterCtrl)lv).Foreground = Brushes.Silver;

                        ((VCAMeterCtrl)lv).Visibility = Visibility.Collapsed;

                        ((VCAMeterCtrl)lv).KillMeterValue();

                        VCAMetersStruct tempVCAMstruct = new VCAMetersStruct();
                        tempVCAMstruct.vcameterctrl = (VCAMeterCtrl)lv;
                        tempVCAMstruct.channelind = i;

                        if (VCAMetersList.Contains(tempVCAMstruct) == true)
                        {
                            VCAMetersList.Remove(tempVCAMstruct);
                        }
                    }
                }
            }

            double itemheight = 17;

            // An empty m_Data hides every channel, so the list stays empty and the division below
            // never sees a zero length.
            if (VCAMetersList.Count > 0)
            {
                // For example, 16 bytes give 1088 / 16 = 68; WPF layout still caps each row at its
                // MaxHeight of 32.
                itemheight = containerheight / m_Data.Length;

                // Applies to hidden meters too; when nothing is visible, the previous heights
                // stay.
                foreach (VCAMeterCtrl chmeter in ChannelList)
                {
                    chmeter.Height = itemheight;
                }
            }

        }

        /// <summary>
        /// Type 0 sets SetType to 16; any other value uses this strip's VCA_member.
        /// </summary>
        public void VCAColour(Byte type)
        {

            if (type == 0) VCA_Assign.SetType = 16;
            else VCA_Assign.SetType = VCA_member;
        }

        /// <summary>
        /// Linear scan of m_Data for a byte equal to the 0-based index, e.g. m_Data {0, 5} makes
        /// channels 0 and 5 visible; returns false for an empty array.
        /// </summary>
        bool IsThisVisible(int ind)
        {
            bool isvis = false;
            //go through all channels

            for (int i = 0; i < m_Data.Length; i++)
            {
                if (m_Data[i] == ind)
                {
                    isvis = true;
                    break;
                }

            }
            return isvis;
        }

        // ====================================================================================
        // Event handler for Mouse clicks on buttons
        // ====================================================================================
        private void VCA_Assign_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Listeners receive the 0-based VCA number as the property name, e.g. "3" for the
            // fourth strip.
            NotifyUpdate(VCA_member.ToString());
        }

    }
}
