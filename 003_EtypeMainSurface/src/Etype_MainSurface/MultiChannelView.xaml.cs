/*
 * Runs the main multi-channel strip window: a frame of channel strips that scrolls sideways, with
 * input slots first and then output, mix and extra slots, plus an optional custom layer of chosen
 * strips docked on the left or right. The constructor sizes the slot ranges in BaseObject and
 * builds a StripController over the top, middle and bottom canvases. On release, a drag on the
 * middle canvas snaps the frame to a whole slot and keeps the view from showing inputs and outputs
 * together. It also sets LeftStripIndex, closes pop-out windows of the half no longer shown and
 * sends the new index through a SpoofSwitch. MoveToChannel does the same positioning in code, and
 * SetStripOffsett resizes and rebuilds the custom layer. Mouse states go to the layer controller
 * on background tasks, and offset setters raise PropertyChanged.
 */
namespace Etype_MainSurface
{
    using Galritra;
    using Galritra.Objects;
    using Galritra.Objects.StateVariablesIds;
    using LorroFen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Xml.Linq;

    public partial class MultiChannelView : Window, INotifyPropertyChanged
    {
        public bool AllowVerticalMovement;

        /// <summary>
        /// Index of the leftmost visible strip, counting input slots first and then output slots.
        /// MoveToChannel sets it to channelindex + MaxInputChannels for outputs. A horizontal
        /// middle-canvas drag sets it to -1 until the release works it out again from the snapped
        /// offset.
        /// </summary>
        public int LeftStripIndex;

        /// <summary>
        /// Horizontal pan of mainframe. MoveToChannel and Middle_Canvas_MouseDown replace it with a
        /// new transform that starts at xoffsetbackup, so no caller should keep an old instance.
        /// </summary>
        public TranslateTransform mainframeTranslateTransform;

        /// <summary>
        /// True from a middle-canvas press until Middle_CanvasMouseUP_Action runs; moving over the
        /// top or bottom canvas while it is set ends the drag.
        /// </summary>
        public bool middlemousedown;

        /// <summary>
        /// True while a top-canvas drag that started left of CentralScreenWidth is in progress.
        /// </summary>
        private bool topmousedown;

        /// <summary>
        /// Set on the first move of a top drag, once tophorizontal has been chosen.
        /// </summary>
        private bool topdirectionset;

        private Point TopMouseEndPosition;

        private UIElement TopMouseposition;

        private Point TopMouseStartPosition;

        private double Xoffsettop;

        private double Yoffsettop;

        private int topdirectionchange;

        /// <summary>
        /// Vertical offset from the previous top-drag move, compared with the new one to tell
        /// whether the pointer is moving up or down.
        /// </summary>
        private double LastTopDirection;

        /// <summary>
        /// Direction of the last vertical change in a top drag. It starts true at each press, and
        /// only a false value at release fires the TopCanvasDown switch.
        /// </summary>
        private bool topMovingUp;

        private bool tophorizontal = true;

        public TranslateTransform myCentreMoveTransform;

        /// <summary>
        /// Owning surface window; it supplies the layer controller, the pop-out windows and the
        /// state-variable map used throughout this class.
        /// </summary>
        public MainSurfaceDm myMainDmSurfaceWindow;

        /// <summary>
        /// Strips for the full input and output range on Top_Canvas, Middle_Canvas and
        /// Bottom_Canvas.
        /// </summary>
        public StripController myStripController;

        /// <summary>
        /// Strips of the custom layer on the custom canvases. It is null when no custom layer is
        /// shown and is rebuilt by each SetStripOffsett call with a positive strip count.
        /// </summary>
        public StripController CustomStripController;

        /// <summary>
        /// Last settled LeftStripIndex. After a drag it shows whether the index changed and whether
        /// the view crossed between inputs and outputs.
        /// </summary>
        public int OldLeftStripIndex;
        
        /// <summary>
        /// Dependency properties behind the *_Value wrappers below. Each is registered under its
        /// wrapper's name, and AddedStripOffsett writes the margins and grid width whenever the
        /// custom layer changes.
        /// </summary>
        public static readonly DependencyProperty LayerMargin_Property = DependencyProperty.Register("LayerMargin_Value",
           typeof(Thickness), typeof(MultiChannelView));

        public static readonly DependencyProperty CustomLayerMargin_Property = DependencyProperty.Register("CustomLayerMargin_Value",
           typeof(Thickness), typeof(MultiChannelView));

        public static readonly DependencyProperty LayerGridWidth_Property = DependencyProperty.Register("LayerGridWidth_Value",
           typeof(int), typeof(MultiChannelView));

        public static readonly DependencyProperty LayerHeight_Property = DependencyProperty.Register("LayerHeight_Value",
           typeof(float), typeof(MultiChannelView));
        
        public bool vertical;

        public int VerticalStripIndex;

        /// <summary>
        /// Cleared by any middle-canvas move when scrolling is not locked. It is set again on press
        /// and at the end of a scrolling release, so a tap can be told apart from a drag.
        /// </summary>
        public bool AllowSelect = true;

        /// <summary>
        /// Set once a drag has chosen its direction, by middle and top drags alike.
        /// Middle_CanvasMouseUP_Action snaps the frame only when it is set, and clears it
        /// afterwards.
        /// </summary>
        private bool AllowScrollMainFrame;

        private bool changeBusLeftToRight;

        private bool changeBusRightToLeft;

        private bool changeInputGainLeftToRight;

        private bool changeInputGainRightToLeft;

        /// <summary>
        /// False until the first move after a middle press; that move only chooses the direction in
        /// horiz and does not move the frame.
        /// </summary>
        private bool dirset;

        /// <summary>
        /// Pixel position one slot past the last input slot: (MaxInputChannels + 1) *
        /// ChannelSlotWidth. For example, (64 + 1) * 120 = 7800.
        /// </summary>
        private readonly double endofinputchannels;

        private FGQClass fgq_class;

        /// <summary>
        /// Frame X at the start of the current drag. Drag moves add the pointer offset to it, and
        /// each release or MoveToChannel stores the settled X here.
        /// </summary>
        private double GridOffsetX;

        private double GridOffsetY;

        /// <summary>
        /// Direction chosen on the first move of a middle drag: true when |dx| &gt; |dy|. Ties
        /// count as vertical.
        /// </summary>
        public bool horiz = true;

        private int leftBusWndWidth;

        private int leftInputGainWndWidth;

        private int leftWndBusOffset;

        private int leftWndInputGainOffset;

        private int leftWndOffset;

        /// <summary>
        /// Reset to zero on every middle press, so the middle canvas itself keeps no offset.
        /// </summary>
        private TranslateTransform middlecanvasTranslateTransform;

        private Point MouseEndPosition;

        private UIElement Mouseposition;

        private Point MouseStartPosition;

        /// <summary>
        /// A single animation reused for every pan; From, To and Duration are overwritten before
        /// each BeginAnimation.
        /// </summary>
        public DoubleAnimation myAnimation = new DoubleAnimation();

        private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();

        private TranslateTransform myCentreMoveTransform2;

        private TransformGroup myCentreTransformGroup;

        private TransformGroup myCentreTransformGroup1 = new TransformGroup();

        private TransformGroup myCentreTransformGroup2;

        private TranslateTransform myTopBottomMoveTransform = new TranslateTransform();

        private TranslateTransform myTopBottomMoveTransform1 = new TranslateTransform();

        private TranslateTransform myTopBottomMoveTransform2;

