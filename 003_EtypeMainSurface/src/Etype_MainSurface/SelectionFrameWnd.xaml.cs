/*
 * Drives a slide-in WPF window that shows which parameter sections of one input or output channel
 * strip are selected, using toggleable menu items grouped into six sections plus three A/B radio
 * buttons for inputs. UpdateandDisplayFrameWnd must run first on each display: it positions and
 * animates the window, allocates one zero-filled flag block per section, orders the section lists
 * in Sections to match the on-screen menus, and loads check states through CheckAndShowSafeData.
 * Each menu item's AlternationCount names its block and its Tag names its byte, so click handlers
 * write straight into FrameDatatoSend. SendFrameData joins the six blocks and passes them to the
 * layer controller call chosen by the frame type, and UpdateColour recolours the five section
 * header menus from the current check states.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SelectionFrameWnd.xaml
    /// </summary>
    public partial class SelectionFrameWnd : Window
    {
        #region Control Delcaration
        /// <summary>
        /// Selects behaviour throughout: the colour and title in SetupLists, the block sizes in
        /// UpdateandDisplayFrameWnd, and the layer controller call in SendFrameData. Linked builds
        /// no section items, and SendFrameData returns at once for it.
        /// </summary>
        public enum FrameType : ushort
        {
            Copy,
            Safe,
            Linked,
            CueRippleParams
        }

        /// <summary>
        /// Byte positions in an input gain block for Copy and CueRippleParams. All_Section (10) is
        /// not a slot but the block length, and A, B and AB (0 to 2) are also the indexes into ABs.
        /// </summary>
        protected enum GainSection : ushort
        {
            A         ,
            B         ,
            AB        ,
            MicGain   ,
            Trim      ,
            Delay     ,
            Patching  ,
            _48V      ,
            Phase     ,
            Line      ,
            All_Section
        }

        /// <summary>
        /// Output gain block layout; All_Section gives the length 2, one byte per non-All item of
        /// GainSectionListOut.
        /// </summary>
        protected enum GainSectionOut : ushort
        {
            Trim      ,
            Patching  ,
            All_Section
        }

        /// <summary>
        /// EQ layout shared by inputs and outputs; the block has 7 bytes, matching the seven
        /// EQStrings entries before All.
        /// </summary>
        protected enum EQSection : ushort
        {
            HPF                      ,
            LF                       ,
            LMF                      ,
            HMF                      ,
            HF                       ,
            LPF                      ,
            Settings                 ,
            All_Section
        }

        /// <summary>
        /// Input dynamics block length is 3, one byte per DYNStrings entry before All.
        /// </summary>
        protected enum DYNSection : ushort
        {
            Chain                    ,
            Gate                     ,
            Compressor               ,
            All_Section
        }

        /// <summary>
        /// The output dynamics block length comes from All_Section, which is 2, matching the two
        /// DYNStringsOut entries before All.
        /// </summary>
        protected enum DYNSectionOut : ushort
        {
            Chain                    ,
            Gate                     ,
            All_Section              ,
        }

        /// <summary>
        /// Input bus block: 3 bytes for the three BUSStrings entries before All.
        /// </summary>
        protected enum BUSSection : ushort
        {
            Auxes                    ,
            Groups                   ,
            Matrixes                 ,
            All_Section
        }

        /// <summary>
        /// Input misc block for Copy and CueRippleParams, 2 bytes, filled by MiscSectionList items
        /// whose Tag is 0 or 1.
        /// </summary>
        protected enum MISCSection : ushort
        {
            Fader                    ,
            Mode                     ,
            All_Section
        }

        /// <summary>
        /// The output bus block is one byte, taken by the Matrixes item of MatrixSectionList.
        /// </summary>
        protected enum MatrixSection : ushort
        {
            Option1,
            All_Section
        }

        /// <summary>
        /// The input pan block is one byte, for the Routing item.
        /// </summary>
        protected enum PANSection : ushort
        {
            Option1,
            All_Section
        }

        /// <summary>
        /// Output misc block for Copy and CueRippleParams, 4 bytes, Tags 0 to 3.
        /// </summary>
        protected enum MISCSectionOut : ushort
        {
            Fader                ,
            Mode                 ,
            Source               ,
            GEQ                  ,
            All_Section
        }

        /// <summary>
        /// Output pan block, 2 bytes, for the Routing and Delay items.
        /// </summary>
        protected enum PANSectionOut : ushort
        {
            Routing                 ,
            Delay                   ,
            All_Section
        }

        /// <summary>
        /// Input gain block for Safe frames, 9 bytes. The first three slots keep the A, B, AB
        /// positions of GainSection, so the same indexes reach the radio states.
        /// </summary>
        enum GainSectionSafe : ushort
        {
            A                       ,
            B                       ,
            AB                      ,
            MicAmp                  ,
            Trim                    ,
            Delay                   ,
            Patching                ,
            Phase                   ,
            ABSwitch                ,
            All_Section             ,
        }

        /// <summary>
        /// Input misc block for Safe frames, 3 bytes.
        /// </summary>
        enum MISCSectionSafe : ushort
        {
            Fader                   ,
            Mute                    ,
            Name                    ,
            All_Section             ,
        }

        /// <summary>
        /// Output misc block for Safe frames, 4 bytes.
        /// </summary>
        enum MISCSectionOutSafe : ushort
        {
            Fader                   ,
            Mute                    ,
            GEQ                     ,
            Name                    ,
            All_Section             ,
        }

        #endregion
        /// <summary>
        /// Every use casts this to MainSurfaceDm, so a manager of any other type throws
        /// InvalidCastException as soon as the window is displayed.
        /// </summary>
        public DeviceManager MyDeviceManager { get; set; }
        /// <summary>
        /// Set once in the constructor and read wherever block sizes, state loading or the send
        /// target depend on the frame type.
        /// </summary>
        protected FrameType MyType;
        //IndicationFrameData
        public byte[][] InputIndicators;
        /// <summary>
        /// Calls BaseObject.GetConsoleSize before reading MaxInputChannels, so the outer array is
        /// sized after that call; the inner arrays are not allocated here.
        /// </summary>
        private void InitAudioArrays()
        {

            BaseObject.GetConsoleSize();
            InputIndicators = new byte[BaseObject.MaxInputChannels][];
        }

        /// <summary>
        /// Placeholder radio buttons keep ABs non-null for Linked frames; SetupLists replaces all
        /// three for the other frame types. Index 0, 1, 2 maps to A, B and A &amp; B.
        /// </summary>
        protected RadioButton[] ABs = new RadioButton[] { new RadioButton(), new RadioButton(), new RadioButton() };
        /// <summary>
        /// One flag per on-screen section position 0 to 4, true when any loaded or clicked item in
        /// that position is on. The misc position 5 has no slot, hence the length checks before
        /// each write.
        /// </summary>
        private bool[] Sectionon = new[] { true, true, true, true, true };
        /// <summary>
        /// Maps a block index (an item's AlternationCount) to the Sections position holding that
        /// block's items. It is the identity normally; when SwapIsShown it becomes {4,1,2,3,0,5},
        /// so the gain items (block 0) are found in Sections[4] and the pan items (block 4) in
        /// Sections[0].
        /// </summary>
        private byte[] SwapArray = new byte[6] { 0, 1, 2, 3, 4, 5 };
        /// <summary>
        /// Panel holding the A/B radio buttons; it is added as the first entry of whichever menu
        /// shows the input gain items.
        /// </summary>
        private WrapPanel ABSettings;

        /// <summary>
        /// Per-output indicator bytes for Safe frames, sized from BaseObject.DisplayableOutputSlots
        /// when the field initialiser runs; a null entry means nothing is stored for that output.
        /// </summary>
        public byte[][] OutputIndicators = new byte[BaseObject.DisplayableOutputSlots][];

        #region Strings
        /// <summary>
        /// Menu headers. Each array ends with "All", and the handlers find the section-wide item by
        /// comparing Header with that exact string, so the label cannot change without breaking
        /// them.
        /// </summary>
        private string[] GainStrings = new[] { "A", "B", "A & B", "Mic Gain", "Trim", "Delay", "Patching", "48V", "Phase", "Line", "All" };
        private string[] GainStringsSafe = new[] { "A", "B", "A & B", "Mic Amp", "Trim", "Delay", "Patching", "Phase", "AB Switch", "All" };
        private string[] GainStringsOut = new[] { "Trim", "Patching", "All" };

        private string[] EQStrings = new[] { "High Pass Filter", "Low Band Filter", "Low Mid Band Filter", "High Mid Band Filter", "High Band Filter", "Low Pass Filter", "EQ Settings", "All" };

        private string[] DYNStrings = new[] { "Side Chain", "Gate", "Compressor", "All" };
        private string[] DYNStringsOut = new[] { "Side Chain", "Compressor", "All" };

        private string[] BUSStrings = new[] { "Auxes", "Groups", "Matrixes", "All" };

        private string[] PANStrings = new[] { "Routing", "All" };
        private string[] PANStringsOut = new[] { "Routing", "Delay", "All" };

        private string[] MatrixStrings = new[] { "Matrixes", "All" };

        private string[] MISCStrings = new[] { "Fader", "Mode", "All" };
        private string[] MISCStringsOut = new[] { "Fader", "Mode", "Source", "GEQ", "All" };

        private string[] MISCStringsSafe = new[] { "Fader", "Mute", "Name", "All" };
        private string[] MISCStringsOutSafe = new[] { "Fader", "Mute", "GEQ", "Name", "All" };
        #endregion

        /// <summary>
        /// The six flag blocks in fixed order: gain, EQ, dynamics, bus, pan, misc. The list holds
        /// references to GainBlock and the other arrays, so a write through either name changes the
        /// same bytes.
        /// </summary>
        protected List<byte[]> FrameDatatoSend = new List<byte[]>();
        /// <summary>
        /// Input section items. Each list is filled once by SetupLists, and when filled its last
        /// element is the All item, which GainItem_Click reaches through Count - 1.
        /// </summary>
        protected List<MenuItem> GainSectionList = new List<MenuItem>();
        protected List<MenuItem> EQSectionList = new List<MenuItem>();
        protected List<MenuItem> DynamicsSectionList = new List<MenuItem>();
        protected List<MenuItem> BusSectionList = new List<MenuItem>();
        protected List<MenuItem> PanSectionList = new List<MenuItem>();
        protected List<MenuItem> MiscSectionList = new List<MenuItem>();

        /// <summary>
        /// Output counterparts, also ending with an All item when filled.
        /// </summary>
        protected List<MenuItem> GainSectionListOut = new List<MenuItem>();
        protected List<MenuItem> DynamicsSectionListOut = new List<MenuItem>();
        protected List<MenuItem> MatrixSectionList = new List<MenuItem>();
        protected List<MenuItem> PanSectionListOut = new List<MenuItem>();
        protected List<MenuItem> MiscSectionListOut = new List<MenuItem>();

        /// <summary>
        /// Section lists in on-screen order, positions 0 to 5, rebuilt on every display.
        /// UpdateColour and the All handling index it by position, while SwapArray turns block
        /// numbers into positions.
        /// </summary>
        protected List<List<MenuItem>> Sections = new List<List<MenuItem>>();

        /// <summary>
        /// The five section header menus in on-screen order; MiscSection is not added, so position
        /// 5 never gets a header colour.
        /// </summary>
        private List<MenuItem> ButtonsList = new List<MenuItem>();
        /// <summary>
        /// Allocated afresh and zero-filled by UpdateandDisplayFrameWnd; null before the first
        /// display, so ABRadio_Click and SendFrameData depend on a display having happened.
        /// </summary>
        private byte[] GainBlock;
        private byte[] EqBlock;
        private byte[] DynBlock;
        private byte[] BusBlock;
        private byte[] PanBlock;
        private byte[] MiscBlock;
        /// <summary>
        /// Last payload built by SendFrameData, replaced by a new object on every send.
        /// </summary>
        protected StateVarsBlock NewDatatoSend;
        /// <summary>
        /// Names follow the order of the AlternationCount values given in SetupLists: gain 0, EQ 1,
        /// dynamics 2, bus 3, pan 4, misc 5.
        /// </summary>
        private enum SectionAlternationCount
        {
            MicSection,
            EQSection,
            DynamicsSection,
            BusSection,
            PanSection,
            MiscSection,
        }
        private bool _IsShown;
        /// <summary>
        /// Any assignment, true or false, also unchecks all five section header menus.
        /// </summary>
        public bool IsShown
        {
            get { return _IsShown; }
            set
            {
                _IsShown = value;
                foreach (MenuItem item in ButtonsList)
                {
                    item.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Set false for output displays and true for input displays by UpdateandDisplayFrameWnd.
        /// </summary>
        public bool IsInput { get; set; }
        /// <summary>
        /// Order matters: InitializeComponent creates the named menus and FrameName that SetupLists
        /// fills, and SetupLists must run before IsShown is assigned because the setter walks
        /// ButtonsList, which SetupLists populates.
        /// </summary>
        public SelectionFrameWnd(DeviceManager Dm, FrameType Type)
        {
            InitializeComponent();
            InitAudioArrays();
            MyDeviceManager = Dm;

            ChannelNameSV_Value = "TEST";
            PlacementSV_Value = PlacementMode.Right;
            Height = 1080;

            // On the Nano console the content is shifted down by the notification bar height.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Nano)
            {
                this.Theview.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }
            MyType = Type;
            // SetupLists is virtual, so an override in a derived class runs here, before that
            // class's own constructor body.
            SetupLists(Type);
            IsShown = false;
            IsInput = true;
        }

        /// <summary>
        /// Builds the menu items once per window. Copy and CueRippleParams differ from Safe only in
        /// colours, title, radio group name and which string arrays feed the gain and misc items;
        /// Linked only sets colours and title and leaves every list empty. It ends by clearing the
        /// XAML menus and registering the five header menus.
        /// </summary>
        protected virtual void SetupLists(FrameType Type)
        {
            switch (Type)
            {
                case FrameType.Copy:
                case FrameType.CueRippleParams:
                    {
                        ColourSV_Value = Colors.GreenYellow;                        
                        Colour1SV_Value = Brushes.GreenYellow;
                        // FrameText is virtual, so a subclass can relabel the frame while reusing
                        // this layout.
                        FrameName.Text = FrameText;

                        // Starts at 3 because slots 0 to 2 belong to the A/B radio buttons; the
                        // Tag equals the GainSection slot, e.g. Mic Gain gets Tag 3 and writes
                        // byte 3 of GainBlock. The All item gets Tag 10, one past the block, but
                        // is never written because handlers stop at All.
                        for (int i = 3; i <= 10; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, GainStrings[i], i);
                            // AlternationCount is reused here as the index of the flag block in
                            // FrameDatatoSend.
                            field.AlternationCount = 0;
                            GainSectionList.Add(field);
                        }

                        for (int i = 0; i <= 7; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, EQStrings[i], i);
                            field.AlternationCount = 1;
                            EQSectionList.Add(field);
                        }

                        for (int i = 0; i <= 3; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, DYNStrings[i], i);
                            field.AlternationCount = 2;
                            DynamicsSectionList.Add(field);
                        }

                        for (int i = 0; i <= 3; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, BUSStrings[i], i);
                            field.AlternationCount = 3;
                            BusSectionList.Add(field);
                        }

                        for (int i = 0; i <= 1; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, PANStrings[i], i);
                            field.AlternationCount = 4;
                            PanSectionList.Add(field);
                        }

                        // Misc items take their block index 5 from SetMiscMenuItem, so only Tag
                        // and Header are set here.
                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetMiscMenuItem(field);
                            field.Tag = i;
                            field.Header = MISCStrings[i];
                            MiscSectionList.Add(field);
                        }

                        // Output lists are built together with the input lists, so one window can
                        // show either kind of channel.
                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, GainStringsOut[i], i);
                            field.AlternationCount = 0;
                            GainSectionListOut.Add(field);
                        }

                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, DYNStringsOut[i], i);
                            field.AlternationCount = 2;
                            DynamicsSectionListOut.Add(field);
                        }

                        for (int i = 0; i <= 1; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, MatrixStrings[i], i);
                            field.AlternationCount = 3;
                            MatrixSectionList.Add(field);
                        }

                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, PANStringsOut[i], i);
                            field.AlternationCount = 4;
                            PanSectionListOut.Add(field);
                        }

                        for (int i = 0; i <= 4; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetMiscMenuItem(field);
                            field.Tag = i;
                            field.Header = MISCStringsOut[i];
                            MiscSectionListOut.Add(field);
                        }

                        // Created on each SetupLists call; its radio buttons are also kept in ABs
                        // so handlers read their state without going through the panel.
                        ABSettings = new WrapPanel
                        {
                            Width = 240,
                            Background = Brushes.Black,
                            Margin = new Thickness(-10, 0, -10, 0)
                        };

                        // The three buttons share one GroupName, so a user pick leaves one
                        // checked; Tag 0, 1, 2 matches GainSection.A, B and AB.
                        for (int i = 0; i <= 2; i++)
                        {
                            RadioButton text = new RadioButton
                            {
                                Content = GainStrings[i],
                                Foreground = new SolidColorBrush(
                                    (Color)ColorConverter.ConvertFromString("#FFFFFD00")),
                                GroupName = "ABOptionCopy",
                                FontSize = 21,
                                IsChecked = true,
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                Height = 60,
                                Width = 78,
                                Margin = new Thickness(1, 0, 1, 4),
                                Tag = i,
                                Style =
                                    (Style)FindResource("AutoToggleButton"),
                            };
                            // A click copies all three states into GainBlock and sends at once.
                            text.Click += ABRadio_Click;
                            ABSettings.Children.Add(text);
                            ABs[i] = text;
                        }
                    }
                    break;
                // Safe frames take their colour from the SafeColour resource; FindResource throws
                // if the key is not found.
                case FrameType.Safe:
                    {
                        ColourSV_Value = (Color)FindResource("SafeColour");                        
                        Colour1SV_Value = new SolidColorBrush((Color)FindResource("SafeColour"));
                        FrameName.Text = "RECALL SAFE";
                        // Runs 3 to 9: six settable gain items, Mic Amp to AB Switch with Tags 3
                        // to 8, plus All at Tag 9, matching the 9-byte GainSectionSafe block.
                        for (int i = 3; i <= 9; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, GainStringsSafe[i], i);
                            field.AlternationCount = 0;
                            GainSectionList.Add(field);
                        }

                        for (int i = 0; i <= 7; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, EQStrings[i], i);
                            field.AlternationCount = 1;
                            EQSectionList.Add(field);
                        }

                        for (int i = 0; i <= 3; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, DYNStrings[i], i);
                            field.AlternationCount = 2;
                            DynamicsSectionList.Add(field);
                        }

                        for (int i = 0; i <= 3; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, BUSStrings[i], i);
                            field.AlternationCount = 3;
                            BusSectionList.Add(field);
                        }

                        for (int i = 0; i <= 1; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, PANStrings[i], i);
                            field.AlternationCount = 4;
                            PanSectionList.Add(field);
                        }
                        // Safe inputs have four misc items, Fader, Mute, Name and All, instead of
                        // three.
                        for (int i = 0; i <= 3; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetMiscMenuItem(field);
                            field.Tag = i;
                            field.Header = MISCStringsSafe[i];
                            MiscSectionList.Add(field);
                        }
                        #region Outputs
                        // Output lists match the Copy ones except for the misc strings further
                        // down.
                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, GainStringsOut[i], i);
                            field.AlternationCount = 0;
                            GainSectionListOut.Add(field);
                        }

                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, DYNStringsOut[i], i);
                            field.AlternationCount = 2;
                            DynamicsSectionListOut.Add(field);
                        }

                        for (int i = 0; i <= 1; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, MatrixStrings[i], i);
                            field.AlternationCount = 3;
                            MatrixSectionList.Add(field);
                        }

                        for (int i = 0; i <= 2; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetBaseMenuItem(field, PANStringsOut[i], i);
                            field.AlternationCount = 4;
                            PanSectionListOut.Add(field);
                        }
                        // Tags 0 to 3 fill the 4-byte MISCSectionOutSafe block; the All item gets
                        // Tag 4.
                        for (int i = 0; i <= 4; i++)
                        {
                            MenuItem field = new MenuItem();
                            field = SetMiscMenuItem(field);
                            field.Tag = i;
                            field.Header = MISCStringsOutSafe[i];
                            MiscSectionListOut.Add(field);
                        }
                        #endregion

                        ABSettings = new WrapPanel
                        {
                            Width = 240,
                            Background = Brushes.Black,
                            Margin = new Thickness(-10, 0, -10, 0)
                        };

                        // Same as the Copy radio buttons except for the group name.
                        for (int i = 0; i <= 2; i++)
                        {
                            RadioButton text = new RadioButton
                            {
                                Content = GainStrings[i],
                                Foreground = new SolidColorBrush(
                                    (Color)ColorConverter.ConvertFromString("#FFFFFD00")),
                                GroupName = "ABOptionSafe",
                                FontSize = 21,
                                IsChecked = true,
                                VerticalAlignment = VerticalAlignment.Center,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                Height = 60,
                                Width = 78,
                                Margin = new Thickness(1, 0, 1, 4),
                                Tag = i,
                                Style =
                                    (Style)FindResource("AutoToggleButton")
                            };
                            text.Click += ABRadio_Click;
                            ABSettings.Children.Add(text);
                            ABs[i] = text;
                        }
                    }
                    break;
                // Linked frames get no items; with empty lists the later loops over sections do
                // nothing.
                case FrameType.Linked:
                    {
                        ColourSV_Value = Colors.Yellow;                        
                        Colour1SV_Value = Brushes.Yellow;
                        FrameName.Text = "LINK";
                    }
                    break;

            }
            // Removes the XAML content of the menus; their item collections are filled again on
            // each display.
            InputGain.Items.Clear();
            EQ.Items.Clear();
            Dynamics.Items.Clear();
            Busses.Items.Clear();
            Pan.Items.Clear();
            MiscSection.Items.Clear();

            // Header menus in position order 0 to 4; UpdateColour pairs each with the Sections
            // entry at the same position.
            ButtonsList.Add(InputGain);
            ButtonsList.Add(EQ);
            ButtonsList.Add(Dynamics);
            ButtonsList.Add(Busses);
            ButtonsList.Add(Pan);
        }

        /// <summary>
        /// Title used by Copy and CueRippleParams frames; derived classes may override it.
        /// </summary>
        protected virtual string FrameText
        {
            get { return "COPY"; }
        }

        /// <summary>
        /// Styles a section item and wires it to GainItem_Click. Items start checked, but on each
        /// display CheckAndShowSafeData replaces that state except when a Safe frame has no stored
        /// indicators for the channel.
        /// </summary>
        private MenuItem SetBaseMenuItem(MenuItem Mitem, string name, int tag)
        {
            Mitem.FontSize = 21;
            Mitem.IsChecked = true;
            Mitem.Template = (ControlTemplate)FindResource("MenuItemControlTemplate2");
            Mitem.Margin = new Thickness(2, 0, 0, 0);
            Mitem.StaysOpenOnClick = true;
            // Not checkable, so a click does not toggle IsChecked by itself; GainItem_Click flips
            // it explicitly.
            Mitem.IsCheckable = false;
            Mitem.IsHitTestVisible = true;
            Mitem.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFD00"));
            Mitem.BorderThickness = new Thickness(1);
            Mitem.BorderBrush = Brushes.White;
            Mitem.Click += GainItem_Click;
            Mitem.Tag = tag;
            Mitem.Header = name;
            return Mitem;
        }

        /// <summary>
        /// Misc items start unchecked and red and carry block index 5; their Tag and Header are set
        /// by the caller.
        /// </summary>
        private MenuItem SetMiscMenuItem(MenuItem Mitem)
        {
            Mitem.FontSize = 21;
            Mitem.IsChecked = false;
            Mitem.Template = (ControlTemplate)FindResource("MiscMenuItem");
            Mitem.Margin = new Thickness(0, 3, 0, 3);
            Mitem.BorderThickness = new Thickness(1);
            Mitem.BorderBrush = Brushes.White;
            Mitem.IsCheckable = false;
            Mitem.IsHitTestVisible = true;
            Mitem.Foreground = Brushes.Red;
            Mitem.Click += GainItem_Click;
            Mitem.AlternationCount = 5;
            return Mitem;
        }

        /// <summary>
        /// Entry point for each display. Positions and slides in the window, rebuilds the section
        /// order and fresh flag blocks for the chosen channel, loads their state, recolours the
        /// header menus and, except for Linked, sends the initial payload. For inputs the channel
        /// is recomputed from switchindex and the passed index is replaced.
        /// </summary>
        public virtual void UpdateandDisplayFrameWnd(bool IsOutput, ushort switchindex, ushort index, bool LeftScreen, bool CueRippleSelUpdateflag = false)
        {
            // The screen offset applies only when the custom screen side is left; otherwise slots
            // count from the multichannel window's left edge.
            int offset = ((MainSurfaceDm)MyDeviceManager).ScreenOffsett;
            if (!((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft)
            {
                offset = 0;
            }

            // Example: window Left 0, offset 8, switchindex 2 and ChannelSlotWidth 100 give Left =
            // (2 + 8) * 100 = 1000.
            Left = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.Left + (switchindex + offset) * BaseObject.ChannelSlotWidth;
            // LeftScreen true gives Right placement, false gives Left.
            PlacementSV_Value = LeftScreen ? PlacementMode.Right : PlacementMode.Left;
            // Setting IsShown also clears the check state of the five header menus.
            IsShown = true;
            // Slides Top to 0 over 0.2 s; OnDoneWnd moves it back to -1450. With the default fill
            // behaviour the animation keeps holding Top at its end value afterwards.
            DoubleAnimation Animation = new DoubleAnimation(
                0, // To this factor
                new Duration(TimeSpan.FromSeconds(0.2)) //In this much time
            );
            BeginAnimation(TopProperty, Animation);
            // Rebuilt below as six lists: positions 0 and 4 depend on SwapIsShown, 1 to 3 are EQ,
            // dynamics and bus, and 5 is misc.
            Sections.Clear();

            if (IsOutput)
            {
                IsInput = false;
                // For outputs the passed index is used as is to find the strip's name.
                ChannelNameSV_Value =
                    ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleBottomControlOutput(index).StripeChannelNameOutput.TextValue_Value;
                // New zero-filled blocks for every display, sized by each enum's All_Section: gain
                // 2, EQ 7, dynamics 2, bus 1, pan 2, and misc 4, 18 bytes in total.
                GainBlock = new byte[Convert.ToUInt16(GainSectionOut.All_Section)];
                EqBlock = new byte[Convert.ToUInt16(EQSection.All_Section)];
                DynBlock = new byte[Convert.ToUInt16(DYNSectionOut.All_Section)];
                BusBlock = new byte[Convert.ToUInt16(MatrixSection.All_Section)];
                PanBlock = new byte[Convert.ToUInt16(PANSectionOut.All_Section)];
                switch (MyType)
                {
                    case FrameType.Copy:
                        MiscBlock = new byte[Convert.ToUInt16(MISCSectionOut.All_Section)];
                        break;
                    case FrameType.Safe:
                        MiscBlock = new byte[Convert.ToUInt16(MISCSectionOutSafe.All_Section)];
                        break;
                    case FrameType.CueRippleParams:
                        MiscBlock = new byte[Convert.ToUInt16(MISCSectionOut.All_Section)];
                        break;
                }

                // ToArray hands each menu its own array as ItemsSource.
                EQ.ItemsSource = EQSectionList.ToArray();
                Sections.Add(EQSectionList);
                Dynamics.ItemsSource = DynamicsSectionListOut.ToArray();
                Sections.Add(DynamicsSectionListOut);
                Busses.ItemsSource = MatrixSectionList.ToArray();
                Sections.Add(MatrixSectionList);

                // Without swap the gain items go to the first menu and pan to the fifth; with swap
                // the two change places, and SwapArray is set so block numbers still find their
                // lists.
                if (!((MainSurfaceDm)MyDeviceManager).SwapIsShown)
                {
                    // ItemsSource is cleared before Items.Clear because WPF does not allow editing
                    // Items while an ItemsSource is in use.
                    InputGain.ItemsSource = null;
                    InputGain.Items.Clear();
                    Pan.ItemsSource = null;
                    Pan.Items.Clear();
                    InputGain.ItemsSource = GainSectionListOut.ToArray();
                    Pan.ItemsSource = PanSectionListOut.ToArray();
                    Sections.Insert(0, GainSectionListOut);
                    Sections.Add(PanSectionListOut);
                    // Identity mapping: block n lives at Sections[n].
                    SwapArray = new byte[6] { 0, 1, 2, 3, 4, 5 };
                }
                else
                {
                    Pan.ItemsSource = null;
                    Pan.Items.Clear();
                    InputGain.ItemsSource = null;
                    InputGain.Items.Clear();
                    Pan.ItemsSource = GainSectionListOut.ToArray();
                    InputGain.ItemsSource = PanSectionListOut.ToArray();
                    Sections.Insert(0, PanSectionListOut);
                    Sections.Add(GainSectionListOut);
                    // Swap maps block 0 (gain) to position 4 and block 4 (pan) to position 0.
                    SwapArray = new byte[6] { 4, 1, 2, 3, 0, 5 };
                }

                MiscSection.ItemsSource = MiscSectionListOut.ToArray();
                Sections.Add(MiscSectionListOut);

                // This order defines block indexes 0 to 5, which must agree with the
                // AlternationCount values set in SetupLists and with the join order in
                // SendFrameData.
                FrameDatatoSend.Clear();
                FrameDatatoSend.Add(GainBlock);
                FrameDatatoSend.Add(EqBlock);
                FrameDatatoSend.Add(DynBlock);
                FrameDatatoSend.Add(BusBlock);
                FrameDatatoSend.Add(PanBlock);
                FrameDatatoSend.Add(MiscBlock);
                // Runs after FrameDatatoSend is filled because it writes the loaded states into
                // those blocks.
                CheckAndShowSafeData(IsOutput, index);
                // Copies each misc item's state into block 5 by Tag, stopping at All. For Safe
                // frames this repeats what CheckAndShowSafeData wrote; for the other types the
                // items were just unchecked, so the misc bytes stay 0.
                foreach (MenuItem item in MiscSectionListOut)
                {
                    if ((string)item.Header == "All")
                    {
                        break;
                    }

                    FrameDatatoSend[item.AlternationCount][Convert.ToInt16(item.Tag)] =
                        Convert.ToByte(item.IsChecked);
                }

            }
            else
            {
                IsInput = true;
                // Input channel is the left-most visible strip plus the slot index, e.g.
                // LeftStripIndex 16 and switchindex 3 select channel 19.
                index = (ushort)(((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.LeftStripIndex + switchindex);
                ChannelNameSV_Value =
                    ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleBottomControl(index).StripeChannelName.TextValue_Value;
                // Gain and misc sizes depend on the type: Copy and CueRippleParams give 10 and 2
                // bytes, Safe 9 and 3. The other blocks are 7, 3, 3 and 1, so the payload is 26
                // bytes either way.
                switch (MyType)
                {
                    case FrameType.Copy:
                        GainBlock = new byte[Convert.ToUInt16(GainSection.All_Section)];
                        MiscBlock = new byte[Convert.ToUInt16(MISCSection.All_Section)];
                        break;
                    case FrameType.Safe:
                        GainBlock = new byte[Convert.ToUInt16(GainSectionSafe.All_Section)];
                        MiscBlock = new byte[Convert.ToUInt16(MISCSectionSafe.All_Section)];
                        break;
                    case FrameType.CueRippleParams:
                        GainBlock = new byte[Convert.ToUInt16(GainSection.All_Section)];
                        MiscBlock = new byte[Convert.ToUInt16(MISCSection.All_Section)];
                        break;
                }

                EqBlock = new byte[Convert.ToUInt16(EQSection.All_Section)];
                DynBlock = new byte[Convert.ToUInt16(DYNSection.All_Section)];
                BusBlock = new byte[Convert.ToUInt16(BUSSection.All_Section)];
                PanBlock = new byte[Convert.ToUInt16(PANSection.All_Section)];

                EQ.ItemsSource = EQSectionList.ToArray();
                Dynamics.ItemsSource = DynamicsSectionList.ToArray();
                Busses.ItemsSource = BusSectionList.ToArray();
                MiscSection.ItemsSource = MiscSectionList.ToArray();

                Sections.Add(EQSectionList);
                Sections.Add(DynamicsSectionList);
                Sections.Add(BusSectionList);

                if (!((MainSurfaceDm)MyDeviceManager).SwapIsShown)
                {
                    InputGain.ItemsSource = null;
                    InputGain.Items.Clear();
                    Pan.ItemsSource = null;
                    Pan.Items.Clear();
                    // The A/B panel is not a MenuItem, so the gain menu is filled through Items
                    // rather than ItemsSource: panel first, then the gain items.
                    InputGain.Items.Add(ABSettings);
                    foreach (MenuItem item in GainSectionList)
                    {
                        InputGain.Items.Add(item);
                    }
                    Pan.ItemsSource = PanSectionList.ToArray();
                    Sections.Insert(0, GainSectionList);
                    Sections.Add(PanSectionList);
                    SwapArray = new byte[6] { 0, 1, 2, 3, 4, 5 };
                }
                else
                {
                    Pan.ItemsSource = null;
                    Pan.Items.Clear();
                    InputGain.ItemsSource = null;
                    InputGain.Items.Clear();
                    // With swap the A/B panel follows the gain items into the fifth menu.
                    Pan.Items.Add(ABSettings);
                    foreach (MenuItem item in GainSectionList)
                    {
                        Pan.Items.Add(item);
                    }

                    InputGain.ItemsSource = PanSectionList.ToArray();
                    Sections.Insert(0, PanSectionList);
                    Sections.Add(GainSectionList);
                    SwapArray = new byte[6] { 4, 1, 2, 3, 0, 5 };
                }

                // Misc is always added last, at position 5, which is the list GainItem_Click
                // reaches as Sections[5].
                Sections.Add(MiscSectionList);

                FrameDatatoSend.Clear();
                FrameDatatoSend.Add(GainBlock);
                FrameDatatoSend.Add(EqBlock);
                FrameDatatoSend.Add(DynBlock);
                FrameDatatoSend.Add(BusBlock);
                FrameDatatoSend.Add(PanBlock);
                FrameDatatoSend.Add(MiscBlock);
                // For Safe frames this also sets the A/B radio buttons from stored bytes; for the
                // other types it selects A & B.
                CheckAndShowSafeData(IsOutput, index);

                // Radio states are copied here because assigning IsChecked in code does not raise
                // Click, so ABRadio_Click has not updated GainBlock. GainSection indexes serve
                // Safe too, since both layouts start with A, B, AB.
                switch (MyType)
                {
                    case FrameType.Copy:
                    case FrameType.Safe:
                        GainBlock[(int)GainSection.A] = Convert.ToByte(ABs[(int)GainSection.A].IsChecked);
                        GainBlock[(int)GainSection.B] = Convert.ToByte(ABs[(int)GainSection.B].IsChecked);
                        GainBlock[(int)GainSection.AB] = Convert.ToByte(ABs[(int)GainSection.AB].IsChecked);
                        break;
                    case FrameType.Linked:
                        break;
                    case FrameType.CueRippleParams:
                        break;
                }

                // Same misc copy as the output branch, using MiscSectionList.
                foreach (MenuItem item in MiscSectionList)
                {
                    if ((string)item.Header == "All")
                    {
                        break;
                    }

                    FrameDatatoSend[item.AlternationCount][Convert.ToInt16(item.Tag)] =
                        Convert.ToByte(item.IsChecked);
                }

            }

            // Paints images of the chosen strip's controls behind the section areas.
            SetupBackgrounds(IsOutput, index);
            // Header colours are applied after loading so UpdateColour sees the loaded check
            // states.
            SetColours(CueRippleSelUpdateflag);

            // Copy, Safe and CueRippleParams send the initial payload; when CueRippleSelUpdateflag
            // is true, SetColours has already sent it once, so it goes out twice.
            switch (MyType)
            {
                case FrameType.Copy:
                case FrameType.Safe:
                    SendFrameData(false);
                    break;
                case FrameType.Linked:
                    break;
                case FrameType.CueRippleParams:
                    SendFrameData(false);
                    break;
            }
        }

        /// <summary>
        /// Loads check states for the current display. Safe frames read the stored indicator bytes
        /// for the channel in block order, whatever the swap, because the loop walks SwapArray;
        /// every other type clears all items. Each All item visited is reset to off, and Sectionon
        /// is refreshed per on-screen position.
        /// </summary>
        private void CheckAndShowSafeData(bool IsOutput, int Channel)
        {
            // counter is a running index over the whole indicator array and is not reset per
            // section.
            int counter = 0;
            byte switchedon = 0;
            if (MyType == FrameType.Safe)
            {
                if (IsOutput)
                {                    
                    // With nothing stored for this output, the previous check states stay as they
                    // are.
                    if (OutputIndicators[Channel] == null) return;
                    // Walking SwapArray visits the lists in block order, e.g. with swap
                    // Sections[4] (gain) is read first. Output layout: gain 2, EQ 7, dynamics 2,
                    // bus 1, pan 2, misc 4 bytes.
                    foreach (byte aSwapSection in SwapArray)
                    {
                        switchedon = 0;
                        foreach (MenuItem mi in Sections[aSwapSection])
                        {
                            // All is the last item, so break ends the section; it takes no
                            // indicator byte.
                            if ((string)mi.Header == "All")
                            {
                                mi.IsChecked = false;
                                mi.Foreground = Brushes.Red;
                                break;
                            }
                            // Any nonzero byte counts as on; the raw value is also ORed into
                            // switchedon for the section summary.
                            mi.IsChecked = Convert.ToBoolean(OutputIndicators[Channel][counter]);
                            FrameDatatoSend[mi.AlternationCount][Convert.ToInt16(mi.Tag)] = Convert.ToByte(mi.IsChecked);
                            switchedon |= OutputIndicators[Channel][counter];
                            if (mi.IsChecked)
                            {
                                mi.Foreground = new SolidColorBrush(
                                    (Color)ColorConverter.ConvertFromString("#FFFFFD00"));
                            }
                            else
                            {
                                mi.Foreground = Brushes.Red;
                            }
                            counter++;                            
                        }
                        // Position 5 (misc) has no Sectionon slot.
                        if (aSwapSection < Sectionon.Length)
                        {
                            Sectionon[aSwapSection] = Convert.ToBoolean(switchedon);
                        }
                    }
                    return;
                }

                // Input layout starts with three A/B bytes, then gain 6, EQ 7, dynamics 3, bus 3,
                // pan 1 and misc 3, 26 bytes in all.
                if (InputIndicators[Channel] == null) return;       
                int switchedon2 = 0;
                // As counter steps 0, 1, 2, ABs[counter] and FrameDatatoSend[0][counter] address
                // slots A, B and AB.
                ABs[0].IsChecked = Convert.ToBoolean(InputIndicators[Channel][counter]);
                // switchedon2 is 0, so ORData is just the first byte; ORData3 ends as the OR of
                // all three A/B bytes.
                byte ORData = (byte)(switchedon2 | InputIndicators[Channel][counter]);
                FrameDatatoSend[0][counter] = Convert.ToByte(ABs[counter].IsChecked);
                counter++;
                ABs[1].IsChecked = Convert.ToBoolean(InputIndicators[Channel][counter]);
                byte ORData2 = (byte)(ORData | InputIndicators[Channel][counter]);
                FrameDatatoSend[0][counter] = Convert.ToByte(ABs[counter].IsChecked);
                counter++;
                ABs[2].IsChecked = Convert.ToBoolean(InputIndicators[Channel][counter]);
                byte ORData3 = (byte)(ORData2 | InputIndicators[Channel][counter]);
                FrameDatatoSend[0][counter] = Convert.ToByte(ABs[counter].IsChecked);
                // If none of A, B, A & B is stored, A & B is selected as the default: bytes 0, 0,
                // 0 give A & B on and a 1 in gain slot 2.
                if (ORData3 == 0)
                {
                    ABs[2].IsChecked = true;
                    FrameDatatoSend[0][counter] = Convert.ToByte(ABs[counter].IsChecked);
                }
                counter++;

                // After the three A/B bytes the sections are read the same way as for outputs.
                foreach (byte aSwapSection in SwapArray)
                {
                    switchedon = 0;
                    foreach (MenuItem mi in Sections[aSwapSection])
                    {
                        if ((string)mi.Header == "All")
                        {
                            mi.IsChecked = false;
                            mi.Foreground = Brushes.Red;
                            break;
                        }
                        mi.IsChecked = Convert.ToBoolean(InputIndicators[Channel][counter]);
                        FrameDatatoSend[mi.AlternationCount][Convert.ToInt16(mi.Tag)] = Convert.ToByte(mi.IsChecked);
                        switchedon |= InputIndicators[Channel][counter];
                        if (mi.IsChecked)
                        {
                            mi.Foreground = new SolidColorBrush(
                                (Color)ColorConverter.ConvertFromString("#FFFFFD00"));
                        }
                        else
                        {
                            mi.Foreground = Brushes.Red;
                        }
                        counter++;
                    }
                    if (aSwapSection < Sectionon.Length)
                    {
                        Sectionon[aSwapSection] = Convert.ToBoolean(switchedon);
                    }
                }
                return;
            }
            else
            {

                // Non-Safe frames start every display with all items off. The freshly allocated
                // blocks are already zero, so nothing is written to them, and switchedon stays 0,
                // so every Sectionon slot becomes false.
                if (IsOutput)
                {
                    foreach (byte aSwapSection in SwapArray)
                    {
                        switchedon = 0;
                        foreach (MenuItem mi in Sections[aSwapSection])
                        {
                            if ((string)mi.Header == "All")
                            {
                                mi.IsChecked = false;
                                mi.Foreground = Brushes.Red;
                                break;
                            }
                            mi.IsChecked = false;
                            switchedon = 0;
                            mi.Foreground = Brushes.Red;
                        }
                        if (aSwapSection < Sectionon.Length)
                        {
                            Sectionon[aSwapSection] = Convert.ToBoolean(switchedon);
                        }
                    }
                    return;
                }

                // Inputs also reset the radio buttons to A & B only.
                ABs[0].IsChecked = false;
                ABs[1].IsChecked = false;
                ABs[2].IsChecked = true;
                foreach (byte aSwapSection in SwapArray)
                {
                    switchedon = 0;
                    foreach (MenuItem mi in Sections[aSwapSection])
                    {
                        if ((string)mi.Header == "All")
                        {
                            mi.IsChecked = false;
                            mi.Foreground = Brushes.Red;
                            break;
                        }
                        mi.IsChecked = false;
                        switchedon = 0;
                        mi.Foreground = Brushes.Red;
                    }
                    if (aSwapSection < Sectionon.Length)
                    {
                        Sectionon[aSwapSection] = Convert.ToBoolean(switchedon);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a VisualBrush over five of the chosen strip's controls, taken from the output or
        /// input strip objects, and uses them as backgrounds of the five section areas. Areas 1 and
        /// 5 swap with SwapIsShown, matching the swap of the gain and pan menus.
        /// </summary>
        private void SetupBackgrounds(bool IsOutput, int index)
        {
            // These initial brushes are replaced in both branches.
            VisualBrush TrimConrol = new VisualBrush();
            VisualBrush FQGControl = new VisualBrush();
            VisualBrush DyanamicsControl = new VisualBrush();
            VisualBrush MiddleControl = new VisualBrush();
            VisualBrush BottomControl = new VisualBrush();
            if (IsOutput)
            {
                TrimConrol = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControlOutput(index).TopControlsOutputChannels_TrimControl,
                    Stretch = Stretch.UniformToFill
                };
                FQGControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControlOutput(index).TopControlsOutputChannels_FGQControl,
                    Stretch = Stretch.UniformToFill
                };
                DyanamicsControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControlOutput(index).topctrlOutputCompressor,
                    Stretch = Stretch.UniformToFill
                };
                MiddleControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(index).MiddleControls_Canvas,
                    Stretch = Stretch.UniformToFill
                };
                BottomControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleBottomControlOutput(index).OutputPanCanvas,
                    Stretch = Stretch.UniformToFill
                };
            }
            else
            {
                TrimConrol = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControl(index).TopControls_InputGainControl,
                    Stretch = Stretch.UniformToFill
                };
                FQGControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControl(index).TopControls_FGQControl,
                    Stretch = Stretch.UniformToFill
                };
                DyanamicsControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleTopControl(index).TopControls_DynamicsControl,
                    Stretch = Stretch.UniformToFill
                };
                MiddleControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleMiddleControl(index).MiddleControls_Canvas,
                    Stretch = Stretch.UniformToFill
                };
                BottomControl = new VisualBrush
                {
                    Visual = ((MainSurfaceDm)MyDeviceManager).MyMultiChannelWindow.myStripController.SingleBottomControl(index).PanCanvas,
                    Stretch = Stretch.UniformToFill
                };
            }
            // Areas 2 to 4 never swap.
            Section2Fill.Background = FQGControl;
            Section3Fill.Background = DyanamicsControl;
            Section4Fill.Background = MiddleControl;
            if (!((MainSurfaceDm)MyDeviceManager).SwapIsShown)
            {                
                Section1Fill.Background = TrimConrol;
                Section5Fill.Background = BottomControl;
            }
            else
            {
                Section1Fill.Background = BottomControl;
                Section5Fill.Background = TrimConrol;
            }
        }

        /// <summary>
        /// Closing handler: ends select mode on the layer controller, clears the header menus and
        /// slides the window up to Top -1450. The window itself is not closed here.
        /// </summary>
        private void OnDoneWnd(object sender, RoutedEventArgs e)
        {
            MainWindow.LargeScreenSurface.LayerController.SelectModeDeactivation(true);
            IsShown = false;
            DoubleAnimation Animation = new DoubleAnimation(
            -1450, // To this factor
            new Duration(TimeSpan.FromSeconds(0.2)) //In this much time
            );
            BeginAnimation(TopProperty, Animation);
        }

        /// <summary>
        /// Frame colour as a Color, set from the frame type in SetupLists.
        /// </summary>
        public Color ColourSV_Value
        {
            get { return (Color)GetValue(ColourSV_Property); }
            set { SetValue(ColourSV_Property, value); }
        }


        /// <summary>
        /// Registered without metadata, so the value is the type's default until SetupLists assigns
        /// one.
        /// </summary>
        public static readonly DependencyProperty ColourSV_Property =
            DependencyProperty.Register("ColourSV_Value", typeof(Color),
            typeof(SelectionFrameWnd));

        /// <summary>
        /// Brush form of the frame colour; UpdateColour paints the header menus of sections with
        /// any item on in this brush.
        /// </summary>
        public Brush Colour1SV_Value
        {
            get { return (Brush)GetValue(Colour1SV_Property); }
            set { SetValue(Colour1SV_Property, value); }
        }



        public static readonly DependencyProperty Colour1SV_Property =
            DependencyProperty.Register("Colour1SV_Value", typeof(Brush),
            typeof(SelectionFrameWnd));

        /// <summary>
        /// Starts as TEST and is replaced from the strip's name field on each display.
        /// </summary>
        public string ChannelNameSV_Value
        {
            get { return (string)GetValue(ChannelNameSV_Property); }
            set { SetValue(ChannelNameSV_Property, value); }
        }


        public static readonly DependencyProperty ChannelNameSV_Property =
            DependencyProperty.Register("ChannelNameSV_Value", typeof(string),
            typeof(SelectionFrameWnd));

        /// <summary>
        /// Set from LeftScreen on each display; starts as Right.
        /// </summary>
        public PlacementMode PlacementSV_Value
        {
            get { return (PlacementMode)GetValue(PlacementSV_Property); }
            set { SetValue(PlacementSV_Property, value); }
        }


        public static readonly DependencyProperty PlacementSV_Property =
            DependencyProperty.Register("PlacementSV_Value", typeof(PlacementMode),
            typeof(SelectionFrameWnd));

        /// <summary>
        /// Handles every section and misc item. Clicking All turns its whole section on or off, and
        /// the misc All turns every section on or off; clicking another item flips just that item
        /// and, when turning it off, clears its section's All and the misc All. It then sends with
        /// updateFlag true and recolours the header menus. A display must have run first, since it
        /// indexes Sections and FrameDatatoSend.
        /// </summary>
        private void GainItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem sel = (MenuItem)sender;
            // An All item holds the section-wide state; its own Tag is never written to a block.
            if ((string)sel.Header == "All")
            {
                if (sel.IsChecked)
                {
                    // AlternationCount 5 marks the misc menu's All, which acts on all six
                    // sections.
                    if (sel.AlternationCount == 5)
                    {
                        // Each item is reset before the All check, so the All item of every
                        // section is cleared too; only non-All items write a 0 to their block.
                        for (int i = 0; i < Sections.Count; i++)
                        {
                            foreach (MenuItem mi in Sections[i])
                            {
                                mi.IsChecked = false;
                                mi.Foreground = Brushes.Red;

                                if ((string)mi.Header == "All")
                                {
                                    break;
                                }

                                FrameDatatoSend[mi.AlternationCount][Convert.ToInt16(mi.Tag)] =
                                    Convert.ToByte(false);
                            }
                        }
                        // Clears five Sectionon flags, one per header menu; the misc position has
                        // none.
                        int bcount = 0;
                        foreach (MenuItem button in ButtonsList)
                        {
                            Sectionon[bcount++] = false;
                        }
                        SetColours();
                    }
                    // Then the clicked section itself is cleared (for misc All, the misc list
                    // again). SwapArray turns the block index into the position, e.g. gain All
                    // with swap has AlternationCount 0 and reaches Sections[4].
                    foreach (MenuItem mi in Sections[SwapArray[sel.AlternationCount]])
                    {
                        mi.IsChecked = false;
                        mi.Foreground = Brushes.Red;

                        if ((string)mi.Header == "All")
                        {
                            break;
                        }

                        FrameDatatoSend[sel.AlternationCount][Convert.ToInt16(mi.Tag)] =
                            Convert.ToByte(false);
                    }
                }
                else
                {
                    // Mirror of the branch above: every item turned on and painted yellow.
                    if (sel.AlternationCount == 5)
                    {
                        for (int i = 0; i < Sections.Count; i++)
                        {
                            foreach (MenuItem mi in Sections[i])
                            {
                                mi.IsChecked = true;
                                mi.Foreground = new SolidColorBrush(
                                    (Color)ColorConverter.ConvertFromString("#FFFFFD00"));

                                if ((string)mi.Header == "All")
                                {
                                    break;
                                }

                                FrameDatatoSend[mi.AlternationCount][Convert.ToInt16(mi.Tag)] =
                                    Convert.ToByte(true);
                            }
                        }
                        int bcount = 0;

                        foreach (MenuItem button in ButtonsList)
                        {
                            Sectionon[bcount++] = true;
                        }
                        SetColours();

                    }
                    foreach (MenuItem mi in Sections[SwapArray[sel.AlternationCount]])
                    {
                        mi.IsChecked = true;
                        mi.Foreground = new SolidColorBrush(
                            (Color)ColorConverter.ConvertFromString("#FFFFFD00"));
                        if ((string)mi.Header == "All")
                        {
                            break;
                        }

                        FrameDatatoSend[sel.AlternationCount][Convert.ToInt16(mi.Tag)] =
                            Convert.ToByte(true);
                    }
                }
            }
            else
            {
                // A single item toggles here because IsCheckable is false and WPF does not flip
                // it.
                if (sel.IsChecked)
                {
                    sel.IsChecked = false;
                    sel.Foreground = Brushes.Red;
                    FrameDatatoSend[sel.AlternationCount][Convert.ToInt16(sel.Tag)] = Convert.ToByte(false);
                    // For a non-misc item its section's All, the last item, is cleared since the
                    // section is no longer fully on; misc items skip this because the next step
                    // clears the misc All anyway.
                    if (sel.AlternationCount != Sections.Count - 1)
                    {
                        Sections[SwapArray[sel.AlternationCount]]
                            [Sections[SwapArray[sel.AlternationCount]].Count - 1].IsChecked = false;
                        Sections[SwapArray[sel.AlternationCount]]
                            [Sections[SwapArray[sel.AlternationCount]].Count - 1].Foreground = Brushes.Red;
                    }
                    // The misc All stands for every section, so it goes off whenever any item is
                    // turned off.
                    Sections[5]
                    [Sections[5].Count - 1].IsChecked = false;
                    Sections[5]
                    [Sections[5].Count - 1].Foreground = Brushes.Red;

                }
                else
                {
                    // Turning an item on sets no All item, even if its section becomes fully on.
                    sel.IsChecked = true;
                    sel.Foreground = new SolidColorBrush(
                        (Color)ColorConverter.ConvertFromString("#FFFFFD00"));
                    FrameDatatoSend[sel.AlternationCount][Convert.ToInt16(sel.Tag)] = Convert.ToByte(true);
                }
            }
            // Sent with updateFlag true, then header colours follow the new states.
            SendFrameData(true);
            UpdateColour();
        }

        /// <summary>
        /// Colours each of the five header menus: Colour1SV_Value when any item in the Sections
        /// list at the same position is checked, red otherwise. An All item counts as well.
        /// </summary>
        protected void UpdateColour()
        {
            bool needcolour = false;
            int counter = 0;
            foreach (MenuItem mitem in ButtonsList)
            {
                // Stops at the first checked item; needcolour is reset after each unchecked one,
                // so a fully unchecked list ends with false.
                foreach (MenuItem sbitem in Sections[counter])
                {
                    if (sbitem.IsChecked)
                    {
                        needcolour = true;
                        break;
                    }
                    needcolour = false;
                }
                if (needcolour)
                {
                    mitem.Background = Colour1SV_Value;
                }
                else
                {
                    mitem.Background = Brushes.Red;
                }
                counter++;
            }
        }

        /// <summary>
        /// Recolours the header menus and, only when asked, sends the payload as well.
        /// </summary>
        private void SetColours(bool CueRippleSelUpdateflag = false)
        {
            UpdateColour();
            if (CueRippleSelUpdateflag)
            {
                SendFrameData();
            }
        }

        /// <summary>
        /// Checks the header menu whose Tag equals the clicked canvas's Tag and unchecks the
        /// others, then recolours and sends. Tags are compared as Int16, so both must convert, e.g.
        /// the string "2" and the int 2 match.
        /// </summary>
        private void Section_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            foreach (MenuItem button in ButtonsList)
            {
                if (Convert.ToInt16(button.Tag) == Convert.ToInt16(((Canvas)sender).Tag))
                {
                    button.IsChecked = true;
                }
                else
                {
                    button.IsChecked = false;
                }
            }
            SetColours();
            SendFrameData();
        }

        /// <summary>
        /// Copies the three radio states into GainBlock slots 0 to 2, which is also
        /// FrameDatatoSend[0], then sends. GainBlock is null until the first display.
        /// </summary>
        void ABRadio_Click(object sender, RoutedEventArgs e)
        {
            GainBlock[(int)GainSection.A] = Convert.ToByte(ABs[(int)GainSection.A].IsChecked);
            GainBlock[(int)GainSection.B] = Convert.ToByte(ABs[(int)GainSection.B].IsChecked);
            GainBlock[(int)GainSection.AB] = Convert.ToByte(ABs[(int)GainSection.AB].IsChecked);
            SendFrameData();
        }

        /// <summary>
        /// Joins the six blocks in index order into one StateVarsBlock and passes it to the layer
        /// controller call for the frame type. Example: a Copy input frame gives 10 + 7 + 3 + 3 + 1
        /// + 2 = 26 bytes, gain at offsets 0 to 9, EQ 10 to 16, dynamics 17 to 19, bus 20 to 22,
        /// pan 23 and misc 24 to 25.
        /// </summary>
        protected virtual void SendFrameData(bool updateFlag = false)
        {
            // Linked frames return before touching the blocks, which may not all be allocated for
            // them.
            if (MyType == FrameType.Linked)
            {
                return;
            }
            List<byte> NewData = new List<byte>();

            NewData.AddRange(FrameDatatoSend[0]);
            NewData.AddRange(FrameDatatoSend[1]);
            NewData.AddRange(FrameDatatoSend[2]);
            NewData.AddRange(FrameDatatoSend[3]);
            NewData.AddRange(FrameDatatoSend[4]);
            NewData.AddRange(FrameDatatoSend[5]);
            // A new StateVarsBlock is created per send, sized to the total, and filled byte by
            // byte through its Data array.
            NewDatatoSend = new Galritra.Objects.StateVarsBlock(new byte[NewData.Count], false, false);
            int dataindex = 0;
            foreach (byte data in NewData)
            {
                NewDatatoSend.Data[dataindex] = data;
                dataindex++;
            }

            // Linked never reaches here because of the early return; its case is empty.
            switch (MyType)
            {
                case FrameType.Copy:
                    MainWindow.LargeScreenSurface.LayerController.CopyDataChanged(NewDatatoSend);
                   break;
                case FrameType.Safe:
                    MainWindow.LargeScreenSurface.LayerController.RecallSafeChanged(NewDatatoSend);
                    break;
                case FrameType.Linked:
                    break;
                case FrameType.CueRippleParams:
                    MainWindow.LargeScreenSurface.LayerController.CueRippleDataChanged(NewDatatoSend);
                    break;
            }
        }

        /// <summary>
        /// Summarises indicator bytes into five section flags: each ReturnData entry ORs a
        /// consecutive run, gain, EQ, dynamics, bus and pan, from startpoint on. Outputs use runs
        /// of 2, 7, 2, 1, 2 (14 bytes); inputs 6, 7, 3, 3, 1 (20 bytes), the same counts as the
        /// non-All items of the Safe lists, with no A/B or misc bytes. With UseSavedData the stored
        /// array for channelNum is read instead when it is not null.
        /// </summary>
        public byte[] CheckandReturnSafeIndication(byte[] indicationdata, bool IsOutput, int startpoint, bool UseSavedData = false, int channelNum = 0)
        {
            // Results keep the ORed bits rather than 0 or 1: an output run of 0, 1, then zeros,
            // ending with pan bytes 2, 0, yields {1, 0, 0, 0, 2}.
            byte[] ReturnData = new byte[5] { 0, 0, 0, 0, 0 };
            // The source array must hold at least startpoint plus 14 (output) or 20 (input) bytes,
            // or indexing throws.
            if (UseSavedData == false)
            {
                if (IsOutput)
                {
                    //0 - 1 Gain
                    for (int i = 0; i < 2; i++)
                    {
                        ReturnData[0] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 6 EQ
                    for (int i = 0; i < 7; i++)
                    {
                        ReturnData[1] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 1 Dynamics
                    for (int i = 0; i < 2; i++)
                    {
                        ReturnData[2] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 0 Busses Outputs
                    for (int i = 0; i < 1; i++)
                    {
                        ReturnData[3] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 1 Pan Outputs
                    for (int i = 0; i < 2; i++)
                    {
                        ReturnData[4] |= indicationdata[startpoint];
                        startpoint += 1;
                    }
                }
                else
                {
                    //0 - 5 Gain                    
                    for (int i = 3; i < 9; i++)
                    {
                        // i only counts here: 3 to 8 is six iterations, one per Safe input gain
                        // item.
                        ReturnData[0] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 6 EQ
                    for (int i = 0; i < 7; i++)
                    {
                        ReturnData[1] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 2 Dynamics
                    for (int i = 0; i < 3; i++)
                    {
                        ReturnData[2] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 2 Busses
                    for (int i = 0; i < 3; i++)
                    {
                        ReturnData[3] |= indicationdata[startpoint];
                        startpoint += 1;
                    }

                    //0 - 0 Pan
                    for (int i = 0; i < 1; i++)
                    {
                        ReturnData[4] |= indicationdata[startpoint];
                        startpoint += 1;
                    }
                }
            }
            else
            {
                // Stored data is used only when present for channelNum; otherwise it falls back to
                // indicationdata with the same layout.
                if (IsOutput)
                {
                    if (OutputIndicators[channelNum] != null)
                    {
                        //0 - 1 Gain
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[0] |= OutputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 6 EQ
                        for (int i = 0; i < 7; i++)
                        {
                            ReturnData[1] |= OutputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 1 Dynamics
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[2] |= OutputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 0 Busses Outputs
                        for (int i = 0; i < 1; i++)
                        {
                            ReturnData[3] |= OutputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 1 Pan Outputs
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[4] |= OutputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }
                    }
                    else
                    {
                        //0 - 1 Gain
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[0] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 6 EQ
                        for (int i = 0; i < 7; i++)
                        {
                            ReturnData[1] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 1 Dynamics
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[2] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 0 Busses Outputs
                        for (int i = 0; i < 1; i++)
                        {
                            ReturnData[3] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 1 Pan Outputs
                        for (int i = 0; i < 2; i++)
                        {
                            ReturnData[4] |= indicationdata[startpoint];
                            startpoint += 1;
                        }
                    }
                }
                else
                {
                    // Input counterpart reading InputIndicators.
                    if (InputIndicators[channelNum] != null)
                    {
                        //0 - 5 Gain                    
                        for (int i = 3; i < 9; i++)
                        {
                            ReturnData[0] |= InputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 6 EQ
                        for (int i = 0; i < 7; i++)
                        {
                            ReturnData[1] |= InputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 2 Dynamics
                        for (int i = 0; i < 3; i++)
                        {
                            ReturnData[2] |= InputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 2 Busses
                        for (int i = 0; i < 3; i++)
                        {
                            ReturnData[3] |= InputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }

                        //0 - 0 Pan
                        for (int i = 0; i < 1; i++)
                        {
                            ReturnData[4] |= InputIndicators[channelNum][startpoint];
                            startpoint += 1;
                        }
                    }
                    else
                    {
                        //0 - 5 Gain                    
                        for (int i = 3; i < 9; i++)
                        {
                            ReturnData[0] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 6 EQ
                        for (int i = 0; i < 7; i++)
                        {
                            ReturnData[1] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 2 Dynamics
                        for (int i = 0; i < 3; i++)
                        {
                            ReturnData[2] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 2 Busses
                        for (int i = 0; i < 3; i++)
                        {
                            ReturnData[3] |= indicationdata[startpoint];
                            startpoint += 1;
                        }

                        //0 - 0 Pan
                        for (int i = 0; i < 1; i++)
                        {
                            ReturnData[4] |= indicationdata[startpoint];
                            startpoint += 1;
                        }
                    }
                }
            }

            // startpoint is a by-value copy, so the caller's position is not advanced.
            return ReturnData;
        }
    }
}
