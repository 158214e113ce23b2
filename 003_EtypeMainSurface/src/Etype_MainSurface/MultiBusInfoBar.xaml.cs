/*
 * Drives a WPF window that shows up to 80 output-bus boxes in rows B to F, 16 user-group boxes in
 * row A and a strip of 16 bus pan controls, and opens a companion graphic EQ window above itself.
 * The constructor hides the boxes beyond BaseObject.MaxOutputChannels and fills three control
 * arrays. The later methods index those arrays rather than naming controls, so the arrays must be
 * filled before any property or update method runs. Callers push state in through setters and
 * update methods (selection, meters, pan blanking, swap blanking, heights). Button clicks and EQ
 * property changes go out as two-byte hardware events to the surface model. CreateGEQ creates the
 * EQ window on its first call and, on every call, moves it into place and re-points its follow
 * assignments at the selected bus; KillGEQ only parks it off screen, so the same instance and its
 * event subscriptions are reused.
 */
namespace Etype_MainSurface
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;

    using Galritra;
    using Galritra.Objects;


    using StateVariablesIds = Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using HardwareEventIds = Galritra.Objects.BaseObject.HardwareEventIds;

    /// <summary>
    /// Interaction logic for MultiBusInfoBar.xaml
    /// </summary>
    public partial class MultiBusInfoBar : Window
    {
        /// <summary>
        /// Backs showUserGroup, whose setter also resizes the window and shows or collapses row A.
        /// </summary>
        private bool m_showUserGroup;

        /// <summary>
        /// Backs ShowBusPans, whose setter also resizes the window and shows or collapses the pan
        /// strip.
        /// </summary>
        private bool m_showBusPans;

        /// <summary>
        /// Pan display mode read by UpDatePanStatus; with this default, a non-null channel map
        /// blanks every pan control it covers until another mode is set.
        /// </summary>
        private StateVariablesIds.OutputChannelBusModes m_showBusPanMode = StateVariablesIds.OutputChannelBusModes.BusMainDistribution;

        /// <summary>
        /// Added to the base window height by the ShowBusPans setter in both states and by
        /// showUserGroup when row A is hidden; the constructor sets it to 0 for 56 and to 60 for 62
        /// output channels and leaves it at its default of 0 otherwise.
        /// </summary>
        public int RowOffsetProperty { get; set; }

        /// <summary>
        /// Index into BusDisplayArray of the selected bus; any value from 80 upward, such as the
        /// 0xFF the constructor assigns, selects no box.
        /// </summary>
        private ushort m_SelectedBusProperty;
        /// <summary>
        /// Index into UserGroupsDisplayArray of the selected group; values from 16 upward select
        /// none.
        /// </summary>
        private ushort m_SelectedUserGroupProperty;

        public bool PreFaderMeters { get; set; } = true;

        /// <summary>
        /// When false, the EQ's first-band and toggle notifications are not forwarded to the
        /// surface model.
        /// </summary>
        public bool ShowGEQProperty { get; set; } = true;

        /// <summary>
        /// Decides whether CreateGEQ shows the EQ at full opacity with its done buttons and pushes
        /// the follow settings to the layer controller; GEQ_PropertyChanged only acts while it is
        /// true, and KillGEQ clears it.
        /// </summary>
        public bool GEQ_InFocus { get; set; }

        /// <summary>
        /// Null until the first CreateGEQ call, which creates it once and then keeps reusing it;
        /// KillGEQ checks for null before touching it.
        /// </summary>
        public BusGEQ BusGraphicEQ;

        public bool BusVcaProperty { get; set; }

        /// <summary>
        /// Set true by CreateGEQ and false by KillGEQ, so it records which of the two ran last; the
        /// EQ window itself stays alive either way.
        /// </summary>
        public bool IsGEQ_Shown { get; set; }

        private bool m_ShowMetersProperty;

        /// <summary>
        /// Row A boxes in order, index 0 being Display_Box_1; sized to match the 16 boxes in one
        /// row.
        /// </summary>
        public InformBoxDisplay_Control[] UserGroupsDisplayArray = new InformBoxDisplay_Control[16];

        /// <summary>
        /// Rows B to F flattened, so index = 16 * (row - B) + (box - 1); for example
        /// BusRowD.Display_Box_3 is 16 * 2 + 2 = 34. All 80 slots are filled whatever the channel
        /// count, so loops over this array also touch hidden boxes.
        /// </summary>
        public InformBoxDisplay_Control[] BusDisplayArray = new InformBoxDisplay_Control[80];

        /// <summary>
        /// Pan controls of BusPanBy16, index 0 being Display_Box_1; UpDatePanStatus indexes it by
        /// channel-map position.
        /// </summary>
        public BusPanControl[] BusPanArray = new BusPanControl[16];

        /// <summary>
        /// Assignment set that ties the EQ window to the selected bus; created on first use by
        /// RunFollowGEQAssignments and kept for the window's lifetime.
        /// </summary>
        private AssignmentSet FollowGEGAssignmetset;

        /// <summary>
        /// Name the assignment set currently carries; starts as the name of system output channel 0
        /// and is updated after each rename so the next rename starts from the right name.
        /// </summary>
        private string CurrentAssignmentName = BaseObject.getSystemOutputChannelNames(0);

        /// <summary>
        /// Target name computed in RunFollowGEQAssignments from the selected bus.
        /// </summary>
        private string NewAssignmentName = BaseObject.getSystemOutputChannelNames(0);

        /// <summary>
        /// Surface model used by the EQ code and its event handlers; the button handlers instead
        /// fetch the model from MainWindow.ClientThread at each click.
        /// </summary>
        public MainSurfaceDm MySurfaceDM { get; set; }

        /// <summary>
        /// Builds the layout for the current channel count, fills the three control arrays, then
        /// sets the starting selection, meter and button states. The arrays must be filled before
        /// SelectedBusProperty and ShowMetersProperty are assigned below, because both setters loop
        /// over BusDisplayArray.
        /// </summary>
        public MultiBusInfoBar(MainSurfaceDm DM)
        {
            InitializeComponent();

            this.MySurfaceDM = DM;


            // Starting opacities for the EQ and VCA buttons; the VCA button's visibility is
            // settled at the end of the constructor.
            this.Bus_GEQ_btn.Opacity = 1.0;
            Bus_VCA_btn.Opacity = 0.5;

            this.Bus_VCA_btn.Visibility = Visibility.Hidden;
            // Each branch hides the boxes past the channel count so the visible ones match it. For
            // 24, rows D to F collapse and row C keeps boxes 1 to 8, giving 16 + 8 = 24. A count
            // not listed in these branches hides nothing, leaving all 80 bus boxes visible.
            if (BaseObject.MaxOutputChannels == 24)
            {
                this.BusRowF.Visibility = Visibility.Collapsed;
                this.BusRowE.Visibility = Visibility.Collapsed;
                this.BusRowD.Visibility = Visibility.Collapsed;
                this.BusRowC.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_16.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 30)
            {
                // 30 channels: row B (16) plus row C boxes 1 to 14 gives 30; row D stays in the
                // layout with every box hidden, while rows E and F collapse.
                this.BusRowF.Visibility = Visibility.Collapsed;
                this.BusRowE.Visibility = Visibility.Collapsed;
                this.BusRowE.Display_Box_1.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_2.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_3.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_4.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_5.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_6.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_7.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_8.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_16.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_1.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_2.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_3.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_4.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_5.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_6.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_7.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_8.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowD.Display_Box_16.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowC.Display_Box_16.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 48)
            {
                // 48 channels: rows B to D give 48; row E keeps its space with every box hidden,
                // and row F collapses.
                this.BusRowF.Visibility = Visibility.Collapsed;
                this.BusRowE.Display_Box_1.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_2.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_3.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_4.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_5.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_6.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_7.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_8.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_16.Visibility = Visibility.Hidden;
            }

            else if (BaseObject.MaxOutputChannels == 54)
            {
                // 54 channels: rows B to D (48) plus row E boxes 1 to 6.
                this.BusRowF.Visibility = Visibility.Collapsed;
                this.BusRowE.Display_Box_7.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_8.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_16.Visibility = Visibility.Hidden;
            }
            else if (BaseObject.MaxOutputChannels == 56)
            {
                // 56 channels: rows B to D (48) plus row E boxes 1 to 8, with no extra row offset.
                this.BusRowF.Visibility = Visibility.Collapsed;
                this.BusRowE.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_16.Visibility = Visibility.Hidden;
                RowOffsetProperty = 0;
            }
            else if (BaseObject.MaxOutputChannels == 62)
            {
                // 62 channels: rows B to E less row E boxes 15 and 16 gives 64 - 2 = 62. Row F is
                // not collapsed but has all its boxes hidden, and 60 is added to the window height
                // wherever RowOffsetProperty is used.
                this.BusRowF.Display_Box_1.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_2.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_3.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_4.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_5.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_6.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_7.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_8.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_9.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_10.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_11.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_12.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_13.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_14.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowF.Display_Box_16.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_15.Visibility = Visibility.Hidden;
                this.BusRowE.Display_Box_16.Visibility = Visibility.Hidden;
                RowOffsetProperty = 60;
            }

            // Row A feeds the user-group array; rows B to F below feed the bus array in row order.
            this.UserGroupsDisplayArray[0] = this.BusRowA.Display_Box_1;
            this.UserGroupsDisplayArray[1] = this.BusRowA.Display_Box_2;
            this.UserGroupsDisplayArray[2] = this.BusRowA.Display_Box_3;
            this.UserGroupsDisplayArray[3] = this.BusRowA.Display_Box_4;
            this.UserGroupsDisplayArray[4] = this.BusRowA.Display_Box_5;
            this.UserGroupsDisplayArray[5] = this.BusRowA.Display_Box_6;
            this.UserGroupsDisplayArray[6] = this.BusRowA.Display_Box_7;
            this.UserGroupsDisplayArray[7] = this.BusRowA.Display_Box_8;
            this.UserGroupsDisplayArray[8] = this.BusRowA.Display_Box_9;
            this.UserGroupsDisplayArray[9] = this.BusRowA.Display_Box_10;
            this.UserGroupsDisplayArray[10] = this.BusRowA.Display_Box_11;
            this.UserGroupsDisplayArray[11] = this.BusRowA.Display_Box_12;
            this.UserGroupsDisplayArray[12] = this.BusRowA.Display_Box_13;
            this.UserGroupsDisplayArray[13] = this.BusRowA.Display_Box_14;
            this.UserGroupsDisplayArray[14] = this.BusRowA.Display_Box_15;
            this.UserGroupsDisplayArray[15] = this.BusRowA.Display_Box_16;
            // BusDisplayArray[0] is the first box of row B, so bus indices count from row B rather
            // than row A.
            this.BusDisplayArray[0] = this.BusRowB.Display_Box_1;
            this.BusDisplayArray[1] = this.BusRowB.Display_Box_2;
            this.BusDisplayArray[2] = this.BusRowB.Display_Box_3;
            this.BusDisplayArray[3] = this.BusRowB.Display_Box_4;
            this.BusDisplayArray[4] = this.BusRowB.Display_Box_5;
            this.BusDisplayArray[5] = this.BusRowB.Display_Box_6;
            this.BusDisplayArray[6] = this.BusRowB.Display_Box_7;
            this.BusDisplayArray[7] = this.BusRowB.Display_Box_8;
            this.BusDisplayArray[8] = this.BusRowB.Display_Box_9;
            this.BusDisplayArray[9] = this.BusRowB.Display_Box_10;
            this.BusDisplayArray[10] = this.BusRowB.Display_Box_11;
            this.BusDisplayArray[11] = this.BusRowB.Display_Box_12;
            this.BusDisplayArray[12] = this.BusRowB.Display_Box_13;
            this.BusDisplayArray[13] = this.BusRowB.Display_Box_14;
            this.BusDisplayArray[14] = this.BusRowB.Display_Box_15;
            this.BusDisplayArray[15] = this.BusRowB.Display_Box_16;
            this.BusDisplayArray[16] = this.BusRowC.Display_Box_1;
            this.BusDisplayArray[17] = this.BusRowC.Display_Box_2;
            this.BusDisplayArray[18] = this.BusRowC.Display_Box_3;
            this.BusDisplayArray[19] = this.BusRowC.Display_Box_4;
            this.BusDisplayArray[20] = this.BusRowC.Display_Box_5;
            this.BusDisplayArray[21] = this.BusRowC.Display_Box_6;
            this.BusDisplayArray[22] = this.BusRowC.Display_Box_7;
            this.BusDisplayArray[23] = this.BusRowC.Display_Box_8;
            this.BusDisplayArray[24] = this.BusRowC.Display_Box_9;
            this.BusDisplayArray[25] = this.BusRowC.Display_Box_10;
            this.BusDisplayArray[26] = this.BusRowC.Display_Box_11;
            this.BusDisplayArray[27] = this.BusRowC.Display_Box_12;
            this.BusDisplayArray[28] = this.BusRowC.Display_Box_13;
            this.BusDisplayArray[29] = this.BusRowC.Display_Box_14;
            this.BusDisplayArray[30] = this.BusRowC.Display_Box_15;
            this.BusDisplayArray[31] = this.BusRowC.Display_Box_16;
            this.BusDisplayArray[32] = this.BusRowD.Display_Box_1;
            this.BusDisplayArray[33] = this.BusRowD.Display_Box_2;
            this.BusDisplayArray[34] = this.BusRowD.Display_Box_3;
            this.BusDisplayArray[35] = this.BusRowD.Display_Box_4;
            this.BusDisplayArray[36] = this.BusRowD.Display_Box_5;
            this.BusDisplayArray[37] = this.BusRowD.Display_Box_6;
            this.BusDisplayArray[38] = this.BusRowD.Display_Box_7;
            this.BusDisplayArray[39] = this.BusRowD.Display_Box_8;
            this.BusDisplayArray[40] = this.BusRowD.Display_Box_9;
            this.BusDisplayArray[41] = this.BusRowD.Display_Box_10;
            this.BusDisplayArray[42] = this.BusRowD.Display_Box_11;
            this.BusDisplayArray[43] = this.BusRowD.Display_Box_12;
            this.BusDisplayArray[44] = this.BusRowD.Display_Box_13;
            this.BusDisplayArray[45] = this.BusRowD.Display_Box_14;
            this.BusDisplayArray[46] = this.BusRowD.Display_Box_15;
            this.BusDisplayArray[47] = this.BusRowD.Display_Box_16;
            this.BusDisplayArray[48] = this.BusRowE.Display_Box_1;
            this.BusDisplayArray[49] = this.BusRowE.Display_Box_2;
            this.BusDisplayArray[50] = this.BusRowE.Display_Box_3;
            this.BusDisplayArray[51] = this.BusRowE.Display_Box_4;
            this.BusDisplayArray[52] = this.BusRowE.Display_Box_5;
            this.BusDisplayArray[53] = this.BusRowE.Display_Box_6;
            this.BusDisplayArray[54] = this.BusRowE.Display_Box_7;
            this.BusDisplayArray[55] = this.BusRowE.Display_Box_8;
            this.BusDisplayArray[56] = this.BusRowE.Display_Box_9;
            this.BusDisplayArray[57] = this.BusRowE.Display_Box_10;
            this.BusDisplayArray[58] = this.BusRowE.Display_Box_11;
            this.BusDisplayArray[59] = this.BusRowE.Display_Box_12;
            this.BusDisplayArray[60] = this.BusRowE.Display_Box_13;
            this.BusDisplayArray[61] = this.BusRowE.Display_Box_14;
            this.BusDisplayArray[62] = this.BusRowE.Display_Box_15;
            this.BusDisplayArray[63] = this.BusRowE.Display_Box_16;
            // Row F fills indices 64 to 79 even when the channel count keeps it hidden or
            // collapsed.
            this.BusDisplayArray[64] = this.BusRowF.Display_Box_1;
            this.BusDisplayArray[65] = this.BusRowF.Display_Box_2;
            this.BusDisplayArray[66] = this.BusRowF.Display_Box_3;
            this.BusDisplayArray[67] = this.BusRowF.Display_Box_4;
            this.BusDisplayArray[68] = this.BusRowF.Display_Box_5;
            this.BusDisplayArray[69] = this.BusRowF.Display_Box_6;
            this.BusDisplayArray[70] = this.BusRowF.Display_Box_7;
            this.BusDisplayArray[71] = this.BusRowF.Display_Box_8;
            this.BusDisplayArray[72] = this.BusRowF.Display_Box_9;
            this.BusDisplayArray[73] = this.BusRowF.Display_Box_10;
            this.BusDisplayArray[74] = this.BusRowF.Display_Box_11;
            this.BusDisplayArray[75] = this.BusRowF.Display_Box_12;
            this.BusDisplayArray[76] = this.BusRowF.Display_Box_13;
            this.BusDisplayArray[77] = this.BusRowF.Display_Box_14;
            this.BusDisplayArray[78] = this.BusRowF.Display_Box_15;
            this.BusDisplayArray[79] = this.BusRowF.Display_Box_16;

            // Pan controls map one to one onto the 16 boxes of BusPanBy16.
            this.BusPanArray[0] = this.BusPanBy16.Display_Box_1;
            this.BusPanArray[1] = this.BusPanBy16.Display_Box_2;
            this.BusPanArray[2] = this.BusPanBy16.Display_Box_3;
            this.BusPanArray[3] = this.BusPanBy16.Display_Box_4;
            this.BusPanArray[4] = this.BusPanBy16.Display_Box_5;
            this.BusPanArray[5] = this.BusPanBy16.Display_Box_6;
            this.BusPanArray[6] = this.BusPanBy16.Display_Box_7;
            this.BusPanArray[7] = this.BusPanBy16.Display_Box_8;
            this.BusPanArray[8] = this.BusPanBy16.Display_Box_9;
            this.BusPanArray[9] = this.BusPanBy16.Display_Box_10;
            this.BusPanArray[10] = this.BusPanBy16.Display_Box_11;
            this.BusPanArray[11] = this.BusPanBy16.Display_Box_12;
            this.BusPanArray[12] = this.BusPanBy16.Display_Box_13;
            this.BusPanArray[13] = this.BusPanBy16.Display_Box_14;
            this.BusPanArray[14] = this.BusPanBy16.Display_Box_15;
            this.BusPanArray[15] = this.BusPanBy16.Display_Box_16;

            // Paste and copy-from-bus start fully transparent and copy-from-main half transparent.
            this.Paste_btn.Opacity = 0.0;
            this.CopyFromBus_btn.Opacity = 0.0;
            this.CopyFromMain_btn.Opacity = 0.5;
            // The pan strip starts collapsed until ShowBusPans is set true.
            BusPanDisplays.Visibility = Visibility.Collapsed;
            // 0xFF is past the end of BusDisplayArray, so this clears every box's selection and
            // selects none; the setter also hides the VCA button, which the console check below
            // then overrides.
            this.SelectedBusProperty = 0xFF;
            // Turns meters on for all 80 bus boxes through the setter.
            this.ShowMetersProperty = true;

            // Final VCA button state: hidden on an FOH_PM10 console, visible otherwise, replacing
            // the value the SelectedBusProperty setter left above.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.FOH_PM10)
            {
                this.Bus_VCA_btn.Visibility = Visibility.Hidden;
            }
            else
            {
                this.Bus_VCA_btn.Visibility = Visibility.Visible;
            }                
        }

        #region  Global_Functions_For_GEQ

        /// <summary>
        /// Last left edge passed to CreateGEQ.
        /// </summary>
        public int leftsideProperty { get; set; }

        /// <summary>
        /// Shows the EQ window directly above this window at the given left edge, creating it on
        /// the first call. Creation and the two event subscriptions sit inside the null check, so
        /// repeated calls reuse one window and never add a second handler. The follow assignments
        /// are then re-pointed at SelectedBusProperty and the focus state is applied.
        /// </summary>
        public void CreateGEQ(int leftSide, MainSurfaceDm DM)
        {
            leftsideProperty = leftSide;

            if (BusGraphicEQ == null)
            {
                // The new window starts off screen with the follow-GEQ object as its data source;
                // its final position is set after this block.
                BusGraphicEQ = new BusGEQ(DM);
                BusGraphicEQ.Left = (double)MainScreen.MultiInfoBarPositionTop;
                BusGraphicEQ.Topmost = true;
                BusGraphicEQ.Top = (double)MainScreen.OffScreenPositionTop;
                BusGraphicEQ.MainGEQ.GEQ_SurfaceObjectSV_Value = (SurfaceObject)DM.FollowGEQobj;
                BusGraphicEQ.Activate();
                BusGraphicEQ.Visibility = Visibility.Visible;
                BusGraphicEQ.IsEnabled = true;
                BusGraphicEQ.Show();
                // First-band changes go to BusNamePropertyChanged, toggle requests to
                // GEQ_PropertyChanged.
                BusGraphicEQ.MainGEQ.PropertyChanged += new PropertyChangedEventHandler(BusNamePropertyChanged);
                BusGraphicEQ.PropertyChanged += new PropertyChangedEventHandler(GEQ_PropertyChanged);
            }

            // Top = this.Top - height puts the EQ's bottom edge on this window's top edge; for
            // example a window at Top 700 and an EQ 300 high gives Top 400.
            BusGraphicEQ.Top = this.Top - BusGraphicEQ.Height;
            BusGraphicEQ.Left = (double)leftSide;

            // Needs BusGraphicEQ, so it runs only after the creation step above.
            this.RunFollowGEQAssignments();

            // In focus, the layer controller gets the first visible band and the selected bus;
            // firstinthebox is 0 until the EQ reports a band change.
            if (this.GEQ_InFocus)
            {
                BusGraphicEQ.MainGEQ.Opacity = 1.0;
                BusGraphicEQ.LeftDone.Visibility = Visibility.Visible;
                BusGraphicEQ.RightDone.Visibility = Visibility.Visible;
                this.MySurfaceDM.LayerController.FollowGEQFreqProperty = (int)firstinthebox;
                this.MySurfaceDM.LayerController.FollowGEQProperty = this.SelectedBusProperty;
            }
            else
            {
                // Out of focus, the EQ is dimmed to 0.4 and its done buttons hidden, and the layer
                // controller is left as it was.
                BusGraphicEQ.MainGEQ.Opacity = 0.4;
                BusGraphicEQ.LeftDone.Visibility = Visibility.Hidden;
                BusGraphicEQ.RightDone.Visibility = Visibility.Hidden;
            }

            this.IsGEQ_Shown = true;
            return;
        }

        /// <summary>
        /// Parks the EQ off screen and dims it rather than closing it, so the next CreateGEQ moves
        /// the same instance back; with no EQ yet, only IsGEQ_Shown changes.
        /// </summary>
        public void KillGEQ()
        {
            if (BusGraphicEQ != null)
            {
                BusGraphicEQ.Top = (double)MainScreen.OffScreenPositionTop;
                this.GEQ_InFocus = false;
                BusGraphicEQ.MainGEQ.Opacity = 0.4;
                BusGraphicEQ.LeftDone.Visibility = Visibility.Hidden;
                BusGraphicEQ.RightDone.Visibility = Visibility.Hidden;
            }

            this.IsGEQ_Shown = false;
            return;
        }

        #endregion


        /// <summary>
        /// Setting true fixes the height at 336 and shows row A; false collapses row A and sets the
        /// base height plus RowOffsetProperty. ShowBusPans also writes Height, so whichever setter
        /// runs last decides the window height.
        /// </summary>
        public bool showUserGroup
        {
            get
            {
                return this.m_showUserGroup;
            }
            set
            {
                this.m_showUserGroup = value;
                if (this.m_showUserGroup == true)
                {
                    this.Height = 336;
                    this.BusRowA.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Height = (double)(MainScreen.MultiInfoBarHeightWithoutBusPan + this.RowOffsetProperty);
                    this.BusRowA.Visibility = Visibility.Collapsed;
                }
            }
        }


        /// <summary>
        /// Index must be below 80; indices past the channel count return hidden boxes.
        /// </summary>
        public InformBoxDisplay_Control GetBusDisplayBox(ushort Index)
        {
            return this.BusDisplayArray[Index];
        }

        /// <summary>
        /// Read by UpDatePanStatus, where a mono bus blanks every pan control the map covers.
        /// </summary>
        public StateVariablesIds.OutputChannelBusWidths BusWidth { get; set; }

        /// <summary>
        /// Sets which pan controls are blanked. With a map and a mode of BusMainDistribution or
        /// BusPostFaderPost, or a mono bus, the first channelMap.Length controls are all blanked.
        /// Otherwise an entry of 255 unblanks its control and any other value blanks it; for
        /// example [255, 3] unblanks control 0 and blanks control 1. Controls beyond the map's
        /// length keep their state, and the map must have at most 16 entries.
        /// </summary>
        public void UpDatePanStatus(Byte[] channelMap)
        {
            if (channelMap != null)
            {
                if (this.m_showBusPanMode == StateVariablesIds.OutputChannelBusModes.BusMainDistribution || 
                    this.m_showBusPanMode == StateVariablesIds.OutputChannelBusModes.BusPostFaderPost ||
                    this.BusWidth == StateVariablesIds.OutputChannelBusWidths.MonoBus)
                {
                    for (int i = 0; i < channelMap.Length; i++)
                    {                       
                        this.BusPanArray[i].BlankingBox.Visibility = Visibility.Visible;
                    }
                    return;
                }

                for (int i = 0; i < channelMap.Length; i++)
                {
                    if (channelMap[i] == 255)
                    {
                        this.BusPanArray[i].BlankingBox.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.BusPanArray[i].BlankingBox.Visibility = Visibility.Visible;
                    }
                }
                return;
            }
                        
            // No map at all: every one of the 16 pan controls is unblanked.
            for (int i = 0; i < this.BusPanArray.Length; i++)
            {
                this.BusPanArray[i].BlankingBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Blanks all 16 pan controls regardless of mode or map.
        /// </summary>
        public void HidePanStatus()
        {
            for (int i = 0; i < this.BusPanArray.Length; i++)
            {
                this.BusPanArray[i].BlankingBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Showing the pan strip also sets the name spacer and strip heights and grows the window
        /// to the with-pan height plus RowOffsetProperty; hiding it collapses the strip and
        /// restores the without-pan height plus the same offset.
        /// </summary>
        public bool ShowBusPans
        {
            get
            {
                return this.m_showBusPans;
            }
            set
            {
                m_showBusPans = value;
                if (this.m_showBusPans == true)
                {
                    this.BusPanDisplays.Visibility = Visibility.Visible;
                    this.NameSpacer.Height = (double)MainScreen.MultiInfoBarNameSpacer;
                    this.Height = (double)(MainScreen.MultiInfoBarHeightWithBusPan + this.RowOffsetProperty);
                    this.BusPanDisplays.Height = (double)MainScreen.MultiInfoBarDisplayHight;
                }
                else
                {
                    this.BusPanDisplays.Visibility = Visibility.Collapsed;
                    this.Height = (double)(MainScreen.MultiInfoBarHeightWithoutBusPan + (double)this.RowOffsetProperty);
                }
            }
        }


        /// <summary>
        /// Plain store; the new mode takes effect on the next UpDatePanStatus call.
        /// </summary>
        public StateVariablesIds.OutputChannelBusModes ShowBusPanMode
        {
            get
            {
                return this.m_showBusPanMode;
            }
            set
            {
                this.m_showBusPanMode = value;
            }
        } 
        
        /// <summary>
        /// Setting clears every bus box to 255, then marks the chosen box with 0 if the index is
        /// below 80. The VCA button is hidden first and shown again only for an in-range bus on a
        /// console that is not FOH_PM10, so selecting no bus (for example 0xFF) always leaves it
        /// hidden.
        /// </summary>
        public ushort SelectedBusProperty
        {
            get
            {
                return this.m_SelectedBusProperty;
            }
            set
            {
                this.m_SelectedBusProperty = value;
                this.Bus_VCA_btn.Visibility = Visibility.Hidden;

                for (int i = 0; i < this.BusDisplayArray.Length; i++) 
                {
                    this.BusDisplayArray[i].Selected_Value = 255;
                }
                if (value < this.BusDisplayArray.Length)
                {
                    this.BusDisplayArray[this.SelectedBusProperty].Selected_Value = 0;
                    if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.FOH_PM10)
                    {
                        this.Bus_VCA_btn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Bus_VCA_btn.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Feeds each of the 80 bus boxes a pair of adjacent bytes starting after the input and mix
        /// meters, at Start = MaxInputDSP_Channels + MaxMixChannels. Box i reads bytes Start + i
        /// and Start + i + 1, so box 0 reads Start and Start + 1 and box 1 reads Start + 1 and
        /// Start + 2. MeterValues must hold at least Start + 81 bytes.
        /// </summary>
        public void ProcessMeterVaules(Byte[] MeterValues)
        {
            UInt16 StartBusMeters = (ushort)(BaseObject.MaxInputDSP_Channels + BaseObject.MaxMixChannels);
            
            for(int i=0; i < this.BusDisplayArray.Length; i++)
            {
                this.BusDisplayArray[i].DisplayMeterValueProperty(MeterValues[i + StartBusMeters], MeterValues[i + StartBusMeters + 1]);
            }            
        }

        /// <summary>
        /// Writes 1 to DisplayMetersProperty of all 80 bus boxes when true and 0 when false, hidden
        /// boxes included.
        /// </summary>
        public bool ShowMetersProperty
        {
            get
            {
                return this.m_ShowMetersProperty;
            }
            set
            {
                this.m_ShowMetersProperty = value;
                if (this.m_ShowMetersProperty == false)
                {
                    for (int i = 0; i < this.BusDisplayArray.Length; i++)
                    {
                        this.BusDisplayArray[i].DisplayMetersProperty = 0;
                    }
                }
                else
                {

                    for (int i = 0; i < this.BusDisplayArray.Length; i++)
                    {
                        this.BusDisplayArray[i].DisplayMetersProperty = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Index must be below 16.
        /// </summary>
        public InformBoxDisplay_Control GetGroupDisplayBox(ushort Index)
        {
            return this.UserGroupsDisplayArray[Index];
        }

        /// <summary>
        /// Same scheme as SelectedBusProperty over the 16 group boxes: all are set to 255, then the
        /// chosen one to 0 if its index is below 16.
        /// </summary>
        public ushort SelectedGroupProperty
        {
            get
            {
                return this.m_SelectedUserGroupProperty;
            }
            set
            {
                this.m_SelectedUserGroupProperty = value;
                for (int i = 0; i < this.UserGroupsDisplayArray.Length; i++)
                {
                    this.UserGroupsDisplayArray[i].Selected_Value = 255;
                }
                if (value < this.UserGroupsDisplayArray.Length)
                {
                    this.UserGroupsDisplayArray[this.SelectedGroupProperty].Selected_Value = 0;
                }
            }
        }

        /// <summary>
        /// A zero byte collapses the meter blank on all 16 pan controls; any other value shows it
        /// on all of them.
        /// </summary>
        public void SetSwap(Byte SwapData)
        {
            if (SwapData == 0x00)
            {
                for (int i = 0; i < BusPanArray.Length; i++)
                {
                    this.BusPanArray[i].MeterBlank.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                for (int i = 0; i < BusPanArray.Length; i++)
                {
                    this.BusPanArray[i].MeterBlank.Visibility = Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// Dims unselected bus boxes only while at least one box is selected. A box counts as
        /// selected when its Selected_Value is anything but 0xFF; if none is, all 80 go to full
        /// opacity. For example, after SelectedBusProperty = 5, box 5 stays at 1.0 and the other 79
        /// drop to 0.5.
        /// </summary>
        public void UpDateBusOpacity()
        {
            bool SetFull = true;

            // The scan stops at the first selected box, since one is enough to switch to dimming.
            for (int i = 0; i < this.BusDisplayArray.Length; i++)
            {
                if (this.BusDisplayArray[i].Selected_Value != 0xFF)
                {
                    SetFull = false;
                    break;
                }
            }

            if(SetFull == true)
            {
                for (int i = 0; i < this.BusDisplayArray.Length; i++)
                {
                    this.BusDisplayArray[i].Opacity = 1.0;
                }
            }
            else
            {
                for (int i = 0; i < this.BusDisplayArray.Length; i++)
                {
                    if (this.BusDisplayArray[i].Selected_Value != 0xFF)
                    {
                        this.BusDisplayArray[i].Opacity = 1.0;
                    }
                    else
                    {
                        this.BusDisplayArray[i].Opacity = 0.5;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as UpDateBusOpacity, applied to the 16 user-group boxes.
        /// </summary>
        public void UpDateUserGroupOpacity()
        {
            bool SetFull = true;

            for (int i = 0; i < this.UserGroupsDisplayArray.Length; i++)
            {
                if (this.UserGroupsDisplayArray[i].Selected_Value != 0xFF)
                {
                    SetFull = false;
                    break;
                }
            }

            if (SetFull == true)
            {
                for (int i = 0; i < this.UserGroupsDisplayArray.Length; i++)
                {
                    this.UserGroupsDisplayArray[i].Opacity = 1.0;
                }
            }
            else
            {
                for (int i = 0; i < this.UserGroupsDisplayArray.Length; i++)
                {
                    if (this.UserGroupsDisplayArray[i].Selected_Value != 0xFF)
                    {
                        this.UserGroupsDisplayArray[i].Opacity = 1.0;
                    }
                    else
                    {
                        this.UserGroupsDisplayArray[i].Opacity = 0.5;
                    }
                }
            }
        }


        #region Hardware_Events

        /// <summary>
        /// Each button handler in this region sends the same two-byte payload, 1 then 0, to the
        /// surface model's HardwareEventFunction and differs only in the event id. The model is
        /// fetched from MainWindow.ClientThread.SurfaceDM at click time, not taken from
        /// MySurfaceDM.
        /// </summary>
        private void Collapse_Bus_btn_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Collapse_Bus);
        }

        /// <summary>
        /// Sends the copy-from-main event.
        /// </summary>
        private void CopyFromMain_btn_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_CopyFromMain);
        }

        /// <summary>
        /// Sends the copy-from-bus event.
        /// </summary>
        private void CopyFromBus_btn_Click(object sender, RoutedEventArgs e)
        {
           MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_CopyFromBus);
        }

        /// <summary>
        /// Sends the paste event.
        /// </summary>
        private void Paste_btn_Click(object sender, RoutedEventArgs e)
        {
           MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Paste);
        }

        /// <summary>
        /// Sends the solo-follow event.
        /// </summary>
        private void Solo_Follow_btn_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Solo_Follow);
        }

        /// <summary>
        /// Re-points the follow-GEQ assignment set at the selected bus. The set is created once
        /// from FollowGEQobj's name, deactivated while FollowGEQobj maps its ids onto BusGraphicEQ
        /// and the set is renamed, then activated again last. The new name is the system output
        /// channel name at SelectedBusProperty + MaxMixChannels; for example bus 3 uses index 3 +
        /// MaxMixChannels. BusGraphicEQ must already exist, which CreateGEQ ensures before calling.
        /// </summary>
        private void RunFollowGEQAssignments()
        {
            if (this.FollowGEGAssignmetset == null)
            {
                this.FollowGEGAssignmetset = MySurfaceDM.FollowGEQobj.CreateAssignementSetForGEQ(MySurfaceDM.FollowGEQobj.Name);
            }

            this.FollowGEGAssignmetset.DeActivateSet();
            MySurfaceDM.FollowGEQobj.MapSVIdsToWndObjMap(BusGraphicEQ);
            NewAssignmentName = BaseObject.getSystemOutputChannelNames((ushort)(this.SelectedBusProperty + BaseObject.MaxMixChannels));
            // Renaming from CurrentAssignmentName relies on that field holding the name applied
            // last, so it is updated right after.
            this.FollowGEGAssignmetset.RenameAudioChannel(this.CurrentAssignmentName, this.NewAssignmentName);
            this.CurrentAssignmentName = this.NewAssignmentName;
            this.FollowGEGAssignmetset.ActivateSet();
        }

        /// <summary>
        /// Sends the bus VCA event; the button is only visible while a bus is selected on a console
        /// other than FOH_PM10.
        /// </summary>
        private void Bus_VCA_btn_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Bus_VCA);
        }

        /// <summary>
        /// Sends the show-GEQ event.
        /// </summary>
        private void Show_GEQ_btn_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm DM = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            byte[] Data = new Byte[2];
            Data[0] = 1;
            Data[1] = 0;
            DM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Show_GEQ);
        }


        #endregion Hardware_Events

        #region GEQ_Events

        /// <summary>
        /// Handles the EQ window's toggle request. Only when both ShowGEQProperty and GEQ_InFocus
        /// are true does it set the layer controller's follow bus to 255 and then send the toggle
        /// event, so that value is already in place when the event goes out; any other property
        /// name is ignored.
        /// </summary>
        public void GEQ_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Toggle_GEQ_Property_Value")
            {
                if (this.ShowGEQProperty == true)
                {
                    if (this.GEQ_InFocus == true)
                    {
                        this.MySurfaceDM.LayerController.FollowGEQProperty = 255;
                        byte[] Data = new Byte[2];
                        Data[0] = 1;
                        Data[1] = 0;
                        this.MySurfaceDM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_Toggle_GEQ);
                    }
                }
            }

        }

        /// <summary>
        /// First band index visible in the EQ, as last reported by MainGEQ; 0 until the first
        /// report, and passed to the layer controller as an int.
        /// </summary>
        public double firstinthebox { get; set; }

        /// <summary>
        /// Handles the EQ's first-band changes: caches the new index, and when ShowGEQProperty is
        /// true pushes the band and SelectedBusProperty to the layer controller before sending the
        /// first-band event. Unlike the toggle handler, it does not check GEQ_InFocus.
        /// </summary>
        public void BusNamePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "GEQ_FirstBandIndexInTheBox_Value")
            {
                this.firstinthebox = this.BusGraphicEQ.MainGEQ.GEQ_FirstBandIndexInTheBox_Value;
                if (this.ShowGEQProperty == true)
                {
                    this.MySurfaceDM.LayerController.FollowGEQFreqProperty = (int)this.firstinthebox;
                    this.MySurfaceDM.LayerController.FollowGEQProperty = this.SelectedBusProperty;
                    byte[] Data = new Byte[2];
                    Data[0] = 1;
                    Data[1] = 0;
                    this.MySurfaceDM.HardwareEventFunction(Data, HardwareEventIds.MultiBusInfoBar_GEQ_FirstBandChanged);
                }
            }
        }
        #endregion GEQ_Events

        

        /// <summary>
        /// Marks the key event handled, so WPF routing stops passing it to later handlers that
        /// don't ask for handled events.
        /// </summary>
        private void DumpKey(Object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }    
    }



    
}