        private TransformGroup myTopBottonTransformGroup = new TransformGroup();

        private TransformGroup myTopBottonTransformGroup1 = new TransformGroup();

        private TransformGroup myTopBottonTransformGroup2;

        private int outputBuses_Left_LeftOffset;

        private int outputBuses_Right_LeftOffset;

        private int outputBuses_Width;

        private int outputTrim_Left_LeftOffset;

        private int outputTrim_Right_LeftOffset;

        private bool busNameUpdated;

        private int outputTrim_Width;

        private int rightBusWndWidth;

        private int rightInputGainWndWidth;

        private int rightWndBusOffset;

        private int rightWndInputGainOffset;

        private int rightWndOffset;

        private bool ScrollHorizontal;

        /// <summary>
        /// Snapped X offset that a middle-canvas release animates the frame to.
        /// </summary>
        private int ScrollTarget;

        private double Xoffset;

        /// <summary>
        /// Settled frame X, truncated to int; the new transforms made on press and in MoveToChannel
        /// start from it.
        /// </summary>
        private double xoffsetbackup;

        private double Yoffset;

        /// <summary>
        /// Side the custom layer sits on. AddedStripOffsett reads it, so SetStripOffsett sets it
        /// before setting the offset.
        /// </summary>
        private bool CustomOnLeftSide = true;

        /// <summary>
        /// Custom-layer strip controllers keyed by layer name. UpdateLayerCache and
        /// DeleteLayerCache clear a controller's strips from the custom canvases before dropping
        /// it.
        /// </summary>
        private Dictionary<string, StripController> CustomLayerCaches = new Dictionary<string, StripController>();


        /// <summary>
        /// The slot counts and RightScrollLimit are written to BaseObject before the
        /// StripController is built from them. The transforms are created before any move or drag
        /// replaces them.
        /// </summary>
        public MultiChannelView(MainSurfaceDm mainDmWind)
        {
            this.InitializeComponent();
            this.myMainDmSurfaceWindow = mainDmWind;

            this.endofinputchannels = 0.0;

            // On the CDC_Six console type the grid is pushed down by the notification bar height.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Six)
            {
                this.Multilayergrid.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);
            }

            this.Middle_Canvas.PreviewMouseRightButtonUp += this.MiddleCanvas_RightButtonUp;

            fgq_class = new FGQClass(20.555, 20.0, 1022.0, false, 600.0, 0.0, 128.0, false, 2000.0, 0.0, 128.0, false, 15000.0, -16.0, 128.0, false);

            BaseObject.GetConsoleSize();
            
            // The displayable range is every input slot followed by the output, mix and extra
            // slots; the output slots start right after the inputs.
            BaseObject.DisplayableInputSlots = BaseObject.MaxInputChannels;
            BaseObject.DisplayableOutputSlots = BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots;
            BaseObject.StartOfOutputSlots = BaseObject.MaxInputChannels;
            // Most negative X the frame may pan to, which leaves the last
            // NumberOfMultiChannelSlots slots visible. For example, with 64 inputs, 40 output-side
            // slots, 16 visible and 120-pixel slots: -(64 + 40 - 16) * 120 = -10560.
            BaseObject.RightScrollLimit = 0 - ((BaseObject.DisplayableInputSlots + BaseObject.DisplayableOutputSlots - BaseObject.NumberOfMultiChannelSlots) * BaseObject.ChannelSlotWidth);

            this.myStripController = new StripController(this.myMainDmSurfaceWindow, this.Top_Canvas, this.Middle_Canvas, this.Bottom_Canvas, BaseObject.DisplayableInputSlots + BaseObject.DisplayableOutputSlots, BaseObject.DisplayableInputSlots, BaseObject.DisplayableOutputSlots, BaseObject.StartOfInputSlots, BaseObject.DisplayableInputSlots);
            
            this.endofinputchannels = (BaseObject.MaxInputChannels * BaseObject.ChannelSlotWidth) + BaseObject.ChannelSlotWidth;
            
            this.LeftStripIndex = 0;
            this.VerticalStripIndex = 0;
            this.myCentreMoveTransform = new TranslateTransform();
            this.myCentreTransformGroup = new TransformGroup();
            this.myCentreTransformGroup.Children.Add(this.myCentreMoveTransform);
            this.myTopBottonTransformGroup.Children.Add(this.myTopBottomMoveTransform);
            this.myCentreTransformGroup1.Children.Add(this.myCentreMoveTransform1);
            this.myTopBottonTransformGroup1.Children.Add(this.myTopBottomMoveTransform1);
            this.myCentreMoveTransform2 = new TranslateTransform();
            this.myTopBottomMoveTransform2 = new TranslateTransform();
            this.myCentreTransformGroup2 = new TransformGroup();
            this.myTopBottonTransformGroup2 = new TransformGroup();
            this.myCentreTransformGroup2.Children.Add(this.myCentreMoveTransform2);
            this.myTopBottonTransformGroup2.Children.Add(this.myTopBottomMoveTransform2);

            // Setting through the property also resets the layer margins, grid width and custom
            // bar for a left-side layer of zero width.
            this.AddedStripOffsett = 0;

            // Hides the pointer over both the window and its frame.
            this.mainframe.Cursor = Cursors.None;
            this.Cursor = Cursors.None;
        }

        /// <summary>
        /// Matches MoveToChannel so that layerMoveToChannel can queue it on the dispatcher.
        /// </summary>
        private delegate void UpdateChannelStatus(int channelindex, bool inputchannels, bool anim);

        public delegate void UpdateScreenStatus(int channelindex, bool inputchannels, bool anim);

        private delegate void UpdateScrollStatus(Canvas cRectangle);

