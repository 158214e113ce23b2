/*
 * Shows which input channels are assigned to each of 16 VCA lists and drives level meters for the
 * channels currently shown. The constructor builds one list of meter controls per VCA, one control
 * per input channel, and binds each list to a ChannelViewN items control. It also indexes the same
 * controls by channel in VCANamesList so that renames reach every VCA. Setting a
 * ChannelNToVCA_Value array stores it in m_Data and calls DoGUIUpdate, which shows the listed
 * channels of list N, hides the rest and keeps VCAMetersList in step; setting MetersVals then
 * pushes each shown channel's level into its control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Collections;

using Galritra.Objects;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for VCADisplayControl.xaml
    /// </summary>
    /// 
    public partial class VCADisplayControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each registration holds the array last set through its matching CLR property below; the
        /// redraw work lives in those CLR setters, not in a property-changed callback.
        /// </summary>
        public static readonly DependencyProperty MetersVals_Property = DependencyProperty.Register("MetersVals_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel1ToVCA_Property = DependencyProperty.Register("Channel1ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel2ToVCA_Property = DependencyProperty.Register("Channel2ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel3ToVCA_Property = DependencyProperty.Register("Channel3ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel4ToVCA_Property = DependencyProperty.Register("Channel4ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel5ToVCA_Property = DependencyProperty.Register("Channel5ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel6ToVCA_Property = DependencyProperty.Register("Channel6ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel7ToVCA_Property = DependencyProperty.Register("Channel7ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel8ToVCA_Property = DependencyProperty.Register("Channel8ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel9ToVCA_Property = DependencyProperty.Register("Channel9ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel10ToVCA_Property = DependencyProperty.Register("Channel10ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel11ToVCA_Property = DependencyProperty.Register("Channel11ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel12ToVCA_Property = DependencyProperty.Register("Channel12ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel13ToVCA_Property = DependencyProperty.Register("Channel13ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel14ToVCA_Property = DependencyProperty.Register("Channel14ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel15ToVCA_Property = DependencyProperty.Register("Channel15ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty Channel16ToVCA_Property = DependencyProperty.Register("Channel16ToVCA_Value", typeof(byte[]), typeof(VCADisplayControl));
        public static readonly DependencyProperty VCADisplaySurface_Property = DependencyProperty.Register("VCADisplaySurface_Value", typeof(Galritra.Objects.SurfaceObject), typeof(VCADisplayControl));

        /// <summary>
        /// Holds the 0-based channel indices most recently assigned to one VCA. Each ChannelNToVCA
        /// setter replaces it whole; IsThisVisible searches it and DoGUIUpdate divides the row
        /// height by its length.
        /// </summary>
        private byte[] m_Data;
        private int[] m_DataElementCount;
        /// <summary>
        /// A grid of MaxInputChannels by 16 cells, every cell set to 255 by the constructor.
        /// </summary>
        private int[,] m_VCABins;
        /// <summary>
        /// Its length of 16 sets how many VCAs the constructor's hide loops cover.
        /// </summary>
        private int[] m_VCA_member_count;

        /// <summary>
        /// Holds the last meter array set. The MetersVals setter indexes it by channel, so it must
        /// reach every channel index that is shown.
        /// </summary>
        private byte[] metersVals;
        /// <summary>
        /// Holds one list per input channel, containing that channel's meter control from each of
        /// the 16 VCA lists.
        /// </summary>
        private ArrayList[] VCANamesList;

        /// <summary>
        /// Pairs a meter control with the 0-based input channel whose level it shows. Default
        /// struct equality compares both fields, so Contains and Remove in DoGUIUpdate match an
        /// entry rebuilt from the same control and index.
        /// </summary>
        public struct VCAMetersStruct
        {
            public VCAMeterCtrl vcameterctrl;
            public int channelind;


            public VCAMetersStruct(VCAMeterCtrl vcamet, int chind)
            {
                vcameterctrl = vcamet;
                channelind = chind;

            }
        }

        #region Properties
        public Galritra.Objects.SurfaceObject VCADisplaySurface_Value
        {
            get { return (Galritra.Objects.SurfaceObject)GetValue(VCADisplaySurface_Property); }
            set
            {
                SetValue(VCADisplaySurface_Property, value);
            }
        }
        #endregion
        /// <summary>
        /// BaseObject.GetConsoleSize runs first, and both arrays are then sized from
        /// BaseObject.MaxInputChannels. metersVals gets two bytes per channel plus one extra pair,
        /// so 32 channels give 66 bytes.
        /// </summary>
        private void InitAudioArrays()
        {
            // Get the console size
            BaseObject.GetConsoleSize();

            metersVals = new byte[(BaseObject.MaxInputChannels + 1) * 2];
            VCANamesList = new ArrayList[BaseObject.MaxInputChannels];

        }

        /// <summary>
        /// Index k holds the meter controls of VCA k+1, with entry j for channel j+1; the sixteen
        /// lists below are added in order by the constructor.
        /// </summary>
        List<List<VCAMeterCtrl>> ChannelViewLists = new List<List<VCAMeterCtrl>>();
        List<VCAMeterCtrl> ChannelList1 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList2 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList3 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList4 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList5 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList6 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList7 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList8 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList9 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList10 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList11 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList12 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList13 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList14 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList15 = new List<VCAMeterCtrl>();
        List<VCAMeterCtrl> ChannelList16 = new List<VCAMeterCtrl>();

        /// <summary>
        /// Holds the visible meters across all VCA lists as VCAMetersStruct entries; the MetersVals
        /// setter walks it to route levels.
        /// </summary>
        ArrayList VCAMetersList = new ArrayList();

        /// <summary>
        /// Total height that DoGUIUpdate shares among the channels listed in m_Data.
        /// </summary>
        private double containerheight = 1088;

        /// <summary>
        /// The loops assume BaseObject.MaxVcas is 16. A larger value would index past the 16 lists,
        /// and a smaller one would leave lists empty that ActivateListNames later indexes.
        /// </summary>
        public VCADisplayControl()
        {
            InitializeComponent();
            InitAudioArrays();
            int i;
            string metstr;
            string basemetstr;
            object metobj = null;

            ChannelView1.Items.Clear();
            
            ChannelViewLists.Add(ChannelList1);
            ChannelViewLists.Add(ChannelList2);
            ChannelViewLists.Add(ChannelList3);
            ChannelViewLists.Add(ChannelList4);
            ChannelViewLists.Add(ChannelList5);
            ChannelViewLists.Add(ChannelList6);
            ChannelViewLists.Add(ChannelList7);
            ChannelViewLists.Add(ChannelList8);
            ChannelViewLists.Add(ChannelList9);
            ChannelViewLists.Add(ChannelList10);
            ChannelViewLists.Add(ChannelList11);
            ChannelViewLists.Add(ChannelList12);
            ChannelViewLists.Add(ChannelList13);
            ChannelViewLists.Add(ChannelList14);
            ChannelViewLists.Add(ChannelList15);
            ChannelViewLists.Add(ChannelList16);
            
            // Each control starts collapsed at 17 pixels, and its name encodes channel then VCA,
            // so ch3_2 is channel 3 in VCA 2.
            for (i=0;i<BaseObject.MaxVcas; i++)
            {
                int j;
                for (j = 0; j < BaseObject.MaxInputChannels; j++)
                {
                    VCAMeterCtrl vcae = new VCAMeterCtrl();
                    vcae.Name = "ch" + (j + 1).ToString() + "_" + (i + 1).ToString();
                    vcae.CurrentText = "CH" + (j + 1).ToString();
                    vcae.Margin = new Thickness(0,0,0,0);
                    vcae.Height = 17;
                    vcae.MinHeight = 17;
                    vcae.MaxHeight = 32;
                    vcae.Visibility = Visibility.Collapsed;
                    ChannelViewLists[i].Add(vcae);
                }
                // The items control is found by name and cast without a check, so a ChannelView
                // element must exist for each VCA index.
                metstr = "ChannelView" + (i + 1).ToString();
                metobj = this.FindName(metstr);
                ((System.Windows.Controls.ItemsControl)metobj).ItemsSource = ChannelViewLists[i];
            }

            //these ones are just to start off the graphics display
            m_Data = new byte[16];
            m_DataElementCount = new int[16];
            m_VCABins = new int[BaseObject.MaxInputChannels, 16];
            m_VCA_member_count = new int[16];

            for (i = 0; i < m_VCA_member_count.Length; i++)
            {
                m_VCA_member_count[i] = 0;
                m_VCA_member_count[i] = 0;
            }

            // GetUpperBound returns the last index, not the length, which is why both loops below
            // run inclusive.
            int xCount = m_VCABins.GetUpperBound(0);
            int yCount = m_VCABins.GetUpperBound(1);

            // Loop through the second dimension.
           for (int y = 0; y <= yCount; y++)
            {
                // Loop through the first dimension.
                for (int x = 0; x <= xCount; x++)
                {
                    m_VCABins[x,y] = 255;
                }
            }
            metobj = null;
            
            // Collapses any ch element that FindName resolves; names it cannot resolve are
            // skipped.
            for (i = 0; i < m_VCA_member_count.Length; i++)
            {
                int j;
                for (j = 0; j < BaseObject.MaxInputChannels; j++)
                {
                    metstr = "ch" + (j + 1).ToString() + "_" + (i + 1).ToString();
                    metobj = this.FindName(metstr);
                    if(metobj != null)
                        ((VCAMeterCtrl)metobj).Visibility = Visibility.Collapsed;
                }
            }
            
            for (i = 0; i < m_VCA_member_count.Length; i++)
            {
                int j;
                // Looks for up to 45 vcmeter elements per VCA and collapses those found.
                for (j = 0; j < 45; j++)
                {
                    basemetstr = "vcmeter" + (j + 1).ToString() + "_" + (i + 1).ToString();
                    metobj = this.FindName(basemetstr);
                    if (metobj != null)
                        ((VCAMeterCtrl)metobj).Visibility = Visibility.Collapsed;
                }
            }
            // ActivateListNames needs the lists filled above. MetersVals is set while
            // VCAMetersList is still empty, so only the stored array changes and no meter is
            // touched.
            ActivateListNames();
            MetersVals = metersVals;
        }

        /// <summary>
        /// Builds VCANamesList by channel: for channel j it gathers entry j from each of the 16 VCA
        /// lists, skipping duplicates. For example, VCANamesList[2] ends up holding ch3_1 through
        /// ch3_16.
        /// </summary>
        void ActivateListNames()
        {
            String basestr = "ch";
            String metstr;
            System.Object su1vca = null;
            int i;
            int j;

            for (i = 0; i < VCANamesList.Length; i++)
            {
                VCANamesList[i] = new ArrayList();
            }

            for (j = 0; j < BaseObject.MaxInputChannels; j++)
            {
                for (int k=0; k < 16; k++)
                {
                    metstr = basestr + (j + 1).ToString() + "_" + (k + 1).ToString();
          
                    su1vca = ChannelViewLists[k][j];
                    if (su1vca != null)
                    {
                        VCAMeterCtrl su1vca2 = (VCAMeterCtrl)su1vca;
                        if (!VCANamesList[j].Contains(su1vca2))
                            VCANamesList[j].Add(su1vca2);
                    }
                }
            }
        }

        #region Properties
        /// <summary>
        /// The setter stores the array, then each visible meter copies the byte at its channel
        /// index; a meter for channel index 5 shows value[5]. A null value throws once
        /// VCAMetersList is non-empty.
        /// </summary>
        public byte[] MetersVals
        {
            get { return (byte[])GetValue(MetersVals_Property); }
            set
            {
                SetValue(MetersVals_Property, value);
                metersVals = value;
                foreach (VCAMetersStruct met in VCAMetersList)
                {
                    met.vcameterctrl.MeterValue = metersVals[met.channelind];
                }
            }
        }

        /// <summary>
        /// vcaindex is appended as is, so it is 1-based, matching VCA_Assign1 onward as VCAColour
        /// names them. An index with no matching button does nothing.
        /// </summary>
        public void UpdateVCAName(int vcaindex,string name)
        {
            String basestr = "VCA_Assign";
            String metstr;
            object vcac = null;

 
                metstr = basestr + vcaindex.ToString();
                vcac = this.FindName(metstr);
                if (vcac != null)
                {
                    ((VcaAssignButton)vcac).Titletext = name;
                }

        }

        /// <summary>
        /// Dims the button to 0.2 and its title to 0.1 when the block is empty or is the single
        /// byte 0xFF. Any other block, including any longer one, shows both at full opacity. An
        /// unknown index is ignored.
        /// </summary>
        public void UpdateVCAStatus(int vcaindex, byte[] vcablock)
        {
            String basestr = "VCA_Assign";
            String metstr;
            object vcac = null;

 
                metstr = basestr + vcaindex.ToString();
                vcac = this.FindName(metstr);
                if (vcac != null)
                {
                    VcaAssignButton vcac2 = (VcaAssignButton)vcac;
                    if (vcablock.Length == 0)
                    {
                        vcac2.VcaButton.Opacity = 0.2;
                        vcac2.Title.Opacity = 0.1;
                    }
                    else if (vcablock.Length == 1)
                    {
                        if (vcablock[0] == 0xFF)
                        {
                            vcac2.VcaButton.Opacity = 0.2;
                            vcac2.Title.Opacity = 0.1;
                        }
                        else
                        {
                            vcac2.VcaButton.Opacity = 1;
                            vcac2.Title.Opacity = 1;
                        }
                    }
                    else
                    {
                        vcac2.VcaButton.Opacity = 1;
                        vcac2.Title.Opacity = 1;
                    }
                }

        }


        /// <summary>
        /// chindex is 1-based: a name for channel 3 goes to VCANamesList[2] and relabels that
        /// channel's control in every VCA list.
        /// </summary>
        public void ChannelToNames(int chindex, string name)
        {
            foreach (VCAMeterCtrl vcamc in VCANamesList[chindex - 1])
            {
                vcamc.CurrentText = name;
            }
        }

        /// <summary>
        /// The number N in each ChannelNToVCA_Value property selects list N-1 in DoGUIUpdate. The
        /// array gives the 0-based channel indices to show there and replaces m_Data, so only the
        /// last array set is kept.
        /// </summary>
        public byte[] Channel1ToVCA_Value
        {
            get { return (byte[])GetValue(Channel1ToVCA_Property); }
            set
            {
                SetValue(Channel1ToVCA_Property, value);
                String basestr = "ch1_";
                m_Data = value;
                DoGUIUpdate(basestr, 1);
            }
        }

         public byte[] Channel2ToVCA_Value
        {
            get { return (byte[])GetValue(Channel2ToVCA_Property); }
            set
            {
                SetValue(Channel2ToVCA_Property, value);
                String basestr = "ch2_";
                m_Data = value;
                DoGUIUpdate(basestr, 2);
            }
        }

        public byte[] Channel3ToVCA_Value
        {
            get { return (byte[])GetValue(Channel3ToVCA_Property); }
            set
            {
                SetValue(Channel3ToVCA_Property, value);
                String basestr = "ch3_";
                m_Data = value;
                DoGUIUpdate(basestr, 3);
            }
        }

        public byte[] Channel4ToVCA_Value
        {
            get { return (byte[])GetValue(Channel4ToVCA_Property); }
            set
            {
                SetValue(Channel4ToVCA_Property, value);
                String basestr = "ch4_";
                m_Data = value;
                DoGUIUpdate(basestr, 4);
            }
        }

        public byte[] Channel5ToVCA_Value
        {
            get { return (byte[])GetValue(Channel5ToVCA_Property); }
            set
            {
                SetValue(Channel5ToVCA_Property, value);
                String basestr = "ch5_";
                m_Data = value;
                DoGUIUpdate(basestr, 5);
            }
        }

        public byte[] Channel6ToVCA_Value
        {
            get { return (byte[])GetValue(Channel6ToVCA_Property); }
            set
            {
                SetValue(Channel6ToVCA_Property, value);
                String basestr = "ch6_";
                m_Data = value;
                DoGUIUpdate(basestr, 6);
            }
        }

        public byte[] Channel7ToVCA_Value
        {
            get { return (byte[])GetValue(Channel7ToVCA_Property); }
            set
            {
                SetValue(Channel7ToVCA_Property, value);
                String basestr = "ch7_";
                m_Data = value;
                DoGUIUpdate(basestr, 7);
            }
        }

        public byte[] Channel8ToVCA_Value
        {
            get { return (byte[])GetValue(Channel8ToVCA_Property); }
            set
            {
                SetValue(Channel8ToVCA_Property, value);
                String basestr = "ch8_";
                m_Data = value;
                DoGUIUpdate(basestr, 8);
            }
        }

        public byte[] Channel9ToVCA_Value
        {
            get { return (byte[])GetValue(Channel9ToVCA_Property); }
            set
            {
                SetValue(Channel9ToVCA_Property, value);
                String basestr = "ch9_";
                m_Data = value;
                DoGUIUpdate(basestr, 9);
            }
        }

        public byte[] Channel10ToVCA_Value
        {
            get { return (byte[])GetValue(Channel10ToVCA_Property); }
            set
            {
                SetValue(Channel10ToVCA_Property, value);
                String basestr = "ch10_";
                m_Data = value;
                DoGUIUpdate(basestr, 10);
            }
        }

        public byte[] Channel11ToVCA_Value
        {
            get { return (byte[])GetValue(Channel11ToVCA_Property); }
            set
            {
                SetValue(Channel11ToVCA_Property, value);
                String basestr = "ch11_";
                m_Data = value;
                DoGUIUpdate(basestr, 11);
            }
        }

        public byte[] Channel12ToVCA_Value
        {
            get { return (byte[])GetValue(Channel12ToVCA_Property); }
            set
            {
                SetValue(Channel12ToVCA_Property, value);
                String basestr = "ch12_";
                m_Data = value;
                DoGUIUpdate(basestr, 12);
            }
        }

        public byte[] Channel13ToVCA_Value
        {
            get { return (byte[])GetValue(Channel13ToVCA_Property); }
            set
            {
                SetValue(Channel13ToVCA_Property, value);
                String basestr = "ch13_";
                m_Data = value;
                DoGUIUpdate(basestr, 13);
            }
        }

        public byte[] Channel14ToVCA_Value
        {
            get { return (byte[])GetValue(Channel14ToVCA_Property); }
            set
            {
                SetValue(Channel14ToVCA_Property, value);
                String basestr = "ch14_";
                m_Data = value;
                DoGUIUpdate(basestr, 14);
            }
        }

        public byte[] Channel15ToVCA_Value
        {
            get { return (byte[])GetValue(Channel15ToVCA_Property); }
            set
            {
                SetValue(Channel15ToVCA_Property, value);
                String basestr = "ch15_";
                m_Data = value;
                DoGUIUpdate(basestr, 15);
            }
        }

        public byte[] Channel16ToVCA_Value
        {
            get { return (byte[])GetValue(Channel16ToVCA_Property); }
            set
            {
                SetValue(Channel16ToVCA_Property, value);
                String basestr = "ch16_";
                m_Data = value;
                DoGUIUpdate(basestr, 16);
            }
        }

        /// <summary>
        /// A type of 0 gives every VCA_Assign button SetType 16; any other type gives button i+1
        /// the value i, so VCA_Assign3 gets 2. FindName's result is cast unchecked, so buttons
        /// VCA_Assign1 up to the MaxVcas count must all exist.
        /// </summary>
        public void VCAColour(byte type)
        {
            String basestr = "VCA_Assign";
            String metstr;
            object vcac = null;

            for (int i = 0; i < BaseObject.MaxVcas; i++)
            {
                metstr = basestr + (i + 1).ToString();
                vcac = this.FindName(metstr);
                if (type == 0)
                {
                    ((VcaAssignButton)vcac).SetType = 16;
                }
                else
                {
                    ((VcaAssignButton)vcac).SetType = i;
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Searches m_Data linearly for a byte equal to ind; with m_Data {0, 4}, index 4 is visible
        /// and 3 is not. A null m_Data throws here.
        /// </summary>
        bool IsThisVisible(int ind)
        {
            int i;
            bool visible;
            visible = false;
            for (i = 0; i < m_Data.Length; i++)
            {
                if (m_Data[i] == ind)
                {
                    visible = true;
                    break;
                }
            }
            return visible;
        }

        /// <summary>
        /// For each channel i in list chindex-1, the control is shown in white if m_Data lists i,
        /// otherwise it is drawn in silver and collapsed; either way KillMeterValue resets it. The
        /// matching VCAMetersList entry is added or removed, and Contains keeps the list free of
        /// duplicates.
        /// </summary>
        void DoGUIUpdate(string basestr, int chindex)
        {
            int i;
            object su1vca = null;
            double height;
            for (i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                su1vca = ChannelViewLists[chindex - 1][i];
                if (su1vca != null)
                {
                    bool visible = IsThisVisible(i);
                    if (visible == true)
                    {
                        ((VCAMeterCtrl)su1vca).Foreground = Brushes.White;
                        ((VCAMeterCtrl)su1vca).KillMeterValue();
                        ((VCAMeterCtrl)su1vca).Visibility = Visibility.Visible;

                        VCAMetersStruct vms = new VCAMetersStruct();

                        vms.vcameterctrl = ((VCAMeterCtrl)su1vca);
                        vms.channelind = i;
                        if (!VCAMetersList.Contains(vms))
                        {
                            VCAMetersList.Add(vms);
                        }
                    }
                    else
                    { 
                        ((VCAMeterCtrl)su1vca).Foreground = Brushes.Silver;
                        ((VCAMeterCtrl)su1vca).Visibility = Visibility.Collapsed;
                        ((VCAMeterCtrl)su1vca).KillMeterValue();

                        VCAMetersStruct vms = new VCAMetersStruct();

                        vms.vcameterctrl = ((VCAMeterCtrl)su1vca);
                        vms.channelind = i;
                        
                        if (VCAMetersList.Contains(vms))
                        {
                            VCAMetersList.Remove(vms);
                        }
                    }
                }
            }
           
            height = 17;
            // Rows are resized only when some meter is visible in any VCA, since VCAMetersList
            // spans them all, and m_Data is non-empty so the divisor is not zero. Every control in
            // the list gets 1088 divided by the count: 4 channels give 272, which MaxHeight caps
            // at 32, and 80 give 13.6, which MinHeight raises to 17. Otherwise heights stay
            // unchanged.
            if (VCAMetersList.Count != 0 && m_Data.Length != 0)
            {
                height = containerheight / (m_Data.Length);
                foreach (VCAMeterCtrl vca in ChannelViewLists[chindex - 1])
                {
                    vca.Height = height;
                }
            }
        }
    }
}
