/*
 * Builds a full-screen editor where the user arranges channel, bus, VCA and monitor strips into
 * the slots of a layer, then saves, updates or discards it through the supplied UserLayerObjWcs.
 * The constructor creates one control per input, output, VCA and monitor slot, wires each one to
 * the shared press and release handlers, and fills the item views; SetupBorder then builds the
 * slot borders for the current view. Pressing a strip selects it and starts a 500 ms timer. When
 * the timer ticks, translucent snapshots of the selection follow the pointer until the user
 * releases over a slot border or over the main slot area. That release hands each selected control
 * to AddtoLayer and paints its image into the following slots. MoveSelectedList, Moving and
 * RemoveFromList are the state shared by press, timer, release and drop, and
 * StopandClearMoveSelected resets all three.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Galritra.Objects;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Expression.Drawing.Core;
using Microsoft.Expression.Media;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using SharedResources;
using SharedUserControls;
using Image = System.Windows.Controls.Image;
using Keyboard = System.Windows.Input.Keyboard;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Microsoft.Expression.Shapes;
using Galritra.Data;
using LorroFen;
using System.Runtime.InteropServices;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using Timer = System.Windows.Threading.DispatcherTimer;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Interaction logic for UserDefinedLayerWindow.xaml
    /// </summary>
    public partial class UserDefinedLayerWindow 
    {
        /// <summary>
        /// Backing field for StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard; in this code it
        /// is only stored and returned through that property.
        /// </summary>
        private Galritra.Objects.StateVarsSwitch stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = null;
        /// <summary>
        /// One ChannelControl per input channel, in channel order, so a control's list index equals
        /// its zero-based ChannelNumber; the list itself is the ChannelView items source.
        /// </summary>
        private List<ChannelControl> DefaultChannelList = new List<ChannelControl>();
        /// <summary>
        /// One BusControl per output in bus order; the order matters because the stereo-width
        /// handling treats the entry right after a wide bus as its hidden partner.
        /// </summary>
        private List<BusControl> DefaultBusList = new List<BusControl>();
        /// <summary>
        /// One VcaAssignButton per VCA in VCA order, looked up by Name in Update_VCA_MUTE_Name.
        /// </summary>
        private List<VcaAssignButton> DefaultVCAList = new List<VcaAssignButton>();
        /// <summary>
        /// In normal mode this holds MaxMixChannels numbered sends, then the named extra slots,
        /// then four more. In headphones-only mode it holds only the entries whose title contains
        /// "Phones".
        /// </summary>
        private List<BusControl> DefaultMonitorList = new List<BusControl>();
        /// <summary>
        /// Controls picked for dragging, in the order they were pressed; a drop fills consecutive
        /// slots in this same order. Entries are typed as object because several control types are
        /// mixed, so members are reached through dynamic.
        /// </summary>
        private List<object> MoveSelectedList = new List<object>();
        /// <summary>
        /// Every control the constructor creates, in creation order. ChangeScreentoUpdate searches
        /// it by name or title, and relies on that order: the entry before a collapsed control is
        /// the wide control it belongs to.
        /// </summary>
        private List<object> AllControlsList = new List<object>();
        /// <summary>
        /// The slot borders of the current view, rebuilt by SetupBorder; a border's index here
        /// equals its Tag, which the drop handlers use as the slot number.
        /// </summary>
        private List<Border> BorderList = new List<Border>();
        /// <summary>
        /// EffectBorder and AddBox are single shared instances that the hover handlers move from
        /// grid to grid. A WPF element can have only one parent, so each leave handler must remove
        /// them before they are added to another grid.
        /// </summary>
        private Border EffectBorder = new Border();
        private TextBlock AddBox = new TextBlock();
        /// <summary>
        /// Becomes true once the hold timer has ticked and a drag is under way. OnMouseUp deselects
        /// only while it is false, and StopandClearMoveSelected does its cleanup only while it is
        /// true.
        /// </summary>
        private bool Moving = false;
        private bool m_MoveMode;
        /// <summary>
        /// Current view as a Views value stored in a ushort; the press and release handlers compare
        /// it with 0 (MainLeft) to decide whether a wide bus drags its partner along.
        /// </summary>
        private ushort ViewNow = (ushort)Views.Control;
        /// <summary>
        /// Hold-to-drag timer: a press that lasts its full interval turns the selection into a
        /// drag.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer ChannelMoveTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Set when an already selected control is pressed, so the quick release that follows
        /// deselects it instead of starting a drag.
        /// </summary>
        private bool RemoveFromList = false;
        /// <summary>
        /// Palette indexed by a layer's Colour number when an existing layer is loaded; it has
        /// eight entries, so numbers 0 to 7 are valid. Colour 4, the default that ClearLayer sets,
        /// picks Blue, which matches the blue brush set alongside it.
        /// </summary>
        Brush[] switchColour = new Brush[] 
        {
            Brushes.Black,
            Brushes.Red,
            Brushes.Green ,
            (Brush)new BrushConverter().ConvertFrom("#FFFDEB00"),
            Brushes.Blue,
            Brushes.Magenta,
            Brushes.Cyan,
            Brushes.White
        };
        /// <summary>
        /// Underlying values are the view numbers used across this class; UpdateBorderInView has
        /// cases only for MainLeft (0) and Control (1), so MainRight changes nothing there.
        /// </summary>
        enum Views : ushort
        {
            MainLeft = 0,
            Control = 1,
            MainRight = 2
        }
        /// <summary>
        /// Layer model this window edits: NewLayer is the layer under construction, and AddtoLayer,
        /// SaveLayer and UpdateLayer store slots and layers through it.
        /// </summary>
        public UserLayerObjWcs LayerSetupControl { get; set; }
        /// <summary>
        /// Titles for the extra monitor slots, consumed in order by the constructor's posName
        /// counter. In headphones-only mode all nine are scanned and the three containing "Phones"
        /// are kept.
        /// </summary>
        static string[] MonitorNames = new string[] {"Monitor L",
                                                     "Monitor R",
                                                     "Monitor W",
                                                     "Phones L",
                                                     "Phones R",
                                                     "LCR",
                                                     "Monitor LR", 
                                                     "Wedge", 
                                                     "Phones" };
        /// <summary>
        /// Indexed with Convert.ToInt16 of a bool: false gives 0, which is "Right", and true gives
        /// 1, which is "Left". A layer with IsonLeftScreen true therefore shows "Left".
        /// </summary>
        static string[] Side = new string[] { "Right", "Left" };
        /// <summary>
        /// Touch keyboard reused between Rename and New Layer. It is set to null when a prompt is
        /// cancelled, so the next prompt creates a fresh one, and it is closed whenever the window
        /// slides away.
        /// </summary>
        public TouchKeyboard KeyB { get; set; }

        /// <summary>
        /// Setting this to false stops the hold timer, deselects every entry and empties
        /// MoveSelectedList; setting it to true only stores the flag. The constructor sets it to
        /// true, and OnPreviewMouseUp acts only while it is true.
        /// </summary>
        private bool MoveMode
        {
            get { return m_MoveMode; }
            set
            {
                m_MoveMode = value;
                if (!m_MoveMode)
                {
                    ChannelMoveTimer.Stop();
                    foreach (ChannelControl o in MoveSelectedList)
                    {
                        o.IsSelected = false;
                    }
                    MoveSelectedList.Clear();
                    Moving = false;
                }
            }
        }
        /// <summary>
        /// Win32 SetCursorPos from user32; StopandClearMoveSelected calls it with (0, 0) after a
        /// drag to move the pointer to the screen origin.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetCursorPos")]
        public static extern int SetCursorPos(int x, int y);
        /// <summary>
        /// Distance from the pointer to the pressed control's top-left corner at press time.
        /// Subtracting it while dragging keeps the preview under the same grip point.
        /// </summary>
        private double OffsetLeft = 0;
        private double OffsetTop = 0;
        /// <summary>
        /// Read once by the constructor to decide whether any monitor controls are built.
        /// </summary>
        private bool MonitorsAvailable = true;
        /// <summary>
        /// Set when the registry value Console_LRC equals "no" in any letter case; the constructor
        /// then builds only the "Phones" monitor entries.
        /// </summary>
        private bool OnlyHeadphonesAvailable = false;

        /// <summary>
        /// LayerSetupControl is assigned straight after InitializeComponent because the
        /// console-type checks below may call UpdateBorderInView, which writes NewLayer.Type. The
        /// registry reads also come before the monitor loops, which depend on
        /// OnlyHeadphonesAvailable.
        /// </summary>
        public UserDefinedLayerWindow(DeviceManager cDm, UserLayerObjWcs UsLayer)
        {
            this.InitializeComponent();

            LayerSetupControl = UsLayer;
            RegistryKey key;
            // Opens the subkey under HKEY_CURRENT_USER for writing; if the key or the value is
            // absent, OnlyHeadphonesAvailable keeps its false default.
            if ((key = Registry.CurrentUser.OpenSubKey("Galritra", true)) != null)
            {
                var answer = (string)key.GetValue("Console_LRC");
                if (answer != null)
                {
                    if (answer.ToLower() == "no")
                    {
                        OnlyHeadphonesAvailable = true;
                    }
                }
            }
            // The two listed single-PC console-type strings hide the LayerChoice selector and
            // force the MainLeft view before any controls are created.
            if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                var answer = (string)key.GetValue("CDC8_ConsoleType");
                if (answer == "CDC8-16 Single PC" || answer == "CDC8-32 Single PC")
                {
                    LayerChoice.Visibility = Visibility.Hidden;
                    ViewNow = (ushort)Views.MainLeft;
                    UpdateBorderInView(ViewNow);
                }
            }
            // The CDC_SCHAKT console type forces the same MainLeft setup regardless of the
            // registry.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC_SCHAKT)
            {
                LayerChoice.Visibility = Visibility.Hidden;
                ViewNow = (ushort)Views.MainLeft;
                UpdateBorderInView(ViewNow);
            }
            // Names run from "Channel1" upward, so SetChannelControlName takes a one-based index.
            // ChannelNumber is zero-based, and the one-based Tag string becomes the number passed
            // to AddtoLayer on a drop.
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                ChannelControl s_Channel = new ChannelControl
                {
                    Name = "Channel" + (i + 1).ToString(),
                    TitletextLeft = "CH " + (i + 1).ToString(),
                    
                    Margin = new Thickness(6, 5, 0, 5),
                    Tag = (i + 1).ToString(),
                    IsSelected = false,
                    IsOFF = false,
                    ChannelNumber = (byte)i,
                    ModeforLayers = 0
                };
                // Every created control gets the same pair of handlers: the preview press starts
                // selection and the hold timer, and the release handles deselection.
                s_Channel.PreviewMouseDown += OnPreviewMouseDown;
                s_Channel.MouseUp += OnMouseUp;
                DefaultChannelList.Add(s_Channel);
                AllControlsList.Add(s_Channel);
            }
            ChannelView.ItemsSource = DefaultChannelList;
            ChannelView.UpdateLayout();
            // Buses are numbered like channels: Name "Bus1" upward and a one-based Tag.
            // ModeforLayers 1 matches the bus case in ViewSelectExtracted.
            for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                BusControl s_Bus = new BusControl()
                {
                    Name = "Bus" + (i + 1).ToString(),
                    TitletextLeft = "Bus " + (i + 1).ToString(),
                    Margin = new Thickness(60, 25, 0, 0),
                    Tag = (i + 1).ToString(),
                    IsSelected = false,
                    ModeforLayers = 1
                };
                s_Bus.PreviewMouseDown += OnPreviewMouseDown;
                s_Bus.MouseUp += OnMouseUp;
                DefaultBusList.Add(s_Bus);
                AllControlsList.Add(s_Bus);
            }
            BusView.ItemsSource = DefaultBusList.ToArray();
            BusView.UpdateLayout();
            // Unlike channels and buses, a VCA's Tag is zero-based, so VCA 1 carries Tag "0" and
            // reaches AddtoLayer as 0, while its Name is still one-based ("VCA_Assign1").
            for (int i = 0; i < BaseObject.MaxVcas; i++)
            {
                VcaAssignButton s_Channel = new VcaAssignButton
                {
                    Name = "VCA_Assign" + (i + 1).ToString(),
                    TitletextLeft = "VCA " + (i + 1).ToString(),
                    Margin = new Thickness(60, 25, 0, 0),
                    Tag = (i).ToString(),
                    SetType = i,
                    ModeforLayers = 2

                };
                s_Channel.PreviewMouseDown += OnPreviewMouseDown;
                s_Channel.MouseUp += OnMouseUp;
                // Fixes the inner VCA button at 113 by 75 so all VCA tiles render at the same
                // size.
                s_Channel.VcaButton.Height = 75;
                s_Channel.VcaButton.Width = 113;
                DefaultVCAList.Add(s_Channel);
                AllControlsList.Add(s_Channel);
            }
            VCAView.ItemsSource = DefaultVCAList.ToArray();
            VCAView.UpdateLayout();
            if (MonitorsAvailable)
            {
                if (!OnlyHeadphonesAvailable)
                {
                    // First block: one numbered send per mix channel, each titled "Monitor n".
                    for (int i = 0; i < BaseObject.MaxMixChannels; i++)
                    {
                        BusControl s_Channel = new BusControl()
                        {
                            Name = "Monitor" + (i + 1).ToString(),
                            TitletextLeft = "Monitor " + (i + 1).ToString(),
                            Margin = new Thickness(60, 25, 0, 0),
                            Tag = (i + 1).ToString(),
                            IsSelected = false,
                            ModeforLayers = 3,
                            ModeLeft = 3,

                        };
                        s_Channel.PreviewMouseDown += OnPreviewMouseDown;
                        s_Channel.MouseUp += OnMouseUp;
                        DefaultMonitorList.Add(s_Channel);
                        AllControlsList.Add(s_Channel);
                    }
                    // The extra slots continue the Name and Tag numbering after the mix channels
                    // while posName walks MonitorNames. For example, with 16 mix channels the
                    // first extra control is "Monitor17" titled "Monitor L".
                    int posName = 0;
                    for (int i = BaseObject.MaxMixChannels; i < BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots + 4; i++)
                    {
                        BusControl s_Channel = new BusControl()
                        {
                            Name = "Monitor" + (i + 1).ToString(),
                            ChantextLeft = "Monitor " + (i + 1).ToString(),
                            TitletextLeft = MonitorNames[posName],
                            Margin = new Thickness(60, 25, 0, 0),
                            Tag = (i + 1).ToString(),
                            IsSelected = false,
                            ModeforLayers = 3,
                            ModeLeft = 3
                        };
                        posName++;
                        s_Channel.PreviewMouseDown += OnPreviewMouseDown;
                        s_Channel.MouseUp += OnMouseUp;
                        // The Wedge slot takes the Tag of the "Monitor W" entry, so both resolve
                        // to the same number in a layer. "Monitor W" comes earlier in
                        // MonitorNames, so it is already in the list when the Wedge slot is built.
                        if (s_Channel.TitletextLeft.Contains("Wedge"))
                        {
                            BusControl s_Channel2 = DefaultMonitorList.Find(x => x.TitletextLeft == "Monitor W");
                            s_Channel.Tag = s_Channel2.Tag;
                        }
                        DefaultMonitorList.Add(s_Channel);
                        AllControlsList.Add(s_Channel);
                    }
                    // The monitor controls are split across three views: the mix sends, the
                    // NumberOfExtraSlots named slots, and the final four. The loops above add
                    // exactly MaxMixChannels + NumberOfExtraSlots + 4 entries, so all three ranges
                    // fit.
                    MonitorView.ItemsSource = DefaultMonitorList.GetRange(0, BaseObject.MaxMixChannels).ToArray();
                    MonitorView.UpdateLayout();

                    MonitorView1.ItemsSource = DefaultMonitorList.GetRange(BaseObject.MaxMixChannels, BaseObject.NumberOfExtraSlots).ToArray();
                    MonitorView1.UpdateLayout();

                    MonitorView2.ItemsSource = DefaultMonitorList.GetRange(BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots, 4).ToArray();
                    MonitorView2.UpdateLayout();
                }
                else
                {
                    int posName = 0;
                    // Names are scanned from the first entry, all MonitorNames.Length of them,
                    // and only those containing "Phones" are kept.
                    for (int i = BaseObject.MaxMixChannels; i < BaseObject.MaxMixChannels + MonitorNames.Length; i++)
                    {
                        // Each entry keeps the Name and Tag of its position. For example, "Phones
                        // L" is the fourth name and becomes Monitor number MaxMixChannels + 4.
                        BusControl s_Channel = new BusControl()
                        {
                            Name = "Monitor" + (i + 1).ToString(),
                            ChantextLeft = "Monitor " + (i + 1).ToString(),
                            TitletextLeft = MonitorNames[posName],
                            Margin = new Thickness(60, 25, 0, 0),
                            Tag = (i + 1).ToString(),
                            IsSelected = false,
                            ModeforLayers = 3,
                            ModeLeft = 3
                        };
                        posName++;
                        // Only "Phones" entries get handlers and are stored; the other built
                        // controls are dropped, and no mix sends exist in this mode.
                        if (s_Channel.TitletextLeft.Contains("Phones"))
                        {
                            s_Channel.PreviewMouseDown += OnPreviewMouseDown;
                            s_Channel.MouseUp += OnMouseUp;
                            DefaultMonitorList.Add(s_Channel);
                            AllControlsList.Add(s_Channel);
                        }
                    }
                    // In headphones-only mode only MonitorView1 gets an items source.
                    MonitorView1.ItemsSource = DefaultMonitorList.ToArray();
                    MonitorView1.UpdateLayout();
                }
            }

            // Builds the slot borders for whichever view is now current; where UpdateBorderInView
            // already built them above, they are rebuilt here.
            SetupBorder((Views)ViewNow);

            // Starts with blue, the same colour that NewLayer Colour 4 selects from switchColour.
            LayerColourSV_Value = new SolidColorBrush(Colors.Blue);

            MoveMode = true;

            // Called once here, so MoveCallback is attached to the timer's Tick only once.
            SetupMoveTimer();
            this.Height = 1080;
            this.Width = 1920;
            // On this console type the content is pushed down by the notification bar's height.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC_SCHAKT)
            {
                MainView.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            }
        }

        /// <summary>
        /// Clears both slot areas and BorderList, then rebuilds the borders of the requested view.
        /// MainLeft gets NumberOfMultiChannelSlots plain borders in columns 0 upward, whose drops
        /// are handled at area level by LayerBoxAreaMain_MouseUp. Control gets four GlowBorder
        /// borders in columns 2 to 5, each with its own release and hover handlers. MainRight only
        /// clears.
        /// </summary>
        private void SetupBorder(Views InView)
        {
            BorderList.Clear();
            LayerBoxAreaMain.Children.Clear();
            LayerBoxAreaControl.Children.Clear();
            if (InView == Views.MainLeft)
            {
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                {
                    Border border = new Border
                    {
                        Name = "Border_" + i.ToString(),
                        Tag = i,
                        BorderBrush = Brushes.White,
                        BorderThickness = new Thickness(3),

                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Height = 100,
                        Width = 110

                    };
                    // Each border sits in an auto-sized Grid so the hover overlays can be stacked
                    // behind and above it in the same cell; the border is added as the grid's
                    // first child.
                    Grid borderGrid = new Grid
                    {                      
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Height = double.NaN,
                        Width = double.NaN

                    };

                    borderGrid.Children.Add(border);
                    LayerBoxAreaMain.Children.Add(borderGrid);
                    Grid.SetColumn(borderGrid, i);
                    BorderList.Add(border);

                }
            }
            else if (InView == Views.Control)
            {
                for (int i = 0; i < 4; i++)
                {
                    Border border = new Border
                    {
                        Name = "Border_" + i.ToString(),
                        Tag = i,
                        BorderBrush = Brushes.White,
                        BorderThickness = new Thickness(3),

                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Height = 100,
                        Width = 110,
                        Style = FindResource("GlowBorder") as Style
                    };
                    // Each border in this view is a drop target on its own; a release over it
                    // fills slots starting at its Tag.
                    border.PreviewMouseUp += Border_MouseUp;
                    Grid borderGrid = new Grid
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                        Height = double.NaN,
                        Width = double.NaN

                    }; 
                    borderGrid.Children.Add(border);
                    borderGrid.MouseEnter += Border_MouseEnter;
                    borderGrid.MouseLeave += Border_MouseLeave;
                    LayerBoxAreaControl.Children.Add(borderGrid);
                    Grid.SetColumn(borderGrid, i + 2);
                    BorderList.Add(border);
                }
            }
        }
        /// <summary>
        /// The grids are auto-sized, so copying their Height and Width copies NaN and lets the
        /// overlays size to the cell. EffectBorder is inserted at index 0 so its blurred yellow
        /// frame draws behind the slot border. AddBox is added last so it draws on top, and it
        /// ignores hit tests so releases still reach the border underneath.
        /// </summary>
        private void Border_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BlurEffect bf = new BlurEffect
            {
                Radius = 20,
                KernelType = System.Windows.Media.Effects.KernelType.Gaussian
            };
            EffectBorder.Height = ((Grid)sender).Height;
            EffectBorder.Width = ((Grid)sender).Width;
            EffectBorder.Background = null;
            EffectBorder.BorderBrush = Brushes.Yellow;
            EffectBorder.BorderThickness = new Thickness(10);
            EffectBorder.Effect = bf;

            AddBox.Height = ((Grid)sender).Height;
            AddBox.Width = ((Grid)sender).Width;
            AddBox.Background = Brushes.Black;
            AddBox.Foreground = Brushes.White;
            AddBox.Text = "+";
            AddBox.FontSize = 60;
            AddBox.IsHitTestVisible = false;
            ((Grid)sender).Children.Add(AddBox);
            ((Grid)sender).Children.Insert(0, EffectBorder);
        }
        /// <summary>
        /// Takes both shared overlays off the grid the pointer left, so they can be added to the
        /// next grid entered.
        /// </summary>
        private void Border_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((Grid)sender).Children.Remove(EffectBorder);
            ((Grid)sender).Children.Remove(AddBox);
        }

        /// <summary>
        /// The RadioButton's Tag is converted to the view number used by ViewSelectExtracted.
        /// </summary>
        private void ViewSelect(object sender, RoutedEventArgs e)
        {
            ((RadioButton)sender).IsChecked = true;
            int View = Convert.ToInt16(((RadioButton)sender).Tag);
            ViewSelectExtracted(View);
        }
        /// <summary>
        /// Shows the item views for a category and collapses the rest: 0 is channels, 1 buses, 2
        /// VCAs, and 3 shows all three monitor views. These match the ModeforLayers values set in
        /// the constructor, and any other value leaves visibility unchanged.
        /// </summary>
        private void ViewSelectExtracted(int View)
        {
            switch (View)
            {
                case 0:
                    ChannelView.Visibility = Visibility.Visible;
                    BusView.Visibility = Visibility.Collapsed;
                    VCAView.Visibility = Visibility.Collapsed;
                    MonitorView.Visibility = Visibility.Collapsed;
                    MonitorView1.Visibility = Visibility.Collapsed;
                    MonitorView2.Visibility = Visibility.Collapsed;
                    break;
                case 1:
                    ChannelView.Visibility = Visibility.Collapsed;
                    BusView.Visibility = Visibility.Visible;
                    VCAView.Visibility = Visibility.Collapsed;
                    MonitorView.Visibility = Visibility.Collapsed;
                    MonitorView1.Visibility = Visibility.Collapsed;
                    MonitorView2.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    ChannelView.Visibility = Visibility.Collapsed;
                    BusView.Visibility = Visibility.Collapsed;
                    VCAView.Visibility = Visibility.Visible;
                    MonitorView.Visibility = Visibility.Collapsed;
                    MonitorView1.Visibility = Visibility.Collapsed;
                    MonitorView2.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    ChannelView.Visibility = Visibility.Collapsed;
                    BusView.Visibility = Visibility.Collapsed;
                    VCAView.Visibility = Visibility.Collapsed;
                    MonitorView.Visibility = Visibility.Visible;
                    MonitorView1.Visibility = Visibility.Visible;
                    MonitorView2.Visibility = Visibility.Visible;
                    break;
            }
        }
        /// <summary>
        /// A press must last 500 ms before the selection becomes a drag.
        /// </summary>
        private void SetupMoveTimer()
        {
            ChannelMoveTimer.Interval = TimeSpan.FromMilliseconds(500);
            ChannelMoveTimer.Tick += MoveCallback;
        }
        /// <summary>
        /// Runs once the hold interval has passed. It sets Moving even when nothing is selected,
        /// which makes the next StopandClearMoveSelected do a full reset. For each selected control
        /// it adds a 114 by 89 canvas at 70% opacity, painted with a live VisualBrush of that
        /// control, to ChannelSelect, then shows MovingCanvas and starts tracking the pointer.
        /// </summary>
        public void MoveCallback(object sender, EventArgs e)
        {
            // stop the timer because it has finally ticked
            ChannelMoveTimer.Stop();
            Moving = true;
            if (MoveSelectedList.Count != 0)
            {

                for (int i = 0; i < MoveSelectedList.Count; i++)
                {
                    var v = MoveSelectedList[i];
                    var brush = new VisualBrush();
                    // The dynamic cast lets an object-typed list entry bind to the
                    // VisualBrush(Visual) constructor at run time.
                    brush = (VisualBrush)new VisualBrush((dynamic)v);
                    System.Windows.Controls.Canvas c = new System.Windows.Controls.Canvas
                    {
                        Height = 89,
                        Width = 114,
                        Visibility = Visibility.Visible,
                        Opacity = .7,
                        Background = brush

                    };
                    ChannelSelect.Children.Add(c);
                }
                MovingCanvas.Visibility = Visibility.Visible;
                // Each tick with a selection subscribes once, and StopandClearMoveSelected
                // unsubscribes when the drag ends.
                UserDefinedLayerSetup.MouseMove += movingcanvas_MouseMove;
            }
        }
        /// <summary>
        /// Moves the drag preview only while the left button is held, keeping the grip offset
        /// recorded at press time. For example, a press 30 px right of a control's left edge keeps
        /// the preview's left edge 30 px left of the pointer.
        /// </summary>
        private void movingcanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                var mousePos = e.GetPosition(this);
                System.Windows.Controls.Canvas.SetLeft(SelectViewer, mousePos.X - OffsetLeft);
                System.Windows.Controls.Canvas.SetTop(SelectViewer, mousePos.Y - OffsetTop);
            }
        }
        /// <summary>
        /// Pressing a control in the "Default Master" layer only shows a notice. Otherwise every
        /// press restarts the hold timer. An unselected control is selected and queued, and in the
        /// MainLeft view a wide bus (WidthMode above 0) also queues the next bus in DefaultBusList,
        /// so the pair fills two consecutive slots. Pressing a control that is already selected
        /// only flags it for removal on release.
        /// </summary>
        private void MoveChannelMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The guard returns only when the notice dialog reports OK; any other result falls
            // through to normal selection.
            if (txtLayerName.Text == "Default Master")
            {
                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                msg.MessageBoxWind(0, "Add", "Cannot Add to Default Master", MessageBoxButton.OK, MessageBoxWnd.MessageType.MT_INFO, false);
                msg.ShowDialog();
                if (msg.Result == MessageBoxResult.OK)
                {
                    return;
                }
            }
            ChannelMoveTimer.Start();
            dynamic dControl = (dynamic)sender;
            if (dControl.IsSelected == false)
            {
                dControl.IsSelected = true;
                MoveSelectedList.Add(dControl);
                if (ViewNow == 0)
                {
                    if (dControl.GetType() == typeof(BusControl))
                    {
                        // The partner is the entry after the wide bus, which SetBusWidth hides and
                        // collapses when it widens a pair.
                        if (dControl.WidthMode > 0)
                        {
                            int id = DefaultBusList.FindIndex(x => x == dControl);
                            BusControl s_Bus = DefaultBusList[id + 1];
                            s_Bus.IsSelected = true;
                            MoveSelectedList.Add(s_Bus);
                        }
                    }
                }
                // The grip offset is the pointer position minus the control's top-left corner,
                // both measured in UserDefinedLayerSetup coordinates.
                Point Pos = e.GetPosition(UserDefinedLayerSetup);
                GeneralTransform gt = dControl.TransformToVisual(UserDefinedLayerSetup);
                Point offset = gt.Transform(new Point(0, 0));
                OffsetLeft = Pos.X - offset.X;
                OffsetTop = Pos.Y - offset.Y;

                // Placing the preview at pointer minus offset puts it exactly over the pressed
                // control's top-left corner before any movement.
                System.Windows.Controls.Canvas.SetLeft(SelectViewer, Pos.X - OffsetLeft);
                System.Windows.Controls.Canvas.SetTop(SelectViewer, Pos.Y - OffsetTop);
            }
            else
            {
                RemoveFromList = true;
            }
        }
        /// <summary>
        /// A quick release, before the timer has ticked, on a control flagged by its press
        /// deselects it and, in MainLeft, its wide-bus partner. A fresh selection stays selected,
        /// so tapping several strips builds a multi-selection, and releases after a drag has
        /// started are ignored here.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            dynamic dControl = (dynamic)sender;
            if (Moving == false)
            {
                if(RemoveFromList)
                {
                    dControl.IsSelected = false;
                    MoveSelectedList.Remove(dControl);
                    if (ViewNow == 0)
                    {
                        if (dControl.GetType() == typeof(BusControl))
                        {
                            if (dControl.WidthMode > 0)
                            {
                                int id = DefaultBusList.FindIndex(x => x == dControl);
                                BusControl s_Bus = DefaultBusList[id + 1];
                                s_Bus.IsSelected = false;
                                MoveSelectedList.Remove(s_Bus);
                            }
                        }
                    }
                    RemoveFromList = false;
                }
            }
        }
        /// <summary>
        /// True for odd values, negative ones included, since -3 % 2 is -1, which is not 0.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
                MoveChannelMouseDown(sender, e);
            
        }
        /// <summary>
        /// Ends or cancels a drag, but only while move mode is on.
        /// </summary>
        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!MoveMode)
                return;
            StopandClearMoveSelected();
        }
        /// <summary>
        /// Always stops the hold timer; the rest runs only when Moving is true, which is why
        /// callers that want a full reset set Moving first. It removes the preview canvases,
        /// deselects and empties the selection, stops pointer tracking, hides MovingCanvas, clears
        /// both flags and moves the cursor to (0, 0). While Moving is false the selection survives,
        /// so taps keep accumulating.
        /// </summary>
        private void StopandClearMoveSelected()
        {
            ChannelMoveTimer.Stop();
            if (Moving == true)
            {
                foreach (var v in MoveSelectedList)
                {
                    dynamic dv = v;
                    dv.IsSelected = false;
                }
                if(MoveSelectedList.Count != 0)
                {
                    ChannelSelect.Children.Clear();
                }
                MoveSelectedList.Clear();
                UserDefinedLayerSetup.MouseMove -= movingcanvas_MouseMove;
                MovingCanvas.Visibility = Visibility.Hidden;
                Moving = false;
                RemoveFromList = false;
                SetCursorPos(0, 0);
            }

        }
        /// <summary>
        /// The RadioButton's Tag holds the Views number to switch to.
        /// </summary>
        private void View_Click(object sender, RoutedEventArgs e)
        {
            UpdateBorderInView(Convert.ToInt16(((RadioButton)sender).Tag));
        }

        /// <summary>
        /// Always drops any selection or drag first by forcing Moving to true. MainLeft rebuilds
        /// the main slots and marks NewLayer as MASTER_LAYER, showing ScreenSelect only for the
        /// three listed single-PC console-type strings. Control rebuilds the four control slots and
        /// marks it COM_LAYER, hiding both selectors. Any other number only performs the reset.
        /// </summary>
        private void UpdateBorderInView(int ViewType)
        {
            Moving = true;
            StopandClearMoveSelected();
            switch (ViewType)
            {
                case (int)Views.MainLeft:
                    ViewNow = (ushort)Views.MainLeft;
                    SetupBorder((Views)ViewNow);
                    LayerBoxAreaMain.Visibility = Visibility.Visible;
                    LayerBoxAreaControl.Visibility = Visibility.Hidden;
                    LayerSetupControl.NewLayer.Type = LayerLibItem.LayerType.MASTER_LAYER;
                    ViewMain.IsChecked = true;
                    
                    RegistryKey key;
                    if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                    {
                        var answer = (string)key.GetValue("CDC8_ConsoleType");
                        {
                            switch (answer)
                            {
                                case "CDC8-32 Single PC":
                                case "CDC7-32 Single PC":
                                case "CDC7s-32 Single PC":
                                    ScreenSelect.Visibility = Visibility.Visible;
                                    break;
                            }
                        }
                    }
                    SideSelect.Visibility = Visibility.Visible;
                    break;
                case (int)Views.Control:
                    ViewNow = (ushort)Views.Control;
                    SetupBorder((Views)ViewNow);
                    LayerBoxAreaMain.Visibility = Visibility.Hidden;
                    LayerBoxAreaControl.Visibility = Visibility.Visible;
                    LayerSetupControl.NewLayer.Type = LayerLibItem.LayerType.COM_LAYER;
                    ViewControl.IsChecked = true;
                    ScreenSelect.Visibility = Visibility.Hidden;
                    SideSelect.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// Drops the selection into consecutive slots starting at the released border's Tag,
        /// stopping when the slots run out, so the extra selections are discarded. For example,
        /// with four borders, Tag 2 and three selected controls, slots 2 and 3 are filled; the loop
        /// then stops because 2 + 2 reaches 4.
        /// </summary>
        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            int next = 0;
            for (int i = 0; i < MoveSelectedList.Count; i++)
            {
                dynamic dControl = MoveSelectedList[i];
                // The control is registered in the layer under its slot, Name and numeric Tag,
                // even when it is the collapsed half of a wide pair.
                LayerSetupControl.AddtoLayer(Convert.ToInt16(((Border)sender).Tag) + next, dControl.Name, MoveSelectedList[i], Convert.ToInt16(dControl.Tag));
                // A collapsed control would render as an empty picture, so the image is taken from
                // the preceding selected entry, the wide control that was queued just before it.
                if (dControl.Visibility == Visibility.Collapsed)
                {
                    dControl = MoveSelectedList[i - 1];
                }
                var brush = new VisualBrush(dControl);
                brush.Stretch = Stretch.UniformToFill;
                var brd = BorderList[Convert.ToInt16(((Border)sender).Tag) + next];
                var myR = new System.Windows.Controls.Canvas
                {
                    Background = brush
                };
                // Replaces whatever picture the slot showed before with a canvas painted from the
                // control.
                brd.Child = null;
                brd.Child = myR;
                next++;
                if (Convert.ToInt16(((Border)sender).Tag) + next >= BorderList.Count)
                {
                    break;
                }
            }
            Moving = true;
            StopandClearMoveSelected();
        }

        /// <summary>
        /// Bindable values for the layer's colour, screen, name and side; the name defaults to "New
        /// Layer" and the screen to "Left".
        /// </summary>
        public static readonly DependencyProperty LayerColourSV_Property = DependencyProperty.Register("LayerColourSV_Value", typeof(Brush), typeof(UserDefinedLayerWindow));
        public static readonly DependencyProperty LayerScreenSV_Property = DependencyProperty.Register(nameof(LayerScreenSV_Value), typeof(String), typeof(UserDefinedLayerWindow), new PropertyMetadata("Left"));

        public static readonly DependencyProperty LayerNameValue_Property = DependencyProperty.Register(nameof(LayerNameValue), typeof(String), typeof(UserDefinedLayerWindow), new PropertyMetadata("New Layer"));
        public Brush LayerColourSV_Value
        {
            get
            {
                return (Brush)GetValue(LayerColourSV_Property);
            }
            set
            {
                SetValue(LayerColourSV_Property, value);
            }
        }
        /// <summary>
        /// Assignments through this property also copy the name into NewLayer.Name. WPF bindings
        /// set the dependency property directly and skip this setter.
        /// </summary>
        public String LayerNameValue
        {
            get
            {
                return (String)GetValue(LayerNameValue_Property);
            }
            set
            {
                SetValue(LayerNameValue_Property, value);
                LayerSetupControl.NewLayer.Name = value;
            }
        }
        public ArrowOrientation LayerSideSV_Value
        {
            get
            {
                return (ArrowOrientation)GetValue(LayerSideSV_Property);

            }
            set
            {
                SetValue(LayerSideSV_Property, value);
            }
        }
        /// <summary>
        /// Side arrow for the layer, defaulting to Left; Btn_SideMode toggles it together with
        /// NewLayer.IsonLeftSide.
        /// </summary>
        public static readonly DependencyProperty LayerSideSV_Property = DependencyProperty.Register(nameof(LayerSideSV_Value), typeof(ArrowOrientation), typeof(UserDefinedLayerWindow), new PropertyMetadata(ArrowOrientation.Left));

        public String LayerScreenSV_Value
        {
            get
            {
                return (String)GetValue(LayerScreenSV_Property);

            }
            set
            {
                SetValue(LayerScreenSV_Property, value);
            }
        }
        private void UserDefinedWindow_Activated(object sender, EventArgs e)
        {
        }
        public StateVarsSwitch StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard
        {
            get
            {
                return this.stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard;
            }
            set
            {
                this.stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = value;
            }
        }

        /// <summary>
        /// A Result of OK leads to the save path. An existing name that may be overwritten needs a
        /// second confirmation and then uses UpdateLayer(null). A name that may not be overwritten
        /// shows a notice and keeps the window open, and a new name uses SaveLayer. No slides the
        /// window away without saving, Cancel does nothing, and any exception is logged.
        /// </summary>
        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                msg.MessageBoxWind(0, "Save", "Would you like to Save Layer?", MessageBoxButton.YesNoCancel, MessageBoxWnd.MessageType.MT_INFO, false);
                msg.ShowDialog();
                if (msg.Result == MessageBoxResult.OK)
                {
                    bool NameExists, CanOverwrite;
                    CheckifOverwriteValid(out NameExists, out CanOverwrite);
                    if (NameExists)
                    {
                        if (CanOverwrite)
                        {
                            String S = String.Format("Do you really want to overwrite layer file : '{0}'?", LayerNameValue);
                            msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                            msg.MessageBoxWind(0, "Warning - Name Conflict!", S, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.MT_INFO, false);
                            msg.ShowDialog();
                            if (msg.Result == MessageBoxResult.OK)
                            {
                                // Top is set to -5 and then animated to -3000 over 0.2 s, moving
                                // the window off the top of the screen rather than closing it.
                                var sb = new System.Windows.Media.Animation.DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
                                Top = -5;
                                this.BeginAnimation(Window.TopProperty, sb);
                                LayerSetupControl.UpdateLayer(null);
                                if(KeyB!=null)
                                {
                                    KeyB.CloseKeyboard(false);
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                            msg.MessageBoxWind(0, "Cannot Overwrite!", "Rename layer before trying to save!", MessageBoxButton.OK, MessageBoxWnd.MessageType.MT_INFO, false);
                            msg.ShowDialog();
                            return;
                        }
                    }
                    else
                    {
                        var sb = new System.Windows.Media.Animation.DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
                        Top = -5;
                        this.BeginAnimation(Window.TopProperty, sb);
                        LayerSetupControl.SaveLayer();
                        if (KeyB != null)
                        {
                            KeyB.CloseKeyboard(false);
                        }
                    }
                    
                }
                else if (msg.Result == MessageBoxResult.No)
                {

                    var sb = new System.Windows.Media.Animation.DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
                    Top = -5;
                    this.BeginAnimation(Window.TopProperty, sb);
                    if (KeyB != null)
                    {
                        KeyB.CloseKeyboard(false);
                    }
                }
                else if (msg.Result == MessageBoxResult.Cancel)
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString());
            }
        }

        /// <summary>
        /// True when any current layer has the same name as LayerNameValue; every layer is scanned.
        /// </summary>
        private bool CheckNameExists()
        {
            bool ret = false;
            foreach (var item in LayerSetupControl.CurrentLayers)
            {
                if (LayerNameValue == item.Name)
                    ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Starts by assuming a new name that could be overwritten. On the CDC_SCHAKT console type
        /// it returns at once, so saves there always go through SaveLayer. Otherwise only the first
        /// layer with a matching name decides, and an active layer or "Default Master" cannot be
        /// overwritten.
        /// </summary>
        private void CheckifOverwriteValid(out bool NameExists, out bool CanOverwrite)
        {
            NameExists = false;
            CanOverwrite = true;
            if (Galritra.Objects.BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC_SCHAKT)
                return;
            foreach (var item in LayerSetupControl.CurrentLayers)
            {
                if (LayerNameValue == item.Name)
                {
                    NameExists = true;
                    if (item.Active || item.Name == "Default Master")//So To not overwrite defaults
                        CanOverwrite = false;
                    return;
                }
            }
        }

        /// <summary>
        /// "Default Master" cannot be renamed. Otherwise the touch keyboard opens prefilled with
        /// the current name, reusing any existing instance. Accepting copies the text into
        /// LayerNameValue, which also updates NewLayer.Name, and cancelling discards the keyboard.
        /// Exceptions are logged as critical.
        /// </summary>
        private void OnClickedRename(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtLayerName.Text == "Default Master")
                {
                    MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                    msg.MessageBoxWind(0, "Rename", "Cannot Rename Default Master", MessageBoxButton.OK, MessageBoxWnd.MessageType.MT_INFO, false);
                    msg.ShowDialog();
                    if (msg.Result == MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                if (KeyB == null)
                {
                    KeyB = TouchKeyboard.GetTouchKeyboard(0, "Rename", txtLayerName.Text, 15, @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                }
                else
                {
                    KeyB.Text = txtLayerName.Text;
                }
                KeyB.ShowArrows = false;
                KeyB.ShowKbd(this);
                if (KeyB.Result)
                {
                    var answer = KeyB.Text;
                    LayerNameValue = answer;
                    LayerSetupControl.NewLayer.Name = answer;
                }
                else
                {
                    KeyB = null;
                }
            }
            catch (Exception exception)
            {
                Logger.Write(string.Format(exception.ToString()), @"General", 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
        }

        /// <summary>
        /// First offers to save the current layer using the same overwrite rules as OnClickDone,
        /// without sliding the window away. A declined or refused overwrite returns before naming,
        /// while any dialog result other than OK skips saving and continues. The keyboard then asks
        /// for a name starting empty, and accepting clears the slots and starts a new layer.
        /// </summary>
        private void btnNewLayer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                msg.MessageBoxWind(0, "Save", "Would you like to Save Current Layer?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.MT_INFO, false);
                msg.ShowDialog();
                if (msg.Result == MessageBoxResult.OK)
                {
                    bool NameExists, CanOverwrite;
                    CheckifOverwriteValid(out NameExists, out CanOverwrite);
                    if (NameExists)
                    {
                        if (CanOverwrite)
                        {
                            String S = String.Format("Do you really want to overwrite layer file : '{0}'?", LayerNameValue);
                            msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                            msg.MessageBoxWind(0, "Warning - Name Conflict!", S, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.MT_INFO, false);
                            msg.ShowDialog();
                            if (msg.Result == MessageBoxResult.OK)
                            {
                                LayerSetupControl.UpdateLayer(null);
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                            msg.MessageBoxWind(0, "Cannot Overwrite!", "Rename layer before trying to save!", MessageBoxButton.OK, MessageBoxWnd.MessageType.MT_INFO, false);
                            msg.ShowDialog();
                            return;
                        }
                    }
                    else
                    {
                        LayerSetupControl.SaveLayer();
                    }
                }

                if (KeyB == null)
                {
                    KeyB = TouchKeyboard.GetTouchKeyboard(0, "New Layer", "", 15, @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                }
                else
                {
                    KeyB.Text = "";
                }
                KeyB.ShowArrows = false;
                KeyB.ShowKbd(this);
                if (KeyB.Result)
                {
                    var answer = KeyB.Text;
                    // ClearLayer copies the old LayerNameValue into the fresh NewLayer, and the
                    // next line replaces both with the entered name.
                    ClearLayer();
                    LayerNameValue = answer;
                }
                else
                {
                    KeyB = null;
                }
            }
            catch (Exception exception)
            {
                Logger.Write(string.Format(exception.ToString()), @"General", 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
        }
        /// <summary>
        /// Clearing is refused for "Default Master"; any other layer has every slot emptied and is
        /// reset to defaults.
        /// </summary>
        private void btnClearLayer_Click(object sender, RoutedEventArgs e)
        {
            if (txtLayerName.Text == "Default Master")
            {
                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                msg.MessageBoxWind(0, "Clear", "Cannot Clear Default Master", MessageBoxButton.OK, MessageBoxWnd.MessageType.MT_INFO, false);
                msg.ShowDialog();
                if (msg.Result == MessageBoxResult.OK)
                {
                    return;
                }
            }
            ClearLayer();
        }
        /// <summary>
        /// Empties every slot picture and clears the old layer's item list before replacing
        /// NewLayer with a fresh LayerLibItem, so any holder of the old object also sees an empty
        /// list. The new layer gets Colour 4 (blue), left side and left screen, with its type taken
        /// from the ViewMain radio button. Side[1] gives "Left", and AndName also resets the name
        /// to "New Layer".
        /// </summary>
        public void ClearLayer(bool AndName = false)
        {
            foreach (Border b in BorderList)
            {
                b.Child = null;
            }
            LayerSetupControl.NewLayer.LayeritemList.Clear();
            LayerSetupControl.NewLayer= new LayerLibItem();
            LayerSetupControl.NewLayer.Colour = 4;
            LayerSetupControl.NewLayer.IsonLeftSide = true;
            LayerSetupControl.NewLayer.IsonLeftScreen = true;
            LayerSetupControl.NewLayer.Name= LayerNameValue;
            if (ViewMain.IsChecked == true)
            {
                LayerSetupControl.NewLayer.Type = LayerLibItem.LayerType.MASTER_LAYER;
            }
            else
            {
                LayerSetupControl.NewLayer.Type = LayerLibItem.LayerType.COM_LAYER;
            }
            LayerScreenSV_Value = Side[Convert.ToInt16(true)];
            LayerSideSV_Value = ArrowOrientation.Left;
            LayerColourSV_Value = new SolidColorBrush(Colors.Blue);
            if (AndName)
            {
                LayerNameValue = "New Layer";
                LayerSetupControl.NewLayer.Name = LayerNameValue;
            }
        }
        /// <summary>
        /// OK slides the window away, stores the layer under the name given to ChangeScreentoUpdate
        /// and restores the normal buttons. No slides away and restores the buttons without
        /// storing, and Cancel leaves everything as is.
        /// </summary>
        private void btnUpdateLater_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            msg.MessageBoxWind(0, "Update", "Would you like to Update Layer?", MessageBoxButton.YesNoCancel, MessageBoxWnd.MessageType.MT_INFO, false);
            msg.ShowDialog();
            if (msg.Result == MessageBoxResult.OK)
            {
                var sb = new System.Windows.Media.Animation.DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
                Top = -5;
                this.BeginAnimation(Window.TopProperty, sb);
                LayerSetupControl.UpdateLayer(UpdateName);
                ChangeScreentoNormal();
                if (KeyB != null)
                {
                    KeyB.CloseKeyboard(false);
                }
            }
            else if (msg.Result == MessageBoxResult.No)
            {
                var sb = new System.Windows.Media.Animation.DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
                Top = -5;
                this.BeginAnimation(Window.TopProperty, sb);
                ChangeScreentoNormal();
                if (KeyB != null)
                {
                    KeyB.CloseKeyboard(false);
                }
            }
            else if(msg.Result == MessageBoxResult.Cancel)
            {
                //do nothing
            }
        }

        /// <summary>
        /// Name of the layer being edited, set by ChangeScreentoUpdate and passed to UpdateLayer.
        /// </summary>
        private string UpdateName;
        /// <summary>
        /// Switches to update mode, then loads the first current layer whose name matches. Its
        /// colour, number, side and screen are copied into NewLayer and the bound values. Its Type
        /// is passed as the view number, which rebuilds the borders, and each border in order takes
        /// the next stored item. If no layer matches, only the buttons change.
        /// </summary>
        public void ChangeScreentoUpdate(string LayerName)
        {
            btnSaveLayer.Visibility = Visibility.Hidden;
            btnNewLayer.Visibility = Visibility.Hidden;
            btnUpdateLater.Visibility = Visibility.Visible;
            UpdateName = LayerName;
            int i = 0;
            foreach (var item in LayerSetupControl.CurrentLayers)
            {

                if (UpdateName == item.Name)
                {
                    LayerNameValue = item.Name;
                    // The stored Colour number indexes switchColour; for example, Colour 4 shows
                    // Blue.
                    LayerColourSV_Value = switchColour[(int)item.Colour];
                    LayerSetupControl.NewLayer.Colour = item.Colour;
                    LayerSetupControl.NewLayer.Number = item.Number;
                    LayerSetupControl.NewLayer.Name = item.Name;
                    LayerSetupControl.NewLayer.IsonLeftSide = item.IsonLeftSide;
                    LayerScreenSV_Value = Side[Convert.ToInt16(item.IsonLeftScreen)];
                    LayerSetupControl.NewLayer.IsonLeftScreen = item.IsonLeftScreen;
                    if (item.IsonLeftSide)
                    {
                        LayerSideSV_Value = ArrowOrientation.Left;
                    }
                    else
                    {
                        LayerSideSV_Value = ArrowOrientation.Right;
                    }
                    UpdateBorderInView((int)item.Type);
                    // The counter i advances once per border whether or not a control is found, so
                    // the stored list is read one entry per slot and needs an entry for every
                    // border.
                    foreach (Border b in BorderList)
                    {
                        dynamic dynamicValue;
                        // Monitor items are matched by title, for example "Phones L", and every
                        // other item by control Name, for example "Bus3".
                        if (item.LayeritemList[i].Type == LayerLibItem.Libitem.Types.Monitor)
                        {
                            
                            dynamicValue = AllControlsList.Find(
                                        delegate (dynamic f)
                                        {
                                            return f.TitletextLeft == item.LayeritemList[i].Name;
                                        });
                        }
                        else
                        {
                            dynamicValue = AllControlsList.Find(
                                        delegate (dynamic f)
                                        {
                                            return f.Name == item.LayeritemList[i].Name;
                                        });
                        }
                        if (dynamicValue != null)
                        {
                            LayerSetupControl.AddtoLayer(i, dynamicValue.Name, dynamicValue, Convert.ToInt16(dynamicValue.Tag));
                            // The collapsed half of a wide pair is registered but drawn from the
                            // entry before it in AllControlsList, which is its wide partner
                            // because controls were added in order; for example, a collapsed Bus 2
                            // shows Bus 1's image.
                            if (dynamicValue.Visibility == Visibility.Collapsed)
                            {
                                int index = AllControlsList.FindIndex(x => x == dynamicValue);
                                dynamicValue = AllControlsList[index - 1];
                            }
                            var brush = new VisualBrush((dynamic)dynamicValue);
                            brush.Stretch = Stretch.UniformToFill;
                            b.Child = null;

                            var myR = new System.Windows.Controls.Canvas
                            {
                                Background = brush
                            };
                            b.Child = myR;
                        }
                        i++;
                    }
                        // Only the first layer with a matching name is loaded.
                        return;

                }

            }

        }
        /// <summary>
        /// Restores the save and new-layer buttons and hides the update button.
        /// </summary>
        public void ChangeScreentoNormal()
        {
            btnSaveLayer.Visibility = Visibility.Visible;
            btnNewLayer.Visibility = Visibility.Visible;
            btnUpdateLater.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// The clicked rectangle's fill becomes the shown colour and its numeric Tag becomes
        /// NewLayer.Colour; that same number later indexes switchColour when the layer is reloaded.
        /// </summary>
        private void Colour_Select(object sender, MouseButtonEventArgs e)
        {
            ColourPageOpen.Visibility = Visibility.Collapsed;
            LayerColourSV_Value = ((System.Windows.Shapes.Rectangle)sender).Fill;
            LayerSetupControl.NewLayer.Colour = (int)Convert.ToInt16(((System.Windows.Shapes.Rectangle)sender).Tag);
        }
        private void Btn_ColourMode(object sender, RoutedEventArgs e)
        {
            if (ColourPageOpen.Visibility != Visibility.Visible)
            {
                ColourPageOpen.Visibility = Visibility.Visible;
            }
            else
            {
                ColourPageOpen.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Toggles the side arrow and keeps NewLayer.IsonLeftSide in step: Left means true.
        /// </summary>
        private void Btn_SideMode(object sender, RoutedEventArgs e)
        {
            if (LayerSideSV_Value == ArrowOrientation.Left)
            {
                LayerSideSV_Value = ArrowOrientation.Right;
                LayerSetupControl.NewLayer.IsonLeftSide = false;
            }
            else
            {
                LayerSideSV_Value = ArrowOrientation.Left;
                LayerSetupControl.NewLayer.IsonLeftSide = true;
            }
        }
        /// <summary>
        /// Any screen value other than "Left" switches to "Left", keeping NewLayer.IsonLeftScreen
        /// in step with the shown text.
        /// </summary>
        private void Btn_ScreenMode(object sender, RoutedEventArgs e)
        {
            if (LayerScreenSV_Value == "Left")
            {
                LayerScreenSV_Value = "Right";
                LayerSetupControl.NewLayer.IsonLeftScreen = false;
            }
            else
            {
                LayerScreenSV_Value = "Left";
                LayerSetupControl.NewLayer.IsonLeftScreen = true;
            }

        }
        /// <summary>
        /// The index is one-based, matching the "Monitor" names built in the constructor. A missing
        /// control, such as a mix send in headphones-only mode, is ignored.
        /// </summary>
        public void SetMonitorControlName(int index, string name)
        {
            string ControlName = "Monitor" + index;
            dynamic control = DefaultMonitorList.Find(
                        delegate (BusControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ((BusControl)control).TitletextLeft = name;
                ((BusControl)control).ChannelNumberLeft.Text = "Monitor " + index;
            }
        }
        /// <summary>
        /// The index is one-based, as in "Bus1"; an unknown index changes nothing.
        /// </summary>
        public void SetBusControlName(int index, string name)
        {
            string ControlName = "Bus" + index;
            dynamic control = DefaultBusList.Find(
                        delegate (BusControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ((BusControl)control).TitletextLeft = name;
                ((BusControl)control).ChannelNumberLeft.Text = "Bus " + index;
            }
        }
        /// <summary>
        /// Stores the bus's mode in ModeLeft; an unknown index changes nothing.
        /// </summary>
        public void SetBusMode(int index, int mode)
        {
            string ControlName = "Bus" + index;
            dynamic control = DefaultBusList.Find(
                        delegate (BusControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ((BusControl)control).ModeLeft = mode;
            }
        }
        /// <summary>
        /// Both buses must exist or nothing changes. A mode above 0 widens the left bus to 300 and
        /// hides and collapses the right one; 0 or below restores both at 113. The drag code pairs
        /// a wide bus with the next entry in DefaultBusList, so the right bus is expected to follow
        /// the left one there.
        /// </summary>
        public void SetBusWidth(int left, int right, int mode)
        {
            string ControlName = "Bus" + left;
            dynamic control = DefaultBusList.Find(
                        delegate (BusControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ControlName = "Bus" + right;
                dynamic control2 = DefaultBusList.Find(
                            delegate (BusControl x)
                            {
                                return x.Name == ControlName;
                            });
                if (control2 != null)
                {
                    ((BusControl)control).WidthMode = mode;
                    ((BusControl)control2).WidthMode = mode;
                    if (mode > 0)
                    {
                        ((BusControl)control).IsCollapsed = false;
                        ((BusControl)control).VcaButtonLeft.Width = 300;
                        ((BusControl)control2).IsCollapsed = true;
                        ((BusControl)control2).Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ((BusControl)control).IsCollapsed = false;
                        ((BusControl)control).VcaButtonLeft.Width = 113;
                        ((BusControl)control2).IsCollapsed = false;
                        ((BusControl)control2).Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// A null or empty title is ignored; otherwise the VCA named "VCA_Assign" plus the
        /// one-based index takes the title.
        /// </summary>
        public void Update_VCA_MUTE_Name(int i, string title)
        {
            string ControlName;
            
                if (!string.IsNullOrEmpty(title))
                {
                    ControlName = "VCA_Assign" + i;
                    dynamic t = DefaultVCAList.Find(
                                delegate (VcaAssignButton f)
                                {
                                    return f.Name == ControlName;
                                });
                    if (t != null)
                    {
                        t.TitletextLeft = title;
                    }
                }
        }
        /// <summary>
        /// The index is one-based, as in "Channel1"; the number text reads "Ch" followed by that
        /// index.
        /// </summary>
        public void SetChannelControlName(int index, string name)
        {
            string ControlName = "Channel" + index;
            dynamic control = DefaultChannelList.Find(
                        delegate (ChannelControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ((ChannelControl)control).TitletextLeft = name;
                ((ChannelControl)control).ChannelNumberLeft.Text = "Ch " + index;
            }
        }
        /// <summary>
        /// Both channels must exist. Mode 0 restores normal colours and widths. Modes 1, 7 and 8
        /// show linked colours with link lines on the second channel, and 4, 9 and 10 do the same
        /// in talkback colours. Modes 2, 5 and 6 show stereo colours, widen the first channel to
        /// 220 and collapse the second. Any other mode changes nothing.
        /// </summary>
        public void SetChannelControlMode(int index1, int index2, int mode)
        {
            string ControlName = "Channel" + index1;
            dynamic control = DefaultChannelList.Find(
                        delegate (ChannelControl x)
                        {
                            return x.Name == ControlName;
                        });
            if (control != null)
            {
                ControlName = "Channel" + index2;
                dynamic control2 = DefaultChannelList.Find(
                            delegate (ChannelControl x)
                            {
                                return x.Name == ControlName;
                            });
                if (control2 != null)
                {
                    if (mode == 0)
                    {
                        ((ChannelControl)control).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingNormal1");
                        ((ChannelControl)control2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingNormal1");
                        var brush = new SolidColorBrush((Color)FindResource("RectChannelSettingNormal1"));
                        ((ChannelControl)control).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control2).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control).WidthVal = 100;
                        ((ChannelControl)control2).WidthVal = 100;
                        ((ChannelControl)control).Visibility = Visibility.Visible;
                        ((ChannelControl)control2).Visibility = Visibility.Visible;
                        ((ChannelControl)control).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).ModeLeft = 0;
                        ((ChannelControl)control2).ModeLeft = 0;
                    }

                    if (mode == 1 || mode == 7 || mode == 8)
                    {
                        ((ChannelControl)control).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingLinked1");
                        ((ChannelControl)control2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingLinked1");
                        var brush = new SolidColorBrush((Color)FindResource("RectChannelSettingLinked1"));
                        ((ChannelControl)control).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control2).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control).WidthVal = 100;
                        ((ChannelControl)control2).WidthVal = 100;
                        ((ChannelControl)control).Visibility = Visibility.Visible;
                        ((ChannelControl)control2).Visibility = Visibility.Visible;
                        ((ChannelControl)control).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).topLink.Stroke = brush;
                        ((ChannelControl)control2).bottomLink.Stroke = brush;
                        ((ChannelControl)control2).topLink.Visibility = Visibility.Visible;
                        ((ChannelControl)control2).bottomLink.Visibility = Visibility.Visible;

                        ((ChannelControl)control).ModeLeft = 1;
                        ((ChannelControl)control2).ModeLeft = 1;
                    }

                    // The collapsed second channel is what the drop code draws from the preceding
                    // control in the list.
                    if (mode == 2 || mode == 5 || mode == 6)
                    {
                        ((ChannelControl)control).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingStereo1");
                        ((ChannelControl)control2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingStereo1");
                        var brush = new SolidColorBrush((Color)FindResource("RectChannelSettingStereo1"));
                        ((ChannelControl)control).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control2).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control).WidthVal = 220;
                        ((ChannelControl)control2).WidthVal = 100;
                        ((ChannelControl)control2).Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).bottomLink.Visibility = Visibility.Collapsed;

                        ((ChannelControl)control).ModeLeft = 2;
                        ((ChannelControl)control2).ModeLeft = 2;
                    }

                    if (mode == 4 || mode == 9 || mode == 10)
                    {
                        ((ChannelControl)control).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingTalkBack1");
                        ((ChannelControl)control2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingTalkBack1");
                        var brush = new SolidColorBrush((Color)FindResource("RectChannelSettingTalkBack1"));
                        ((ChannelControl)control).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control2).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)control).WidthVal = 100;
                        ((ChannelControl)control2).WidthVal = 100;
                        ((ChannelControl)control).Visibility = Visibility.Visible;
                        ((ChannelControl)control2).Visibility = Visibility.Visible;
                        ((ChannelControl)control).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)control2).topLink.Stroke = brush;
                        ((ChannelControl)control2).bottomLink.Stroke = brush;
                        ((ChannelControl)control2).topLink.Visibility = Visibility.Visible;
                        ((ChannelControl)control2).bottomLink.Visibility = Visibility.Visible;

                        ((ChannelControl)control).ModeLeft = 4;
                        ((ChannelControl)control2).ModeLeft = 4;
                    }
                }
            }
        }
        /// <summary>
        /// Overlays are sized from the first slot grid and placed only on the first grid whose slot
        /// border has no picture, that is, the next slot a drop would fill. When every slot is
        /// filled, no overlay appears.
        /// </summary>
        private void LayerBoxAreaMain_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {

            BlurEffect bf = new BlurEffect
            {
                Radius = 20,
                KernelType = System.Windows.Media.Effects.KernelType.Gaussian
            };
            EffectBorder.Height = ((Grid)LayerBoxAreaMain.Children[0]).Height;
            EffectBorder.Width = ((Grid)LayerBoxAreaMain.Children[0]).Width;
            EffectBorder.Background = null;
            EffectBorder.BorderBrush = Brushes.Yellow;
            EffectBorder.BorderThickness = new Thickness(10);
            EffectBorder.Effect = bf;

            AddBox.Height = ((Grid)LayerBoxAreaMain.Children[0]).Height;
            AddBox.Width = ((Grid)LayerBoxAreaMain.Children[0]).Width;
            AddBox.Background = Brushes.Black;
            AddBox.Foreground = Brushes.White;
            AddBox.Text = "+";
            AddBox.FontSize = 60;
            AddBox.IsHitTestVisible = false;

            foreach (Grid g in LayerBoxAreaMain.Children)
            {
                // The slot border is the grid's first child as built by SetupBorder, and an empty
                // Child marks a free slot.
                if (((Border)g.Children[0]).Child == null)
                {
                    g.Children.Add(AddBox);
                    g.Children.Insert(0, EffectBorder);
                    break;
                }

            }

        }
        /// <summary>
        /// Finds the first empty slot and fills from there, one selected control per slot. It
        /// returns without clearing the selection when the count of filled slots reaches
        /// NumberOfMultiChannelSlots. For example, with slots 0 and 1 filled, two selected controls
        /// go to slots 2 and 3, and the loop stops early when it reaches the last border.
        /// </summary>
        private void LayerBoxAreaMain_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int loc = 0;
            foreach (Border b in BorderList)
            {
                if (b.Child == null)
                {
                    break;
                }
                else
                {
                    loc++;
                    if (loc == BaseObject.NumberOfMultiChannelSlots)
                        return;
                }
            }
            for (int i = 0; i < MoveSelectedList.Count; i++)
            {
                dynamic dControl = MoveSelectedList[i];
                LayerSetupControl.AddtoLayer(loc, dControl.Name, MoveSelectedList[i], Convert.ToInt16(dControl.Tag));
                // As in Border_MouseUp, the collapsed half of a wide pair is registered but drawn
                // from the control queued just before it.
                if (dControl.Visibility == Visibility.Collapsed)
                {
                    dControl = MoveSelectedList[i - 1];
                }

                var brush = new VisualBrush(dControl);
                brush.Stretch = Stretch.UniformToFill;
                var brd = BorderList[loc];
                var myR = new System.Windows.Controls.Canvas
                {
                    Background = brush
                };
                brd.Child = null;
                brd.Child = myR;
                loc++;
                if(loc >= BorderList.Count)
                {
                    break;
                }
            }
            // Forcing Moving lets StopandClearMoveSelected fully clear the drag and selection
            // after the drop.
            Moving = true;
            StopandClearMoveSelected();
        }
        /// <summary>
        /// Removes the shared overlays from every slot grid, whichever one holds them.
        /// </summary>
        private void LayerBoxAreaMain_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            foreach (Grid g in LayerBoxAreaMain.Children)
            {
                g.Children.Remove(EffectBorder);
                g.Children.Remove(AddBox);
            }
        }

    }
}