        public delegate void UpdateSwapWindow(bool goin, int typetop, int typebottom);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes a debug line to the console and does nothing else.
        /// </summary>
        public void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Console.WriteLine("Clicked!!");
        }
        /// <summary>
        /// Places a custom layer of stripnumber strips on the chosen side, clamps the main view so
        /// it still fits, and asks the layer controller to refresh from LeftStripIndex. It then
        /// rebuilds or removes the custom strips. A stripnumber of zero or less only clears the
        /// custom layer. Redraw is passed as the third argument of processInputIndexChange.
        /// </summary>
        public void SetStripOffsett(int stripnumber, bool onLeftSide, List<LayerLibItem.Libitem> CustomLayer, string CustomName, bool Redraw = true)
        {
            CustomOnLeftSide = onLeftSide;
            AddedStripOffsett = stripnumber;
            bool scrollfake = false;
            // Kept so that CloseOpenCustomLayerWnds can look up each custom strip's type.
            CurrentCustomLayer = CustomLayer;

            // Clamps the leftmost index so the visible window never runs past the last slot. For
            // example, with 64 inputs, 40 output-side slots and 16 visible, any index above 88
            // becomes 88.
            if (LeftStripIndex > (BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots) - BaseObject.NumberOfMultiChannelSlots)
            {
                LeftStripIndex = (BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots) - BaseObject.NumberOfMultiChannelSlots;
            }
            else if (LeftStripIndex < BaseObject.MaxInputChannels && LeftStripIndex > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots) 
            {
                LeftStripIndex = BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots;
            }

            if (Redraw)
            {
                // Runs off the UI thread. The lambda reads LeftStripIndex when the task runs, not
                // when it is queued.
                Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.processInputIndexChange((ushort)(LeftStripIndex), scrollfake, true));
            }
            else 
            {
                Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.processInputIndexChange((ushort)(LeftStripIndex), scrollfake, false));

            }

            // The old custom controller's strips and the main window's custom bindings are cleared
            // before the new layer is built and attached. The custom swap windows are then set to
            // match whether the swap view is shown.
            if (stripnumber > 0)
            {
                CustomStripController?.ClearStrips(Top_Canvascustom, Middle_Canvascustom, Bottom_Canvascustom);
                CustomStripController = null;

                this.myMainDmSurfaceWindow.ClearCustomLayer();

                this.CustomStripController = new StripController(this.myMainDmSurfaceWindow, this.Top_Canvascustom, this.Middle_Canvascustom,
                   this.Bottom_Canvascustom, CustomLayer, CustomName);
                this.myMainDmSurfaceWindow.AttachControltoCustomLayer(CustomLayer);
                SwapWindowCustomUpdate(myMainDmSurfaceWindow.SwapIsShown, 1, 2);
            }
            else
            {
                CustomStripController?.ClearStrips(Top_Canvascustom, Middle_Canvascustom, Bottom_Canvascustom);
                CustomStripController = null;

                this.myMainDmSurfaceWindow.ClearCustomLayer();
            }
        }

        /// <summary>
        /// Removes one cached layer by name after clearing its strips; names not in the cache are
        /// ignored.
        /// </summary>
        public void DeleteLayerCache(string LayerName)
        {
            if (CustomLayerCaches.ContainsKey(LayerName))
            {
                CustomLayerCaches.TryGetValue(LayerName, out StripController temp);
                temp.ClearCanvasStrips(Top_Canvascustom, Middle_Canvascustom, Bottom_Canvascustom);
                temp = null;
                CustomLayerCaches.Remove(LayerName);
            }
        }

        /// <summary>
        /// Drops cached layers whose name no longer appears in any layer file. Each file in the
        /// user-defined layers folder is read whole, parsed as XML, and the Name attribute of its
        /// root is collected. A file that is not XML makes XDocument.Parse throw, and a root with
        /// no Name attribute throws on .Value. This method only prunes the cache and never adds to
        /// it.
        /// </summary>
        public void UpdateLayerCache()
        {
            var files = Directory.EnumerateFiles(LorroFen.EcoProp.GalritraUserDefinedLayers);
            string ConfigFile = String.Empty;
            StripController temp;

            List<string> layerNames_newest = new List<string>();

            foreach (string item in files)
            {
                using (StreamReader sr = new StreamReader(item))
                {
                    ConfigFile = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }

                string filename = XDocument.Parse(ConfigFile).Root.Attribute("Name").Value;

                layerNames_newest.Add(filename);
            }

            // Loops over a copy of the keys, because removing from a Dictionary while enumerating
            // its Keys throws.
            foreach (string nme in new List<string>(CustomLayerCaches.Keys))
            {
                if (!layerNames_newest.Exists(x => x == nme))
                {
                    CustomLayerCaches.TryGetValue(nme, out temp);
                    temp.ClearCanvasStrips(Top_Canvascustom, Middle_Canvascustom, Bottom_Canvascustom);
                    temp = null;
                    CustomLayerCaches.Remove(nme);
                }
            }
        }

        /// <summary>
        /// Set in strips but stored and returned in pixels: setting 3 with 120-pixel slots makes
        /// the getter return 360. On the left side, the main layer is indented by the offset, its
        /// grid stays 1920 wide, and the custom bar sits at offset - 2. On the right side, the
        /// custom layer starts at 1920 - offset, the main grid shrinks to that width, and the bar
        /// sits at 1920 - offset - 2 (1558 for 360). A zero offset puts the bar at -4 on either
        /// side.
        /// </summary>
        private int AddedStripOffsett
        {
            get
            {
                return m_offset;
            }
            set
            {
                m_offset = value * BaseObject.ChannelSlotWidth;

                if (CustomOnLeftSide)
                {
                    LayerMargin_Value = new Thickness(m_offset, 0, 0, 0);

                    if (m_offset == 0)
                    {
                        CustomBar.Margin = new Thickness(-4, 0, 0, 0);
                    }
                    else
                    {
                        CustomBar.Margin = new Thickness(m_offset - 2, 0, 0, 0);
                    }

                    LayerGridWidth_Value = 1920;
                    CustomLayerMargin_Value = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    CustomLayerMargin_Value = new Thickness(1920 - m_offset, 0, 0, 0);

                    if (m_offset == 0)
                    {
                        CustomBar.Margin = new Thickness(-4, 0, 0, 0);
                    }
                    else
                    {
                        CustomBar.Margin = new Thickness(1920 - m_offset - 2, 0, 0, 0);
                    }

                    LayerGridWidth_Value = 1920 - m_offset;
                    LayerMargin_Value = new Thickness(0, 0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Pixel width of the custom layer; it is written only through AddedStripOffsett.
        /// </summary>
        private int m_offset;

        List<LayerLibItem.Libitem> CurrentCustomLayer;

        private Thickness LayerMargin_Value
        {
            get
            {
                return (Thickness)GetValue(LayerMargin_Property);
            }
            set
            {
                SetValue(LayerMargin_Property, value);
            }
        }

        private Thickness CustomLayerMargin_Value
        {
            get
            {
                return (Thickness)GetValue(CustomLayerMargin_Property);
            }
            set
            {
                SetValue(CustomLayerMargin_Property, value);
            }
        }

        private int LayerGridWidth_Value
        {
            get
            {
                return (int)GetValue(LayerGridWidth_Property);
            }
            set
            {
                SetValue(LayerGridWidth_Property, value);
            }
        }

        public float LayerHeight_Value
        {
            get
            {
                return (float)GetValue(LayerHeight_Property);
            }
            set
            {
                SetValue(LayerHeight_Property, value);

            }
        }

        /// <summary>
        /// Handles a right-button release on the middle canvas, hooked to its preview event in the
        /// constructor. It reports mouse-up to the layer controller on a background task.
        /// </summary>
        private void MiddleCanvas_RightButtonUp (Object sender, MouseButtonEventArgs e)
        {
            Task.Factory.StartNew(
                () =>
                this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));

        }

        /// <summary>
        /// These flag and offset setters raise PropertyChanged with the property's name so that
        /// bound views update.
        /// </summary>
        public bool ChangeBusLeftToRight
        {
            get
            {
                return this.changeBusLeftToRight;
            }

            set
            {
                this.changeBusLeftToRight = value;
                this.NotifyUpdate("ChangeBusLeftToRight");
            }
        }

        public bool ChangeBusRightToLeft
        {
            get
            {
                return this.changeBusRightToLeft;
            }

            set
            {
                this.changeBusRightToLeft = value;
                this.NotifyUpdate("ChangeBusRightToLeft");
            }
        }

        public bool ChangeInputGainLeftToRight
        {
            get
            {
                return this.changeInputGainLeftToRight;
            }

            set
            {
                this.changeInputGainLeftToRight = value;
                this.NotifyUpdate("ChangeInputGainLeftToRight");
            }
        }

        public bool ChangeInputGainRightToLeft
        {
            get
            {
                return this.changeInputGainRightToLeft;
            }

            set
            {
                this.changeInputGainRightToLeft = value;
                this.NotifyUpdate("ChangeInputGainRightToLeft");
            }
        }

        /// <summary>
        /// The width setters clamp negative values to 0 and, unlike the offset setters, raise no
        /// PropertyChanged.
        /// </summary>
        public int LeftBusWndWidth
        {
            get
            {
                return this.leftBusWndWidth;
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                this.leftBusWndWidth = value;
            }
        }

        public int LeftInputGainWndWidth
        {
            get
            {
                return this.leftInputGainWndWidth;
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                this.leftInputGainWndWidth = value;
            }
        }

        public int LeftWndBusOffset
        {
            get
            {
                return this.leftWndBusOffset;
            }

            set
            {
                this.leftWndBusOffset = value;
                this.NotifyUpdate("LeftWndBusOffset");
            }
        }

        public int LeftWndInputGainOffset
        {
            get
            {
                return this.leftWndInputGainOffset;
            }

            set
            {
                this.leftWndInputGainOffset = value;
                this.NotifyUpdate("LeftWndInputGainOffset");
            }
        }

        public int LeftWndOffset
        {
            get
            {
                return this.leftWndOffset;
            }

            set
            {
                this.leftWndOffset = value;
                this.NotifyUpdate("LeftWndOffset");
            }
        }

        public int OutputBuses_Left_LeftOffset
        {
            get
            {
                return this.outputBuses_Left_LeftOffset;
            }

            set
            {
                this.outputBuses_Left_LeftOffset = value;
                this.NotifyUpdate("OutputBuses_Left_LeftOffset");
            }
        }

        public int OutputBuses_Right_LeftOffset
        {
            get
            {
                return this.outputBuses_Right_LeftOffset;
            }

            set
            {
                this.outputBuses_Right_LeftOffset = value;
                this.NotifyUpdate("OutputBuses_Right_LeftOffset");
            }
        }

        public int OutputBuses_Width
        {
            get
            {
                return this.outputBuses_Width;
            }

            set
            {
                this.outputBuses_Width = value;
                this.NotifyUpdate("OutputBuses_Width");
            }
        }

        public int OutputTrim_Left_LeftOffset
        {
            get
            {
                return this.outputTrim_Left_LeftOffset;
            }

            set
            {
                this.outputTrim_Left_LeftOffset = value;
                this.NotifyUpdate("OutputTrim_Left_LeftOffset");
            }
        }

        public bool BusNameUpdated
        {
            get
            {
                return this.busNameUpdated;
            }

            set
            {
                this.busNameUpdated = value;
                this.NotifyUpdate("BusNameUpdated");
            }
        }

        public int OutputTrim_Right_LeftOffset
        {
            get
            {
                return this.outputTrim_Right_LeftOffset;
            }

            set
            {
                this.outputTrim_Right_LeftOffset = value;
                this.NotifyUpdate("OutputTrim_Right_LeftOffset");
            }
        }

        public int OutputTrim_Width
        {
            get
            {
                return this.outputTrim_Width;
            }

            set
            {
                this.outputTrim_Width = value;
                this.NotifyUpdate("OutputTrim_Width");
            }
        }

        public int RightBusWndWidth
        {
            get
            {
                return this.rightBusWndWidth;
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                this.rightBusWndWidth = value;
            }
        }

        public int RightInputGainWndWidth
        {
            get
            {
                return this.rightInputGainWndWidth;
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                this.rightInputGainWndWidth = value;
            }
        }

        public int RightWndBusOffset
        {
            get
            {
                return this.rightWndBusOffset;
            }

            set
            {
                this.rightWndBusOffset = value;
                this.NotifyUpdate("RightWndBusOffset");
            }
        }

        public int RightWndInputGainOffset
        {
            get
            {
                return this.rightWndInputGainOffset;
            }

            set
            {
                this.rightWndInputGainOffset = value;
                this.NotifyUpdate("RightWndInputGainOffset");
            }
        }

        /// <summary>
        /// RightWndOffset both clamps negative values to 0 and raises PropertyChanged.
        /// </summary>
        public int RightWndOffset
        {
            get
            {
                return this.rightWndOffset;
            }

            set
            {
                if (value < 0)
                {
                    value = 0;
                }

                this.rightWndOffset = value;
                this.NotifyUpdate("RightWndOffset");
            }
        }

        /// <summary>
        /// Closes whichever of input strip ii's EQ, dynamics and pan pop-outs are open. Each one is
        /// checked before closing, so a strip with none open is left untouched.
        /// </summary>
        public void CloseOpenedControlsInInputChannelStrip(int ii)
        {
            if (this.myStripController.SingleTopControl(ii).EQSectionWndExists)
            {
                this.myStripController.SingleTopControl(ii).CloseSingleEQWnd();
            }

            if (this.myStripController.SingleTopControl(ii).DynamicsWndExists)
            {
                this.myStripController.SingleTopControl(ii).CloseDynamicsWnd();
            }

            if (this.myStripController.SingleBottomControl(ii).PanLeftRightWndExists)
            {
                this.myStripController.SingleBottomControl(ii).ClosePanLeftRightWnd();
            }
        }

        /// <summary>
        /// Output-strip version of the method above, with different tests. Dynamics are closed
        /// whenever output dynamics are shown at all, and the bus window whenever either matrix
        /// extend window exists. The pan window is closed whenever OutPutExtWindow.Data is not
        /// 0xFF. None of these tests look at the strip itself.
        /// </summary>
        public void CloseOpenedControlsInOutputChannelStrip(int ii)
        {
            if (this.myStripController.SingleTopControlOutput(ii).EQSectionWndExists)
            {
                this.myStripController.SingleTopControlOutput(ii).CloseSingleEQWnd();
            }

            if (this.myMainDmSurfaceWindow.LayerController.DynamicsIsShown_OutputChannels)
            {
                this.myStripController.SingleTopControlOutput(ii).CloseDynamicsWnd();
            }

            if (this.myMainDmSurfaceWindow.matrixextendwnd_left != null || this.myMainDmSurfaceWindow.matrixextendwnd_right != null)
            {
                this.myStripController.SingleMiddleControlOutput(ii).CloseBusWnd();
            }

            if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data != 0xFF)
            {
                this.myStripController.SingleBottomControlOutput(ii).CloseOutputPanWnd();
            }
        }
        /// <summary>
        /// Closes pop-outs on every custom-layer strip. The strip count is AddedStripOffsett /
        /// ChannelSlotWidth, for example 360 / 120 = 3. Each strip's type comes from
        /// CurrentCustomLayer, so that list must hold at least that many items. Strip types other
        /// than input and output channel are skipped.
        /// </summary>
        public void CloseOpenCustomLayerWnds()
        {
            for (int chan = 0; chan < AddedStripOffsett / BaseObject.ChannelSlotWidth; chan++)
            {
                LayerLibItem.Libitem.Types currentControlType = CurrentCustomLayer[chan].Type;
                switch (currentControlType)
                {
                    case LayerLibItem.Libitem.Types.InputChannel:
                        if (CustomStripController.SingleTopControl(chan).EQSectionWndExists)
                        {
                            CustomStripController.SingleTopControl(chan).CloseSingleEQWnd();
                        }

                        if (CustomStripController.SingleTopControl(chan).DynamicsWndExists)
                        {
                            CustomStripController.SingleTopControl(chan).CloseDynamicsWnd();
                        }

                        if (CustomStripController.SingleBottomControl(chan).PanLeftRightWndExists)
                        {
                            CustomStripController.SingleBottomControl(chan).ClosePanLeftRightWnd();
                        }
                        break;
                    case LayerLibItem.Libitem.Types.OutputChannel:
                        if (CustomStripController.SingleTopControlOutputCUSTOM(chan).EQSectionWndExists)
                        {
                            CustomStripController.SingleTopControlOutputCUSTOM(chan).CloseSingleEQWnd();
                        }

                        if (myMainDmSurfaceWindow.LayerController.DynamicsIsShown_OutputChannels)
                        {
                            CustomStripController.SingleTopControlOutputCUSTOM(chan).CloseDynamicsWnd();
                        }

                        if (myMainDmSurfaceWindow.matrixextendwnd_left != null || myMainDmSurfaceWindow.matrixextendwnd_right != null)
                        {
                            CustomStripController.SingleMiddleControlOutputCUSTOM(chan).CloseBusWnd();
                        }

                        if (myMainDmSurfaceWindow.OutPutExtWindow.Data != 0xFF)
                        {
                            CustomStripController.SingleBottomControlOutputCUSTOM(chan).CloseOutputPanWnd();
                        }

                        // Output trim windows are closed on their own dispatchers, so this works
                        // from any thread. With several output strips, the IsShown check makes
                        // every pass after the first do nothing.
                        if (myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true)
                        {
                            myMainDmSurfaceWindow.outputtrimwnd_left.Dispatcher.Invoke(

                                            new Action(() =>
                                            {
                                                myMainDmSurfaceWindow.outputtrimwnd_left.IsShown = false;
                                                myMainDmSurfaceWindow.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
                                            }));
                        }

                        if (myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true)
                        {
                            myMainDmSurfaceWindow.outputtrimwnd_right.Dispatcher.Invoke(

                                            new Action(() =>
                                            {
                                                myMainDmSurfaceWindow.outputtrimwnd_right.IsShown = false;
                                                myMainDmSurfaceWindow.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
                                            }));
                        }

                        break;

                }

            }

        }
        /// <summary>
        /// Queues MoveToChannel on this window's dispatcher and returns at once, so it can be
        /// called from background threads.
        /// </summary>
        public void layerMoveToChannel(int channelindex, bool inputchannels, bool animation)
        {
            this.Dispatcher.BeginInvoke(new UpdateChannelStatus(this.MoveToChannel), new object[] { channelindex, inputchannels, animation });
        }

        /// <summary>
        /// Slides the two swap windows in (Top animated to 0 and 1102) or out (to -500 and 1500)
        /// over 0.2 s and records the state on the main window. It then does the same for the
        /// custom swap windows.
        /// </summary>
        public void SwapWindowUpdate(bool goIn, int typetop, int typebottom)
        {
            if (goIn)
            {
                this.myMainDmSurfaceWindow.UpdateSwapShown(true);
                myMainDmSurfaceWindow.topswapwnd.ControlType = typetop;
                DoubleAnimation myAnim = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainDmSurfaceWindow.topswapwnd.BeginAnimation(Window.TopProperty, myAnim);
                myMainDmSurfaceWindow.bottomswapwnd.ControlType = typebottom;

                myAnim = new DoubleAnimation(1102, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainDmSurfaceWindow.bottomswapwnd.BeginAnimation(Window.TopProperty, myAnim);
                
            }
            else
            {
                this.myMainDmSurfaceWindow.UpdateSwapShown(false);
                DoubleAnimation myAnim = new DoubleAnimation(-500, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainDmSurfaceWindow.topswapwnd.BeginAnimation(Window.TopProperty, myAnim);
                myAnim = new DoubleAnimation(1500, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainDmSurfaceWindow.bottomswapwnd.BeginAnimation(Window.TopProperty, myAnim);
            }

            SwapWindowCustomUpdate(goIn, typetop, typebottom);

        }

        /// <summary>
        /// Acts only when ScreenOffsett is positive. Sliding out also sets both custom control
        /// types to -1.
        /// </summary>
        private void SwapWindowCustomUpdate(bool goIn, int typetop, int typebottom)
        {
            if (myMainDmSurfaceWindow.ScreenOffsett > 0)
            {
                if (goIn)
                {
                    myMainDmSurfaceWindow.topswapwndCustom.ControlTypeCustom = typetop;
                    DoubleAnimation myAnim = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
                    myMainDmSurfaceWindow.topswapwndCustom.BeginAnimation(Window.TopProperty, myAnim);
                    myMainDmSurfaceWindow.bottomswapwndCustom.ControlTypeCustom = typebottom;
                    myAnim = new DoubleAnimation(1102, new Duration(TimeSpan.FromSeconds(0.2)));
                    myMainDmSurfaceWindow.bottomswapwndCustom.BeginAnimation(Window.TopProperty, myAnim);

                }
                else
                {
                    myMainDmSurfaceWindow.topswapwndCustom.ControlTypeCustom = -1;
                    DoubleAnimation myAnim = new DoubleAnimation(-500, new Duration(TimeSpan.FromSeconds(0.2)));
                    myMainDmSurfaceWindow.topswapwndCustom.BeginAnimation(Window.TopProperty, myAnim);
                    myMainDmSurfaceWindow.bottomswapwndCustom.ControlTypeCustom = -1;
                    myAnim = new DoubleAnimation(1500, new Duration(TimeSpan.FromSeconds(0.2)));
                    myMainDmSurfaceWindow.bottomswapwndCustom.BeginAnimation(Window.TopProperty, myAnim);
                }
            }
        }

        /// <summary>
        /// Pans the frame so that strip channelindex of the chosen half sits at the left edge. For
        /// inputs, X = -(width * channelindex): channel 8 with 120-pixel slots gives -960 and
        /// LeftStripIndex 8. For outputs, X also skips every input slot: channel 2 with 64 inputs
        /// gives -(240 + 7680) = -7920 and LeftStripIndex 66. Windows of the other half are closed
        /// when the previous LeftStripIndex was on that side.
        /// </summary>
        public void MoveToChannel(int channelindex, bool inputchannels, bool animation)
        {
            // A new transform that starts at the last settled X leaves any running pan animation
            // behind on the old one.
            this.mainframeTranslateTransform = new TranslateTransform { X = this.xoffsetbackup };

            this.mainframe.RenderTransform = this.mainframeTranslateTransform;

            if (inputchannels)
            {
                if (animation == true)
                {
                    this.myAnimation.From = this.mainframeTranslateTransform.X;
                    this.myAnimation.To = -(Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex);
                    this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(50));
                    this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);
                }

                // Sets the base value to the same target the animation ends at, so the frame stays
                // there when no animation is used.
                this.mainframeTranslateTransform.X = -(Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex);

                // Checked before LeftStripIndex is overwritten, so the test sees the previous
                // half.
                if (this.LeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels)
                {
                    this.MoveOutOfViewWindowsInOutputChannels();
                    for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        this.CloseOpenedControlsInOutputChannelStrip(i);
                    }
                }


                this.LeftStripIndex = channelindex;
                this.OldLeftStripIndex = this.LeftStripIndex;


                // Runs after LeftStripIndex is updated, since pan windows are placed relative to
                // it.
                this.UpdatexPositionofPanLeftRightControl();
                this.GridOffsetX = this.mainframeTranslateTransform.X;
                this.xoffsetbackup = (int)this.GridOffsetX;
            }
            else
            {
                if (animation == true)
                {
                    this.myAnimation.From = this.mainframeTranslateTransform.X;
                    this.myAnimation.To = -(Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex) - (Galritra.Objects.BaseObject.ChannelSlotWidth * Galritra.Objects.BaseObject.MaxInputChannels);
                    this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(20));
                    this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);
                }

                this.mainframeTranslateTransform.X = -(Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex) - (Galritra.Objects.BaseObject.ChannelSlotWidth * Galritra.Objects.BaseObject.MaxInputChannels);

                this.GridOffsetX = this.mainframeTranslateTransform.X;
                this.xoffsetbackup = (int)this.GridOffsetX;

                // Same order as the input branch: the old index decides whether the input windows
                // must close.
                if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels)
                {
                    this.MoveOutOfViewWindows();
                    for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
                    {
                        this.CloseOpenedControlsInInputChannelStrip(i);
                    }
                }

                // This method reads LayerController.CurrentOutputStripIndex, not LeftStripIndex,
                // so calling it before the index update gives the same result.
                this.UpdatexPositionofPanLeftRightControlOutput();
                this.LeftStripIndex = channelindex + Galritra.Objects.BaseObject.MaxInputChannels;
                this.OldLeftStripIndex = this.LeftStripIndex;
            }
        }

        /// <summary>
        /// Closes the strip pop-outs of the half now shown. It then moves every input and output
        /// extended window away and closes the custom layer's pop-outs.
        /// </summary>
        public void MoveTOTALLY_ALL_InputWindows()
        {
            if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels)
            {
                for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
                {
                    this.CloseOpenedControlsInInputChannelStrip(i);
                }
            }
            else
            {
                for (int ii = 0; ii < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; ii++)
                {
                    this.CloseOpenedControlsInOutputChannelStrip(ii);
                }

                this.MoveOutOfViewWindowsInOutputChannels();
            }

            this.MoveOutOfViewWindows();
            this.MoveOutOfViewWindowsInOutputChannels();
            CloseOpenCustomLayerWnds();

        }

        /// <summary>
        /// Handles each input strip that has an open pan window. A strip left of LeftStripIndex, or
        /// 16 or more strips right of it, has its window closed, and the scan stops there.
        /// Otherwise the window moves to (i - LeftStripIndex) * width - 8; for example, strip 10
        /// with LeftStripIndex 8 and 120-pixel slots gives 232.
        /// </summary>
        private void UpdatexPositionofPanLeftRightControl()
        {
            for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
            {
                BottomControls ctrl = this.myMainDmSurfaceWindow.MyMultiChannelWindow.myStripController.SingleBottomControl(i);

                if (ctrl.PanLeftRightWndExists)
                {
                    if (i < this.LeftStripIndex)
                    {
                        ctrl.ClosePanLeftRightWnd();
                        return;
                    }
                    else if (i >= this.LeftStripIndex + 16)
                    {
                        ctrl.ClosePanLeftRightWnd();
                        return;
                    }
                    else
                    {
                        ctrl.UpdateXPositionOfPanLeftRight(((i - this.LeftStripIndex) * BaseObject.ChannelSlotWidth) - 8);
                    }
                }
            }
        }

        /// <summary>
        /// Whenever OutPutExtWindow.Data is not 0xFF, it is used as the output strip index of the
        /// open pan window. The window is closed if that index is below CurrentOutputStripIndex or
        /// more than 16 above it. Otherwise it is moved to line up with that index.
        /// </summary>
        private void UpdatexPositionofPanLeftRightControlOutput()
        {
            if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data != 0xFF)
            {
                BottomControlsOutputChannels ctrl = this.myMainDmSurfaceWindow.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(this.myMainDmSurfaceWindow.OutPutExtWindow.Data);
                if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data < ctrl.myMainSurfaceDm.LayerController.CurrentOutputStripIndex)
                {
                    ctrl.CloseOutputPanWnd();
                }
                else if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data > ctrl.myMainSurfaceDm.LayerController.CurrentOutputStripIndex + 16)
                {
                    ctrl.CloseOutputPanWnd();
                }
                else
                {
                    ctrl.UpdatePanLeftRightToSelectedIndex(this.myMainDmSurfaceWindow.OutPutExtWindow.Data);
                }
            }
        }
        private void mainframe_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void mainframe_MouseMove(object sender, MouseEventArgs e)
        {
           
        }

        private void mainframe_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        /// <summary>
        /// Starts a middle-canvas gesture. It resets both transforms so the frame sits at the last
        /// settled X, marks the drag active with no direction yet, records the start point, and
        /// reports mouse-down to the layer controller.
        /// </summary>
        private void Middle_Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.AllowSelect = true;
            this.mainframeTranslateTransform = new TranslateTransform { X = this.xoffsetbackup, Y = 0 };
            this.mainframe.RenderTransform = this.mainframeTranslateTransform;
            this.middlecanvasTranslateTransform = new TranslateTransform { Y = 0, X = 0 };
            this.Middle_Canvas.RenderTransform = this.middlecanvasTranslateTransform;

            this.middlemousedown = true;
            this.dirset = false;
            this.MouseStartPosition = new Point();
            this.MouseStartPosition = e.GetPosition(this.Mouseposition);

            Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(true));
        }

        /// <summary>
        /// An active top drag is ended first. While scrolling is locked, the move is ignored and
        /// AllowSelect stays as the press left it. The first move fixes the direction. Each later
        /// horizontal move pans the frame by the pointer offset from GridOffsetX: a drag of +50
        /// from -960 puts X at -910. LeftStripIndex is set to -1 so the release works it out again.
        /// Vertical drags move nothing.
        /// </summary>
        private void Middle_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.topmousedown)
            {
                this.Top_MouseUp();
            }

            if (this.myMainDmSurfaceWindow.IsScrollLocked)
            {
                return;
            }

            this.AllowSelect = false;

            if (this.middlemousedown)
            {
                this.MouseEndPosition = e.GetPosition(this.Mouseposition);

                this.Xoffset = this.MouseEndPosition.X - this.MouseStartPosition.X;
                this.Yoffset = this.MouseEndPosition.Y - this.MouseStartPosition.Y;

                if (this.dirset)
                {
                    this.AllowScrollMainFrame = true;

                    if (this.horiz)
                    {
                        this.mainframeTranslateTransform.X = (1 * this.Xoffset) + this.GridOffsetX;
                        this.ScrollHorizontal = true;
                        this.LeftStripIndex = -1;
                    }
                    else
                    {
                        this.ScrollHorizontal = false;
                        return;
                    }
                }
                else
                {
                    this.dirset = true;
                    if (Math.Abs(this.Xoffset) > Math.Abs(this.Yoffset))
                    {
                        this.horiz = true;

                    }
                    else
                    {
                        this.horiz = false;

                    }
                }

                this.AllowSelect = false;
            }
        }

        private void Middle_Canvas_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from bubbling further.
            e.Handled = true;
            this.Middle_CanvasMouseUP_Action();
        }
        
        /// <summary>
        /// Finishes a middle drag and snaps the frame. If no drag direction was chosen, it returns
        /// right after clearing middlemousedown, which skips the AllowSelect reset and the mouse-up
        /// report at the end.
        /// </summary>
        private void Middle_CanvasMouseUP_Action()
        {
            this.middlemousedown = false;

            // The custom layer takes width from the main view, so the frame may pan that many
            // pixels further left.
            double RightScrollLimit = BaseObject.RightScrollLimit - AddedStripOffsett;

            if (!this.AllowScrollMainFrame)
            {
                return;
            }

            if (this.ScrollHorizontal)
            {
                // Stores the dragged X as the new base before snapping.
                this.GridOffsetX = this.mainframeTranslateTransform.X;
            }
            else
            {
                this.GridOffsetY = this.mainframeTranslateTransform.Y;
            }

            this.dirset = false;
            this.Xoffset = 0;
            this.Yoffset = 0;

            if (this.ScrollHorizontal)
            {
                // Drag to the right: X is truncated toward zero to a whole slot, capped at 0. For
                // example, X = -1000 with 120-pixel slots gives -8 * 120 = -960.
                if (this.MouseEndPosition.X - this.MouseStartPosition.X > 0)
                {
                    int temp = ((int)(this.mainframeTranslateTransform.X / Galritra.Objects.BaseObject.ChannelSlotWidth)) * Galritra.Objects.BaseObject.ChannelSlotWidth;

                    if (temp > 0)
                    {
                        temp = 0;
                    }

                    this.ScrollTarget = temp;
                }
                else
                {
                    // Drag to the left, or no net X change: the target is one slot past the
                    // truncated slot, floored at RightScrollLimit. X = -1000 gives (-8 - 1) * 120
                    // = -1080, and an exact -960 also moves on to -1080.
                    int temp = (((int)(this.mainframeTranslateTransform.X / Galritra.Objects.BaseObject.ChannelSlotWidth) - 1) * Galritra.Objects.BaseObject.ChannelSlotWidth);

                    if (RightScrollLimit > temp)
                    {
                        temp = (int)RightScrollLimit;
                    }

                    this.ScrollTarget = temp;
                }
                
                // A target that would show inputs and outputs together snaps to the nearer side,
                // split at CentreOfMultiChannelSlots. With 64 inputs, 16 visible, centre 8,
                // 120-pixel slots and no custom layer, the band is -7680 < X < -5760. A target of
                // -7200 is at or below -6720, so it snaps to -7680, the first output. A target of
                // -6000 snaps to -5760, which shows the last 16 inputs.
                if (this.ScrollTarget > (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) && this.ScrollTarget < (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.NumberOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth) - AddedStripOffsett)
                {
                    if (this.ScrollTarget > (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) && this.ScrollTarget <= (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.CentreOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth))
                    {
                        this.ScrollTarget = -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth);
                    }

                    // Cannot fire after the step above has snapped to the first output, because
                    // that value fails this step's first test.
                    if (this.ScrollTarget > (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) && this.ScrollTarget > (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.CentreOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth))
                    {
                        this.ScrollTarget = (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.NumberOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth) - AddedStripOffsett;
                    }
                }

                // Animates to the target over 100 ms and stores it as the settled offset for the
                // next drag and for MoveToChannel.
                if (this.ScrollHorizontal)
                {
                    this.myAnimation.From = this.mainframeTranslateTransform.X;
                    this.myAnimation.To = this.ScrollTarget;
                    this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
                    this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);

                    this.mainframeTranslateTransform.X = this.ScrollTarget;

                    this.GridOffsetX = this.mainframeTranslateTransform.X;
                    this.xoffsetbackup = (int)this.GridOffsetX;
                }

                // Runs only after a horizontal drag, which set LeftStripIndex to -1. The new index
                // is the number of slots panned; for example, -7680 / 120 = 64.
                if (this.LeftStripIndex < 0)
                {
                    this.LeftStripIndex = Math.Abs(this.ScrollTarget / Galritra.Objects.BaseObject.ChannelSlotWidth);

                    if (this.OldLeftStripIndex != this.LeftStripIndex)
                    {
                        // Crossing from inputs to outputs closes every input strip's pop-outs and
                        // the input extended windows; crossing the other way closes the output
                        // ones.
                        if (this.OldLeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels && this.LeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels)
                        {
                            for (int i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
                            {
                                this.CloseOpenedControlsInInputChannelStrip(i);
                            }

                            this.MoveOutOfViewWindows();
                        }

                        if (this.OldLeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels && this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels)
                        {
                            for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                            {
                                this.CloseOpenedControlsInOutputChannelStrip(i);
                            }

                            this.MoveOutOfViewWindowsInOutputChannels();
                        }

                        this.OldLeftStripIndex = this.LeftStripIndex;

                        if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels)
                        {
                            this.UpdatexPositionofPanLeftRightControl();
                        }
                        else
                        {
                            // On the output side the layer controller also gets the index counted
                            // from the first output slot.
                            this.myMainDmSurfaceWindow.LayerController.CurrentOutputStripIndex = (ushort)(this.LeftStripIndex - Galritra.Objects.BaseObject.MaxInputChannels);
                            this.UpdatexPositionofPanLeftRightControlOutput();
                        }

                        // The byte cast keeps only the low eight bits, so indices above 255 wrap
                        // around.
                        byte leftStripIndex = (byte)this.LeftStripIndex;

                        // Sends the new index as switch data through a SpoofSwitch built on the
                        // layer controller; Data is set before SpoofData and SendSpoof are called.
                        SpoofSwitch spoofedData = new SpoofSwitch(this.myMainDmSurfaceWindow.LayerController);

                        spoofedData.SetServer(this.myMainDmSurfaceWindow.LayerController.Handle, (ushort)18, this.myMainDmSurfaceWindow.Handle);
                        spoofedData.Data = leftStripIndex;
                        spoofedData.SpoofData();
                        spoofedData.SendSpoof();
                    }
                }
            }

            // Re-enables selection and ends scroll mode, then reports mouse-up off the UI thread.
            this.AllowSelect = true;
            this.AllowScrollMainFrame = false;

            Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
        }

        /// <summary>
        /// Closes the input-side extended windows: the input gain and bus windows on both sides,
        /// plus the cp, recall-safe and cue ripple windows. The cp and recall-safe windows are
        /// handled only when their IsInput is set. Those two and the cue ripple window are animated
        /// up to Top -1500 over 0.15 s and marked hidden; select mode is deactivated for the cp and
        /// recall-safe windows. Null windows are skipped.
        /// </summary>
        public void MoveOutOfViewWindows()
        {
            // One animation instance is applied to every window that slides out.
            DoubleAnimation myAnim = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds((0.15))));

            if (this.myMainDmSurfaceWindow.inputgainwnd_left?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.inputgainwnd_left.IsShown = false;
                this.myMainDmSurfaceWindow.inputgainwnd_left.CloseInputGainExtendedWnd();
            }

            if (this.myMainDmSurfaceWindow.inputgainwnd_right?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.inputgainwnd_right.IsShown = false;
                this.myMainDmSurfaceWindow.inputgainwnd_right.CloseInputGainExtendedWnd();
            }

            if (this.myMainDmSurfaceWindow.busextendwnd_left?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.busextendwnd_left.IsShown = false;
                this.myMainDmSurfaceWindow.busextendwnd_left.CloseBusExtendedWnd();
            }

            if (this.myMainDmSurfaceWindow.busextendwnd_right?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.busextendwnd_right.IsShown = false;
                this.myMainDmSurfaceWindow.busextendwnd_right.CloseBusExtendedWnd();
            }

            if (this.myMainDmSurfaceWindow.cpwnd?.IsShown == true)
            {
                if (this.myMainDmSurfaceWindow.cpwnd?.IsInput == true)
                {
                    this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                    this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, myAnim);
                    this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
                }
            }

            if (this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, myAnim);

                this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
            }

            if (this.myMainDmSurfaceWindow.RecallSafeWnd?.IsShown == true)
            {
                if (this.myMainDmSurfaceWindow.RecallSafeWnd?.IsInput == true)
                {
                    this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                    this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, myAnim);
                    this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
                }
            }
        }

        /// <summary>
        /// Output-side version of MoveOutOfViewWindows. The trim windows close on their own
        /// dispatchers, and the GEQ and socket-assign windows are handed to the layer and
        /// socket-assign controllers. The cp, cue ripple and recall-safe windows are used here
        /// without null checks, so they must exist when this runs.
        /// </summary>
        public void MoveOutOfViewWindowsInOutputChannels()
        {
            DoubleAnimation myAnim = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds((0.15))));

            if (this.myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.outputtrimwnd_left.Dispatcher.Invoke(

                                     new Action(() =>
                                     {
                                         this.myMainDmSurfaceWindow.outputtrimwnd_left.IsShown = false;
                                         this.myMainDmSurfaceWindow.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
                                     }));
            }


            if (this.myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.outputtrimwnd_right.Dispatcher.Invoke(

                                     new Action(() =>
                                     {
                                         this.myMainDmSurfaceWindow.outputtrimwnd_right.IsShown = false;
                                         this.myMainDmSurfaceWindow.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
                                     }));
            }

            // While the GEQ window is shown, LayerProcessor(25) is called instead of closing the
            // window here.
            if (this.myMainDmSurfaceWindow.GEQExtendedWnd?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.LayerController.LayerProcessor(25);
            }

            if (this.myMainDmSurfaceWindow.SocketAssignController?.SocketAssignWnd?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.SocketAssignController.ShowSocketAssign(false, BaseObject.SocketSourceType.Input, false, false, this, true, true, true, 0);
            }

            if (this.myMainDmSurfaceWindow.cpwnd.IsShown && !this.myMainDmSurfaceWindow.cpwnd.IsInput)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
            }

            if (this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown && !this.myMainDmSurfaceWindow.cpwnd.IsInput)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
            }


            if (this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown && !this.myMainDmSurfaceWindow.RecallSafeWnd.IsInput)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
            }
        }


        /// <summary>
        /// Like MoveOutOfViewWindowsInOutputChannels, but it leaves the GEQ and socket-assign
        /// windows alone. It only slides the trim windows off screen, without closing them or
        /// clearing IsShown. It also closes every output strip's pop-outs.
        /// </summary>
        public void MoveOutOfViewWindowsInOutputChannelsNonGEQwindows()
        {
            DoubleAnimation myAnim = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds((0.15))));

            if (this.myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.outputtrimwnd_left.BeginAnimation(Window.TopProperty, myAnim);
            }

            if (this.myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true)
            {
                this.myMainDmSurfaceWindow.outputtrimwnd_right.BeginAnimation(Window.TopProperty, myAnim);
            }

            if (this.myMainDmSurfaceWindow.cpwnd?.IsShown == true && this.myMainDmSurfaceWindow.cpwnd?.IsInput == false)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
            }

            if (this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsShown == true && this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsInput == false)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
            }

            if (this.myMainDmSurfaceWindow.RecallSafeWnd?.IsShown == true && this.myMainDmSurfaceWindow.RecallSafeWnd?.IsInput == false)
            {
                this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
                this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, myAnim);
                this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
            }

            for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
            {
                this.CloseOpenedControlsInOutputChannelStrip(i);
            }
        }
        /// <summary>
        /// Raises PropertyChanged for the named property when anyone is subscribed.
        /// </summary>
        public void NotifyUpdate(string fieldName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void OnMiltiChannelLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void OnMultiChannelInitialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a top-canvas gesture. The press is always recorded and reported as mouse-down. A
        /// press right of CentralScreenWidth returns before topmousedown is set, so no drag is
        /// tracked, and its release only resets AllowTopSelect and reports mouse-up.
        /// </summary>
        private void Top_Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TopMouseStartPosition = new Point();
            TopMouseStartPosition = e.GetPosition(this.TopMouseposition);

            this.AllowTopSelect = true;

            Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(true));

            if (TopMouseStartPosition.X > BaseObject.CentralScreenWidth)
            {
                return;
            }

            this.topmousedown = true;
            this.topdirectionset = false;
            this.topMovingUp = true;
            this.LastTopDirection = 0;

        }

        public bool AllowTopSelect = true;

        /// <summary>
        /// Moving over the top canvas ends any middle drag. The first move of a top drag picks
        /// horizontal or vertical. On later vertical moves the new vertical offset is compared with
        /// the last: last 30 and now 20 gives a change of 10, which counts as upward, and an
        /// unchanged offset keeps the previous direction. Horizontal top drags are only flagged.
        /// </summary>
        private void Top_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.middlemousedown)
            {
                this.Middle_CanvasMouseUP_Action();
                Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
            }

            this.AllowTopSelect = false;
            if (this.topmousedown)
            {
                this.TopMouseEndPosition = e.GetPosition(this.TopMouseposition);

                this.Xoffsettop = this.TopMouseEndPosition.X - this.TopMouseStartPosition.X;
                this.Yoffsettop = this.TopMouseEndPosition.Y - this.TopMouseStartPosition.Y;

                if (this.topdirectionset)
                {
                    this.AllowScrollMainFrame = true;

                    if (!this.tophorizontal)
                    {
                        // Both offsets are truncated to int before subtracting, so a change
                        // smaller than a pixel can count as no change.
                        this.topdirectionchange = (int)this.LastTopDirection - (int)this.Yoffsettop;
                        if (this.topdirectionchange > 0)
                        {
                            this.topMovingUp = true;
                        }
                        else if (this.topdirectionchange < 0)
                        {
                            this.topMovingUp = false;
                        }

                        this.LastTopDirection = this.Yoffsettop;

                    }
                }
                else
                {
                    this.topdirectionset = true;
                    if (Math.Abs(this.Xoffsettop) > Math.Abs(this.Yoffsettop))
                    {
                        this.tophorizontal = true;
                    }
                    else
                    {
                        this.tophorizontal = false;
                    }
                }
            }
        }

        private void Top_Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Top_MouseUp();
        }

        /// <summary>
        /// Ends a top drag and is shared by the button-up handler and middle-canvas moves. If the
        /// drag's last vertical motion was downward, it sets the TopCanvasDown switch state
        /// variable to 0 and notifies its subscribers. The map must contain that ID; otherwise the
        /// cast value is null and .Data throws.
        /// </summary>
        private void Top_MouseUp()
        {
            if (this.topmousedown)
            {
                this.topmousedown = false;
                if (!this.topMovingUp)
                {
                    StateVars sv;
                    this.myMainDmSurfaceWindow.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.TopCanvasDown, out sv);
                    ((StateVarsSwitch)sv).Data = 0;
                    sv.NotifySubscriber();
                }
            }

            this.AllowTopSelect = true;
            Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
        }

        /// <summary>
        /// Moving over the bottom canvas during a middle drag finishes the drag.
        /// Middle_CanvasMouseUP_Action may already have reported mouse-up, so a second report can
        /// follow.
        /// </summary>
        private void Bottom_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.middlemousedown)
            {
                this.Middle_CanvasMouseUP_Action();
                Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
            }
        }

        /// <summary>
        /// Finishes a middle drag the same way Bottom_Canvas_MouseMove does.
        /// </summary>
        private void MiddleCanvasMouseEventHandler(object sender, MouseEventArgs e)
        {
            if (this.middlemousedown)
            {
                this.Middle_CanvasMouseUP_Action();
                Task.Factory.StartNew(
                    () =>
                    this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
            }
        }

        /// <summary>
        /// Marks key events handled so they go no further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        public void VCACustomButton(int number)
        {
           

        }
    }
}
