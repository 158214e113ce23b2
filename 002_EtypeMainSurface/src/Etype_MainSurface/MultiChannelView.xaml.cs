/*
 * Shows the console's channel strips on top, middle and bottom canvases inside a frame that
 * scrolls sideways through a TranslateTransform, and can place a user-built custom layer to the
 * left or right of the main layer. Dragging the middle canvas moves the frame live. On release the
 * offset snaps to whole channel slots, LeftStripIndex is worked out from it, pop-up windows of the
 * side left behind (inputs or outputs) are closed, and the new index is sent through a
 * SpoofSwitch. Press and release state goes to LayerController on thread-pool tasks, so that work
 * runs after the handlers return. Width and offset properties raise PropertyChanged for bindings,
 * and the constructor must finish before any layer or scroll method runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Etype_MainSurface {
  public partial class MultiChannelView : Window, INotifyPropertyChanged {
    // Values for a custom layer
    public static readonly DependencyProperty LayerMargin_Property = DependencyProperty.Register("LayerMargin_Value", typeof(Thickness), typeof(MultiChannelView));
    /// <summary>
    /// Left margin of the custom layer grid, written only by the AddedStripOffsett setter.
    /// </summary>
    public static readonly DependencyProperty CustomLayerMargin_Property = DependencyProperty.Register("CustomLayerMargin_Value", typeof(Thickness), typeof(MultiChannelView));
    /// <summary>
    /// Width of the main layer grid in pixels: 1920 when the custom layer is on the left, or 1920
    /// minus the custom width when it is on the right.
    /// </summary>
    public static readonly DependencyProperty LayerGridWidth_Property = DependencyProperty.Register("LayerGridWidth_Value", typeof(int), typeof(MultiChannelView));
    public static readonly DependencyProperty LayerHeight_Property = DependencyProperty.Register("LayerHeight_Value", typeof(float), typeof(MultiChannelView)); //Full main layer height is set in xml
    /// <summary>
    /// Also reset to true when a middle press starts and at the end of a release that scrolled.
    /// </summary>
    public bool AllowSelect = true; // Used for the middle canvas. When we drag it we temporarily set this to false so a nested bitebutton won't activate when we let go.
    public bool AllowVerticalMovement = false;
    /// <summary>
    /// Recreated on each middle press and in MoveToChannel, with X seeded from xoffsetbackup, so an
    /// animation held on the old transform cannot mask the direct X writes made while dragging.
    /// </summary>
    public TranslateTransform mainframeTranslateTransform;
    public TranslateTransform myCentreMoveTransform;
    public MainSurfaceDm myMainDmSurfaceWindow;
    public StripController myStripController;
    public StripController CustomStripController;
    /// <summary>
    /// Chosen on the first move of a middle drag by comparing |dx| with |dy|. Only a horizontal
    /// drag moves the frame.
    /// </summary>
    public bool horiz = true;
    /// <summary>
    /// Leftmost visible slot across the combined range, with inputs first; values of
    /// MaxInputChannels or more mean the output side is in view. A horizontal drag sets it to -1 so
    /// the release knows to work it out again from the snapped target.
    /// </summary>
    public int LeftStripIndex = 0;
    /// <summary>
    /// True from middle press until Middle_CanvasMouseUP_Action. The top and bottom canvas handlers
    /// read it to end a drag that wandered off the middle canvas.
    /// </summary>
    public bool middlemousedown = false;

    private FGQClass fgq_class;
    private TranslateTransform middlecanvasTranslateTransform;
    private Point MouseEndPosition;
    private Point MouseStartPosition;
    private TranslateTransform myCentreMoveTransform2;
    private TransformGroup myCentreTransformGroup;
    private TransformGroup myCentreTransformGroup2;
    private TranslateTransform myTopBottomMoveTransform2;
    private TransformGroup myTopBottonTransformGroup2;
    /// <summary>
    /// Snapped frame X in pixels chosen on release. It is never positive, and it is a whole number
    /// of slot widths unless it was clamped to a limit.
    /// </summary>
    private int ScrollTarget;
    /// <summary>
    /// Drag deltas since MouseStartPosition, worked out on every middle-canvas move.
    /// </summary>
    private double Xoffset;
    private double Yoffset;
    /// <summary>
    /// Top canvas drag state. It is kept apart from the middle drag state, and each drag ends the
    /// other when the pointer moves onto its canvas.
    /// </summary>
    private bool topmousedown = false;
    private Point TopMouseEndPosition;
    private Point TopMouseStartPosition;
    private double Xoffsettop;
    private double Yoffsettop;
    private bool tophorizontal = true;
    private bool topdirectionset = false;
    /// <summary>
    /// Vertical top-drag offset seen on the previous move, used to tell upward from downward
    /// motion.
    /// </summary>
    private double LastTopDirection;
    private UIElement TopMouseposition = null;
    private int topdirectionchange = 0;
    /// <summary>
    /// True when the latest vertical top-drag motion went up, meaning Y decreased. It starts true
    /// on each press, so a release with no vertical motion does nothing.
    /// </summary>
    private bool topMovingUp = false;
    public bool AllowTopSelect = true;
    /// <summary>
    /// Items of the custom layer in slot order. CloseOpenCustomLayerWnds indexes it by slot number
    /// up to the custom slot count.
    /// </summary>
    private List<LorroFen.LayerLibItem.Libitem> CurrentCustomLayer;
    /// <summary>
    /// Shared by MoveToChannel and the release snap. Each use resets From, To and Duration before
    /// starting it.
    /// </summary>
    public DoubleAnimation myAnimation = new DoubleAnimation();
    /// <summary>
    /// Last committed strip index, compared with the new one to detect a move from inputs to
    /// outputs or back.
    /// </summary>
    public int OldLeftStripIndex = 0;
    public bool vertical = false;
    public int VerticalStripIndex = 0;
    /// <summary>
    /// Becomes true once a drag has chosen a direction. When it is false at release, the press
    /// counts as a click and no snapping happens.
    /// </summary>
    private bool AllowScrollMainFrame = false;
    /// <summary>
    /// False until the first move after a middle press has fixed the drag axis.
    /// </summary>
    private bool dirset = false;
    private readonly double endofinputchannels = 0;
    /// <summary>
    /// Frame X committed at the last snap or jump. During a horizontal drag the live X is this plus
    /// the drag delta.
    /// </summary>
    private double GridOffsetX = 0;
    private double GridOffsetY = 0;
    /// <summary>
    /// Each translate below is wrapped in its own TransformGroup by the constructor.
    /// </summary>
    private TranslateTransform myCentreMoveTransform1 = new TranslateTransform();
    private TransformGroup myCentreTransformGroup1 = new TransformGroup();
    private TranslateTransform myTopBottomMoveTransform = new TranslateTransform();
    private TranslateTransform myTopBottomMoveTransform1 = new TranslateTransform();
    private TransformGroup myTopBottonTransformGroup = new TransformGroup();
    private TransformGroup myTopBottonTransformGroup1 = new TransformGroup();

    public MultiChannelView(MainSurfaceDm mainDmWind) {

      // Must come first, because the lines below touch XAML elements such as Multilayergrid,
      // Middle_Canvas and the canvases, and the AddedStripOffsett setter writes CustomBar.Margin.
      this.InitializeComponent();
      this.myMainDmSurfaceWindow = mainDmWind;
      this.endofinputchannels = 0;

      // Only this console type pushes the layer grid down by the notification bar height.
      if (Galritra.Objects.BaseObject.DALRIVIK_Consoletype == Galritra.Objects.BaseObject.eDALRIVIK_ConsoleType.Mixsurface_1218_R)
        this.Multilayergrid.Margin = new System.Windows.Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

      // Subscribe with a named method rather than a lambda
      this.Middle_Canvas.PreviewMouseRightButtonUp += this.MiddleCanvas_RightButtonUp;

      //setup fgq
      this.fgq_class = new FGQClass(20.555, 20, 1022, false, 600, 0, 128, false, 2000, 0, 128, false, 15000, 0-16, 128, false);// Y2 should be -16
      // Called before the slot counts below are read from BaseObject.
      Galritra.Objects.BaseObject.GetConsoleSize();
      Galritra.Objects.BaseObject.DisplayableInputSlots = Galritra.Objects.BaseObject.MaxInputChannels;
      // The output side spans output channels, mix channels and extra slots. Outputs follow
      // inputs, so StartOfOutputSlots equals the input count.
      Galritra.Objects.BaseObject.DisplayableOutputSlots = Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels+  Galritra.Objects.BaseObject.NumberOfExtraSlots;
      Galritra.Objects.BaseObject.StartOfOutputSlots = Galritra.Objects.BaseObject.MaxInputChannels;
      // Most negative frame X allowed, which puts the last full page of slots in view. For
      // example, with 48 input and 40 output slots, 16 visible slots and a 120-pixel slot width,
      // it is -(88-16)*120 = -8640.
      Galritra.Objects.BaseObject.RightScrollLimit = (0 - ((Galritra.Objects.BaseObject.DisplayableInputSlots + Galritra.Objects.BaseObject.DisplayableOutputSlots) - Galritra.Objects.BaseObject.NumberOfMultiChannelSlots) * Galritra.Objects.BaseObject.ChannelSlotWidth);
      // The main controller builds strips for every displayable input and output slot onto the
      // three main canvases.
      this.myStripController = new StripController(this.myMainDmSurfaceWindow, this.Top_Canvas, this.Middle_Canvas, this.Bottom_Canvas, Galritra.Objects.BaseObject.DisplayableInputSlots + Galritra.Objects.BaseObject.DisplayableOutputSlots, Galritra.Objects.BaseObject.DisplayableInputSlots, Galritra.Objects.BaseObject.DisplayableOutputSlots, Galritra.Objects.BaseObject.StartOfInputSlots, Galritra.Objects.BaseObject.DisplayableInputSlots);

      // Pixel X just past the last input strip, one slot width beyond MaxInputChannels slots.
      this.endofinputchannels = (double)(Galritra.Objects.BaseObject.MaxInputChannels) * Galritra.Objects.BaseObject.ChannelSlotWidth + (Galritra.Objects.BaseObject.ChannelSlotWidth);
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

      // Initialize custom layer values to zero - we will have no custom layer at start
      this.AddedStripOffsett = 0;

    }

    /// <summary>
    /// Raised through NotifyUpdate by the bindable offset and width properties below.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPreviewMouseDown(object sender, MouseButtonEventArgs e) {
      System.Console.WriteLine("Clicked!!");
    }
    #region Layer Methods

    // Puts the user defined layer in position
    public void SetStripOffsett(int stripnumber, bool onLeftSide, List<LorroFen.LayerLibItem.Libitem> CustomLayer, string CustomName, bool Redraw = true) {
      // Must be set before AddedStripOffsett, whose setter reads it to pick the side.
      this.CustomOnLeftSide = onLeftSide;
      this.AddedStripOffsett = stripnumber;
      var scrollfake = false;
      this.CurrentCustomLayer = CustomLayer;
      // Clamps the index to the last full page of all slots. An index inside the partial page that
      // straddles the input/output boundary is pulled back to the last full input page. For
      // example, with 48 inputs and 16 visible slots, index 40 becomes 32.
      if (this.LeftStripIndex > (Galritra.Objects.BaseObject.MaxInputChannels + Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels+ Galritra.Objects.BaseObject.NumberOfExtraSlots - Galritra.Objects.BaseObject.NumberOfMultiChannelSlots)) {
        this.LeftStripIndex = (Galritra.Objects.BaseObject.MaxInputChannels + Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots - Galritra.Objects.BaseObject.NumberOfMultiChannelSlots);
      } else if (this.LeftStripIndex < (Galritra.Objects.BaseObject.MaxInputChannels) && this.LeftStripIndex > (Galritra.Objects.BaseObject.MaxInputChannels - Galritra.Objects.BaseObject.NumberOfMultiChannelSlots)) {
        this.LeftStripIndex = (Galritra.Objects.BaseObject.MaxInputChannels - Galritra.Objects.BaseObject.NumberOfMultiChannelSlots);
      }
      // Change the layerindex or redraw the strips
      if (Redraw) { Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.processInputIndexChange((ushort)this.LeftStripIndex, scrollfake, true)); } else { Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.processInputIndexChange((ushort)this.LeftStripIndex, scrollfake, false)); }
      // A positive slot count builds a fresh custom layer. The old controller's strips are cleared
      // from the custom canvases first so the canvases never hold both sets.
      if (stripnumber > 0) {
        this.CustomStripController?.ClearStrips(this.Top_Canvascustom, this.Middle_Canvascustom, this.Bottom_Canvascustom);
        this.CustomStripController = null;
        this.myMainDmSurfaceWindow.ClearCustomLayer();
        this.CustomStripController = new StripController(this.myMainDmSurfaceWindow, this.Top_Canvascustom, this.Middle_Canvascustom, this.Bottom_Canvascustom, CustomLayer, CustomName);
        this.myMainDmSurfaceWindow.AttachControltoCustomLayer(CustomLayer);
        // Passes the current swap-shown state, so the custom swap windows follow the main ones,
        // with top type 1 and bottom type 2.
        SwapWindowCustomUpdate(this.myMainDmSurfaceWindow.SwapIsShown, 1, 2);
      } else {
        // Zero or a negative count removes the custom layer entirely.
        this.CustomStripController?.ClearStrips(this.Top_Canvascustom, this.Middle_Canvascustom, this.Bottom_Canvascustom);
        this.CustomStripController = null;
        this.myMainDmSurfaceWindow.ClearCustomLayer();
      }

    }

    // Cache of custom layer strip controllers, keyed by layer name.
    private Dictionary<string, StripController> CustomLayerCaches = new Dictionary<string, StripController>();

    /// <summary>
    /// Does nothing for an unknown name. Otherwise it clears that cached controller's strips from
    /// the custom canvases and drops the entry.
    /// </summary>
    public void DeleteLayerCache(string LayerName) {
      if (this.CustomLayerCaches.ContainsKey(LayerName)) {
        StripController controller;
        this.CustomLayerCaches.TryGetValue(LayerName, out controller);
        controller.ClearCanvasStrips(this.Top_Canvascustom, this.Middle_Canvascustom, this.Bottom_Canvascustom);
        controller = null;
        this.CustomLayerCaches.Remove(LayerName);
      }
    }

    // Clears up any layer caches whose layer file no longer exists.
    public void UpdateLayerCache() {
      // Collects the root Name attribute of every file in the user layers folder, then drops each
      // cached controller whose key is not among them. Every file must hold well-formed XML with a
      // Name attribute on its root, or Parse or .Value throws before any entry is removed.
      var files = System.IO.Directory.EnumerateFiles(LorroFen.EcoProp.GalritraUserDefinedLayers);
      var xmlLayer_TOT = string.Empty;
      StripController controller;
      List<string> Layers = new List<string>();
      foreach (string file in files) {

        using (System.IO.StreamReader reader = new System.IO.StreamReader(file)) {
          xmlLayer_TOT = reader.ReadToEnd();
          reader.Close();
          reader.Dispose();
        }
        System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(xmlLayer_TOT);
        string name = doc.Root.Attribute("Name").Value;
        Layers.Add(name);
      }

      // Iterates over a copy of the keys because entries are removed inside the loop, and changing
      // a Dictionary while enumerating its live key collection throws.
      foreach (var name in this.CustomLayerCaches.Keys.ToList()) {
        // An exact, case-sensitive name match keeps the cache entry.
        if (!Layers.Exists(x => x == name)) {
          //Not found, delete cache!
          this.CustomLayerCaches.TryGetValue(name, out controller);
          controller.ClearCanvasStrips(this.Top_Canvascustom, this.Middle_Canvascustom, this.Bottom_Canvascustom);
          controller = null;
          this.CustomLayerCaches.Remove(name);
        }
      }
    }

    /// <summary>
    /// Left null, so GetPosition reports coordinates relative to the window root rather than the
    /// translated frame, which keeps drag deltas from shifting as the frame moves.
    /// </summary>
    private UIElement Mouseposition = null;

    // Controls the positioning of the custom layer.
    private int AddedStripOffsett {
      get {
        return this.m_offset;
      }

      set {
        this.m_offset = value * Galritra.Objects.BaseObject.ChannelSlotWidth;
        if (this.CustomOnLeftSide) {
          this.LayerMargin_Value = new Thickness(this.m_offset, 0, 0, 0);
          // With no custom width the bar sits at -4. Otherwise it sits 2 pixels left of the layer
          // edge.
          if (this.m_offset == 0)
            this.CustomBar.Margin = new Thickness(-4, 0, 0, 0);
          else
            this.CustomBar.Margin = new Thickness(this.m_offset - 2, 0, 0, 0);
          this.LayerGridWidth_Value = 1920;
          this.CustomLayerMargin_Value = new Thickness(0, 0, 0, 0);
        } else {
          // On the right side the custom layer starts where the narrowed main grid ends.
          this.CustomLayerMargin_Value = new Thickness(1920 - this.m_offset, 0, 0, 0);
          if (this.m_offset == 0)
            this.CustomBar.Margin = new Thickness(-4, 0, 0, 0);
          else
            this.CustomBar.Margin = new Thickness(1920 - this.m_offset - 2, 0, 0, 0);
          this.LayerGridWidth_Value = (int)(1920 - this.m_offset);
          this.LayerMargin_Value = new Thickness(0, 0, 0, 0);

        }
      }
    }

    // main layer offset values
    private System.Windows.Thickness LayerMargin_Value {
      get {
        return (System.Windows.Thickness)this.GetValue(LayerMargin_Property);
      }

      set {
        this.SetValue(LayerMargin_Property, value);
      }
    }

    // custom layer values
    private System.Windows.Thickness CustomLayerMargin_Value {
      get {
        return (System.Windows.Thickness)this.GetValue(CustomLayerMargin_Property);
      }

      set {
        this.SetValue(CustomLayerMargin_Property, value);
      }
    }

    /// <summary>
    /// An int dependency property with no default metadata, so it reads 0 until the constructor's
    /// AddedStripOffsett write sets it.
    /// </summary>
    private int LayerGridWidth_Value {
      get {
        return (int)this.GetValue(LayerGridWidth_Property);
      }

      set {
        this.SetValue(LayerGridWidth_Property, value);
      }
    }

    // Top level height. Is Not Used.
    public float LayerHeight_Value {
      get {
        return (float)this.GetValue(LayerHeight_Property);
      }

      set {
        this.SetValue(LayerHeight_Property, value);
      }
    }

    #endregion

    /// <summary>
    /// Tells LayerController on a background task that the pointer is no longer pressed.
    /// </summary>
    private void MiddleCanvas_RightButtonUp(object sender, MouseButtonEventArgs e) {
      Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
    }

    /// <summary>
    /// Each flag setter below stores the value and raises PropertyChanged with its own name, even
    /// when the value is unchanged.
    /// </summary>
    public bool ChangeBusLeftToRight {
      get { return this.changeBusLeftToRight; }
      set {
        this.changeBusLeftToRight = value;
        this.NotifyUpdate("ChangeBusLeftToRight");
      }
    }

    public bool ChangeBusRightToLeft {
      get { return this.changeBusRightToLeft; }
      set {
        this.changeBusRightToLeft = value;
        this.NotifyUpdate("ChangeBusRightToLeft");
      }
    }

    public bool ChangeInputGainLeftToRight {
      get { return this.changeInputGainLeftToRight; }
      set {
        this.changeInputGainLeftToRight = value;
        this.NotifyUpdate("ChangeInputGainLeftToRight");
      }
    }

    public bool ChangeInputGainRightToLeft {
      get { return this.changeInputGainRightToLeft; }
      set {
        this.changeInputGainRightToLeft = value;
        this.NotifyUpdate("ChangeInputGainRightToLeft");
      }
    }

    /// <summary>
    /// Negative widths are clamped to 0. Unlike the offset properties, the width setters raise no
    /// PropertyChanged.
    /// </summary>
    public int LeftBusWndWidth {
      get { return this.leftBusWndWidth; }
      set {
        if (value < 0)
          value = 0;
        this.leftBusWndWidth = value;
      }
    }

    public int LeftInputGainWndWidth {
      get { return this.leftInputGainWndWidth; }
      set {
        if (value < 0)
          value = 0;
        this.leftInputGainWndWidth = value;
      }
    }

    public int LeftWndBusOffset {
      get { return this.leftWndBusOffset; }
      set {
        this.leftWndBusOffset = value;
        this.NotifyUpdate("LeftWndBusOffset");
      }
    }

    public int LeftWndInputGainOffset {
      get { return this.leftWndInputGainOffset; }
      set {
        this.leftWndInputGainOffset = value;
        this.NotifyUpdate("LeftWndInputGainOffset");
      }
    }

    public int LeftWndOffset {
      get { return this.leftWndOffset; }
      set {
        this.leftWndOffset = value;
        this.NotifyUpdate("LeftWndOffset");
      }
    }

    public int OutputBuses_Left_LeftOffset {
      get { return this.outputBuses_Left_LeftOffset; }
      set {
        this.outputBuses_Left_LeftOffset = value;
        this.NotifyUpdate("OutputBuses_Left_LeftOffset");
      }
    }

    public int OutputBuses_Right_LeftOffset {
      get { return this.outputBuses_Right_LeftOffset; }
      set {
        this.outputBuses_Right_LeftOffset = value;
        this.NotifyUpdate("OutputBuses_Right_LeftOffset");
      }
    }

    public int OutputBuses_Width {
      get { return this.outputBuses_Width; }
      set {
        this.outputBuses_Width = value;
        this.NotifyUpdate("OutputBuses_Width");
      }
    }

    public int OutputTrim_Left_LeftOffset {
      get { return this.outputTrim_Left_LeftOffset; }
      set {
        this.outputTrim_Left_LeftOffset = value;
        this.NotifyUpdate("OutputTrim_Left_LeftOffset");
      }
    }
    /// <summary>
    /// Setting it, to any value, raises BusNameUpdated for bindings.
    /// </summary>
    private bool busNameUpdated = false;
    public bool BusNameUpdated {
      get { return this.busNameUpdated; }
      set {
        this.busNameUpdated = value; 
        this.NotifyUpdate("BusNameUpdated");
      }

    }

    public int OutputTrim_Right_LeftOffset {
      get { return this.outputTrim_Right_LeftOffset; }
      set {
        this.outputTrim_Right_LeftOffset = value;
        this.NotifyUpdate("OutputTrim_Right_LeftOffset");
      }
    }
    public int OutputTrim_Width {
      get { return this.outputTrim_Width; }
      set {
        this.outputTrim_Width = value;
        this.NotifyUpdate("OutputTrim_Width");
      }
    }

    public int RightBusWndWidth {
      get { return this.rightBusWndWidth; }
      set {
        if (value < 0)
          value = 0;
        this.rightBusWndWidth = value;
      }
    }

    public int RightInputGainWndWidth {
      get { return this.rightInputGainWndWidth; }
      set {
        if (value < 0)
          value = 0;
        this.rightInputGainWndWidth = value;
      }
    }

    public int RightWndBusOffset {
      get { return this.rightWndBusOffset; }
      set {
        this.rightWndBusOffset = value;
        this.NotifyUpdate("RightWndBusOffset");
      }
    }

    public int RightWndInputGainOffset {
      get { return this.rightWndInputGainOffset; }
      set {
        this.rightWndInputGainOffset = value;
        this.NotifyUpdate("RightWndInputGainOffset");
      }
    }

    /// <summary>
    /// Unlike the other offsets, this one is clamped to 0 before it is stored and announced.
    /// </summary>
    public int RightWndOffset {
      get { return this.rightWndOffset; }
      set {
        if (value < 0) value = 0;
        this.rightWndOffset = value;
        this.NotifyUpdate("RightWndOffset");
      }
    }

    /// <summary>
    /// Takes an input strip index from 0 to MaxInputChannels - 1 and closes its EQ, dynamics and
    /// pan windows, each only if its own flag says it exists.
    /// </summary>
    public void CloseOpenedControlsInInputChannelStrip(int ii) {
      if (this.myStripController.SingleTopControl(ii).EQSectionWndExists)
        this.myStripController.SingleTopControl(ii).CloseSingleEQWnd();
      if (this.myStripController.SingleTopControl(ii).DynamicsWndExists)
        this.myStripController.SingleTopControl(ii).CloseDynamicsWnd();
      if (this.myStripController.SingleBottomControl(ii).PanLeftRightWndExists)
        this.myStripController.SingleBottomControl(ii).ClosePanLeftRightWnd();
    }

    /// <summary>
    /// Takes an output-side index. EQ is checked per strip, but dynamics, bus and pan close on
    /// shared flags: output dynamics shown, either matrix extend window present, and
    /// OutPutExtWindow.Data not 255.
    /// </summary>
    public void CloseOpenedControlsInOutputChannelStrip(int ii) {
      if (this.myStripController.SingleTopControlOutput(ii).EQSectionWndExists)
        this.myStripController.SingleTopControlOutput(ii).CloseSingleEQWnd();
      if (this.myMainDmSurfaceWindow.LayerController.DynamicsIsShown_OutputChannels)
        this.myStripController.SingleTopControlOutput(ii).CloseDynamicsWnd();
      if (this.myMainDmSurfaceWindow.matrixextendwnd_left != null ||
          this.myMainDmSurfaceWindow.matrixextendwnd_right != null)
        this.myStripController.SingleMiddleControlOutput(ii).CloseBusWnd();
      if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data != 255) //if one panwindow open, close
        this.myStripController.SingleBottomControlOutput(ii).CloseOutputPanWnd();
    }


    /// <summary>
    /// Loops once per custom slot, the pixel offset divided by the slot width, so with no custom
    /// layer nothing runs. CurrentCustomLayer must hold at least that many items. The index is a
    /// custom-layer slot, looked up through CustomStripController's per-slot accessors.
    /// </summary>
    public void CloseOpenCustomLayerWnds() {
      for (var ii = 0; ii < (this.AddedStripOffsett / Galritra.Objects.BaseObject.ChannelSlotWidth); ii++) {
        switch (this.CurrentCustomLayer[ii].Type) {
          case LorroFen.LayerLibItem.Libitem.Types.InputChannel:
            if (this.CustomStripController.SingleTopControl(ii).EQSectionWndExists)
              this.CustomStripController.SingleTopControl(ii).CloseSingleEQWnd();
            if (this.CustomStripController.SingleTopControl(ii).DynamicsWndExists)
              this.CustomStripController.SingleTopControl(ii).CloseDynamicsWnd();
            if (this.CustomStripController.SingleBottomControl(ii).PanLeftRightWndExists)
              this.CustomStripController.SingleBottomControl(ii).ClosePanLeftRightWnd();
            break;
          case LorroFen.LayerLibItem.Libitem.Types.OutputChannel:
            if (this.CustomStripController.SingleTopControlOutputCUSTOM(ii).EQSectionWndExists)
              this.CustomStripController.SingleTopControlOutputCUSTOM(ii).CloseSingleEQWnd();
            if (this.myMainDmSurfaceWindow.LayerController.DynamicsIsShown_OutputChannels)
              this.CustomStripController.SingleTopControlOutputCUSTOM(ii).CloseDynamicsWnd();
            if (this.myMainDmSurfaceWindow.matrixextendwnd_left != null ||
                this.myMainDmSurfaceWindow.matrixextendwnd_right != null)
              this.CustomStripController.SingleMiddleControlOutputCUSTOM(ii).CloseBusWnd();
            if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data != 255) //if one panwindow open, close
              this.CustomStripController.SingleBottomControlOutputCUSTOM(ii).CloseOutputPanWnd();
            // Invoke runs on the trim window's own dispatcher and blocks until it finishes, so the
            // window is hidden and closed before the loop goes on.
            if (this.myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true)
              this.myMainDmSurfaceWindow.outputtrimwnd_left.Dispatcher.Invoke(delegate {
                this.myMainDmSurfaceWindow.outputtrimwnd_left.IsShown = false;
                this.myMainDmSurfaceWindow.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
              });
            if (this.myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true)
              this.myMainDmSurfaceWindow.outputtrimwnd_right.Dispatcher.Invoke(delegate {
                this.myMainDmSurfaceWindow.outputtrimwnd_right.IsShown = false;
                this.myMainDmSurfaceWindow.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
              });
            break;
          // VCA, monitor and empty slots have no pop-up windows to close here.
          case LorroFen.LayerLibItem.Libitem.Types.VCASetup:
            break;
          case LorroFen.LayerLibItem.Libitem.Types.Monitor:
            break;
          case LorroFen.LayerLibItem.Libitem.Types.Empty:
            break;
        }
      }
    }


    private delegate void UpdateChannelStatus(int channelindex, bool inputchannels, bool anim);
    public delegate void UpdateScreenStatus(int channelindex, bool inputchannels, bool anim);
    private delegate void UpdateScrollStatus(System.Windows.Controls.Canvas cRectangle);
    /// <summary>
    /// Queues MoveToChannel on this window's dispatcher and returns at once, so it can be called
    /// from threads other than the UI thread.
    /// </summary>
    public void layerMoveToChannel(int channelindex, bool inputchannels, Boolean animation) {
      this.Dispatcher.BeginInvoke(new UpdateChannelStatus(this.MoveToChannel), new object[] { channelindex, inputchannels, animation });
    }

    /// <summary>
    /// Going in slides the top swap window to Top 0 and the bottom one to 1102 over 0.2 s, after
    /// setting their control types. Going out slides them to -500 and 1500 and leaves the types as
    /// they are. The custom swap windows follow in either case.
    /// </summary>
    public void SwapWindowUpdate(bool goIn, int typetop, int typebottom) {
      if (goIn) {
        this.myMainDmSurfaceWindow.UpdateSwapShown(true);
        this.myMainDmSurfaceWindow.topswapwnd.ControlType = typetop;
        DoubleAnimation da = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
        this.myMainDmSurfaceWindow.topswapwnd.BeginAnimation(Window.TopProperty, da);
        this.myMainDmSurfaceWindow.bottomswapwnd.ControlType = typebottom;
        da = new DoubleAnimation(1102, new Duration(TimeSpan.FromSeconds(0.2)));
        this.myMainDmSurfaceWindow.bottomswapwnd.BeginAnimation(Window.TopProperty, da);
      } else {
        this.myMainDmSurfaceWindow.UpdateSwapShown(false);

        DoubleAnimation da1 = new DoubleAnimation(-500, new Duration(TimeSpan.FromSeconds(0.2)));
        this.myMainDmSurfaceWindow.topswapwnd.BeginAnimation(Window.TopProperty, da1);
        da1 = new DoubleAnimation(1500, new Duration(TimeSpan.FromSeconds(0.2)));
        this.myMainDmSurfaceWindow.bottomswapwnd.BeginAnimation(Window.TopProperty, da1);
      }
      SwapWindowCustomUpdate(goIn, typetop, typebottom);
    }

    /// <summary>
    /// Acts only while the main window reports ScreenOffsett above 0. Hiding also resets both
    /// custom control types to -1.
    /// </summary>
    private void SwapWindowCustomUpdate(bool goIn, int typetop, int typebottom) {
      if (this.myMainDmSurfaceWindow.ScreenOffsett > 0) {
        if (goIn) {
          this.myMainDmSurfaceWindow.topswapwndCustom.ControlTypeCustom = typetop;
          DoubleAnimation da = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));
          this.myMainDmSurfaceWindow.topswapwndCustom.BeginAnimation(Window.TopProperty, da);
          this.myMainDmSurfaceWindow.bottomswapwndCustom.ControlTypeCustom = typebottom;
          da = new DoubleAnimation(1102, new Duration(TimeSpan.FromSeconds(0.2)));
          this.myMainDmSurfaceWindow.bottomswapwndCustom.BeginAnimation(Window.TopProperty, da);
        } else {
          this.myMainDmSurfaceWindow.topswapwndCustom.ControlTypeCustom = -1;
          DoubleAnimation da1 = new DoubleAnimation(-500, new Duration(TimeSpan.FromSeconds(0.2)));
          this.myMainDmSurfaceWindow.topswapwndCustom.BeginAnimation(Window.TopProperty, da1);
          this.myMainDmSurfaceWindow.bottomswapwndCustom.ControlTypeCustom = -1;
          da1 = new DoubleAnimation(1500, new Duration(TimeSpan.FromSeconds(0.2)));
          this.myMainDmSurfaceWindow.bottomswapwndCustom.BeginAnimation(Window.TopProperty, da1);
        }
      }
    }

    /// <summary>
    /// channelindex counts from the start of its own side. For outputs the frame moves past every
    /// input slot as well: with a 120-pixel slot width and 48 inputs, output 2 gives X = -240 -
    /// 5760 = -6000 and LeftStripIndex 50. The side-crossing checks read LeftStripIndex before it
    /// is overwritten.
    /// </summary>
    public void MoveToChannel(int channelindex, bool inputchannels, bool animation) {
      this.mainframeTranslateTransform = new TranslateTransform() { X = this.xoffsetbackup };
      this.mainframe.RenderTransform = this.mainframeTranslateTransform;
      if (inputchannels) {
        // While animating, the animated value outranks the base X and holds at To when done. To
        // equals the base X set next, so the frame ends in the same place with or without
        // animation.
        if (animation) {
          this.myAnimation.From = this.mainframeTranslateTransform.X;
          this.myAnimation.To = (0 - Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex);
          this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(50));
          this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);
        }
        this.mainframeTranslateTransform.X = (0 - Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex);
        // Coming from the output side, every output strip's pop-ups and the output extended
        // windows are closed.
        if (this.LeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels) {
          this.MoveOutOfViewWindowsInOutputChannels();
          for (var ii = 0; ii < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots; ii++) {
            this.CloseOpenedControlsInOutputChannelStrip(ii);
          }
        }
        this.LeftStripIndex = channelindex;
        this.OldLeftStripIndex = this.LeftStripIndex;
        // Must follow the LeftStripIndex update, because the pan window position is measured from
        // it.
        this.UpdatexPositionofPanLeftRightControl();
        this.GridOffsetX = this.mainframeTranslateTransform.X;
        // Stored for the next transform, which is seeded from it. The int cast rounds toward zero.
        this.xoffsetbackup = (int)this.GridOffsetX;
      } else {
        if (animation) {
          this.myAnimation.From = this.mainframeTranslateTransform.X;
          this.myAnimation.To = (0 - (Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex) - (Galritra.Objects.BaseObject.ChannelSlotWidth * Galritra.Objects.BaseObject.MaxInputChannels));
          this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(20));
          this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);
        }
        this.mainframeTranslateTransform.X = (0 - (Galritra.Objects.BaseObject.ChannelSlotWidth * channelindex) - (Galritra.Objects.BaseObject.ChannelSlotWidth * Galritra.Objects.BaseObject.MaxInputChannels));
        this.GridOffsetX = this.mainframeTranslateTransform.X;
        this.xoffsetbackup = (int)this.GridOffsetX;
        // Coming from the input side, every input strip's pop-ups and the input extended windows
        // are closed.
        if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels) {
          this.MoveOutOfViewWindows();
          for (var ii = 0; ii < Galritra.Objects.BaseObject.MaxInputChannels; ii++) {
            this.CloseOpenedControlsInInputChannelStrip(ii);
          }
        }
        // Reads LayerController.CurrentOutputStripIndex rather than LeftStripIndex, so it can run
        // before the index update.
        this.UpdatexPositionofPanLeftRightControlOutput();
        this.LeftStripIndex = channelindex + Galritra.Objects.BaseObject.MaxInputChannels;
        this.OldLeftStripIndex = this.LeftStripIndex;
      }
    }

    /// <summary>
    /// Closes the strip pop-ups of whichever side is in view, then sends both input and output
    /// extended windows away, then the custom layer's windows.
    /// </summary>
    public void MoveTOTALLY_ALL_InputWindows() {
      if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels) {
        for (var ii = 0; ii < Galritra.Objects.BaseObject.MaxInputChannels; ii++) {
          this.CloseOpenedControlsInInputChannelStrip(ii);
        }
      } else {
        for (var ii = 0; ii < (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); ii++) {
          this.CloseOpenedControlsInOutputChannelStrip(ii);
        }
        this.MoveOutOfViewWindowsInOutputChannels();
      }
      this.MoveOutOfViewWindows();
      this.MoveOutOfViewWindowsInOutputChannels();
      this.CloseOpenCustomLayerWnds();
    }

    // Keeps an open input pan window aligned with its strip, or closes it when the strip is out of view
    private void UpdatexPositionofPanLeftRightControl() {
      // Only strips with an open pan window count. The first one left of the view, or at
      // LeftStripIndex + 16 or beyond, is closed and the method returns. Strips in view are moved:
      // with LeftStripIndex 10, strip 13 and a 120-pixel slot width, X = 3*120 - 8 = 352.
      for (var ii = 0; ii < Galritra.Objects.BaseObject.MaxInputChannels; ii++) {
        BottomControls bottomControl = this.myMainDmSurfaceWindow.MyMultiChannelWindow.myStripController.SingleBottomControl(ii);
        if (bottomControl.PanLeftRightWndExists) {
          if (ii < this.LeftStripIndex) {
            bottomControl.ClosePanLeftRightWnd();
            return;
          }
          if (ii >= this.LeftStripIndex + 16) {
            bottomControl.ClosePanLeftRightWnd();
            return;
          }
          bottomControl.UpdateXPositionOfPanLeftRight((ii - this.LeftStripIndex) * Galritra.Objects.BaseObject.ChannelSlotWidth - 8d);
        }
      }
    }

    // Keeps an open output pan window on its strip, or closes it when the strip is out of view
    private void UpdatexPositionofPanLeftRightControlOutput() {
      // Data is used as the output strip index of the open pan window, and 255 means none. The
      // window is closed if that index is before CurrentOutputStripIndex or more than 16 after it;
      // otherwise it is moved to that strip.
      if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data != 255) {
        BottomControlsOutputChannels bottomControl = this.myMainDmSurfaceWindow.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(this.myMainDmSurfaceWindow.OutPutExtWindow.Data);
        if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data < bottomControl.myMainSurfaceDm.LayerController.CurrentOutputStripIndex) {
          bottomControl.CloseOutputPanWnd();
        } else if (this.myMainDmSurfaceWindow.OutPutExtWindow.Data > bottomControl.myMainSurfaceDm.LayerController.CurrentOutputStripIndex + 16) {
          bottomControl.CloseOutputPanWnd();
        } else {
          bottomControl.UpdatePanLeftRightToSelectedIndex(this.myMainDmSurfaceWindow.OutPutExtWindow.Data);
        }
      }
    }

    #region VariablesForExtendedWnd_metering (4)

    /// <summary>
    /// Backing fields for the bindable properties above. All start false or 0.
    /// </summary>
    private bool changeBusLeftToRight = false;

    private bool changeBusRightToLeft = false;

    private bool changeInputGainLeftToRight = false;

    private bool changeInputGainRightToLeft = false;
    #endregion VariablesForExtendedWnd_metering
    #region VariablesForExtendedWnd (2)


    private int leftBusWndWidth = 0;

    private int leftInputGainWndWidth = 0;

    private int leftWndBusOffset = 0;

    private int leftWndInputGainOffset = 0;

    private int leftWndOffset = 0;

    private int outputBuses_Left_LeftOffset = 0;

    private int outputBuses_Right_LeftOffset = 0;

    private int outputBuses_Width = 0;

    private int outputTrim_Left_LeftOffset = 0;

    private int outputTrim_Right_LeftOffset = 0;

    private int outputTrim_Width = 0;
    #endregion VariablesForExtendedWnd_metering



    private int rightBusWndWidth = 0;

    private int rightInputGainWndWidth = 0;

    private int rightWndBusOffset = 0;

    private int rightWndInputGainOffset = 0;

    private int rightWndOffset = 0;

    private bool ScrollHorizontal = false;

    /// <summary>
    /// Committed frame X in whole pixels. New transforms start from it so the frame does not jump
    /// back to 0.
    /// </summary>
    private double xoffsetbackup = 0;

    /// <summary>
    /// Read by the AddedStripOffsett setter to choose the side. True puts the custom layer on the
    /// left.
    /// </summary>
    private bool CustomOnLeftSide = true;
    /// <summary>
    /// Custom layer width in pixels, that is slot count times slot width.
    /// </summary>
    private int m_offset = 0;

    private void mainframe_MouseDown(object sender, MouseButtonEventArgs e) {
    }

    private void mainframe_MouseMove(object sender, MouseEventArgs e) {

    }

    private void mainframe_MouseUp(object sender, MouseButtonEventArgs e) {

    }

    /// <summary>
    /// Starts a middle drag: the frame transform is rebuilt at the committed offset, the canvas's
    /// own transform is reset, the start point is recorded, and dirset is cleared so the first move
    /// picks the axis. The press is reported to LayerController on a task.
    /// </summary>
    private void Middle_Canvas_MouseDown(object sender, MouseButtonEventArgs e) {

      this.AllowSelect = true;
      this.mainframeTranslateTransform = new TranslateTransform() { X = this.xoffsetbackup, Y = 0.0 };
      this.mainframe.RenderTransform = this.mainframeTranslateTransform;
      this.middlecanvasTranslateTransform = new TranslateTransform() { Y = 0.0, X = 0 };
      this.Middle_Canvas.RenderTransform = this.middlecanvasTranslateTransform;
      this.middlemousedown = true;
      this.dirset = false;
      this.MouseStartPosition = default(Point);
      this.MouseStartPosition = e.GetPosition(this.Mouseposition);
            Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(true));
    }
    private void Middle_Canvas_MouseMove(object sender, MouseEventArgs e) {
      // A top drag still marked active is ended first, so the two drags never run together.
      if (this.topmousedown) {
        Top_MouseUp();
      }
      // With scroll lock on, this returns before AllowSelect is cleared, so taps still select
      // while locked.
      if (myMainDmSurfaceWindow.IsScrollLocked) return;
      this.AllowSelect = false;
      if (this.middlemousedown) {
        this.MouseEndPosition = e.GetPosition(this.Mouseposition);
        this.Xoffset = this.MouseEndPosition.X - this.MouseStartPosition.X;
        this.Yoffset = this.MouseEndPosition.Y - this.MouseStartPosition.Y;
        // The first move only fixes the axis; the frame starts moving from the second move on.
        if (this.dirset) {
          this.AllowScrollMainFrame = true;
          if (this.horiz) {
            this.mainframeTranslateTransform.X = (1 * this.Xoffset) + this.GridOffsetX;
            this.ScrollHorizontal = true;
            // -1 marks the index as stale so the release works it out from the snapped target.
            this.LeftStripIndex = -1;
          } else {
            // A vertical drag leaves the frame alone, but AllowScrollMainFrame is already true, so
            // the release still runs the snap logic with ScrollHorizontal false.
            this.ScrollHorizontal = false;
            return;
          }
        } else {
          this.dirset = true;
          if (Math.Abs(this.Xoffset) > Math.Abs(this.Yoffset)) {
            this.horiz = true;
          } else {
            this.horiz = false;
          }
        }
        this.AllowSelect = false;
      }
    }


    private void Middle_Canvas_MouseUp(object sender, MouseButtonEventArgs e) {
      // Marking the release handled stops it bubbling to parent elements.
      e.Handled = true;
      Middle_CanvasMouseUP_Action();
    }

    /// <summary>
    /// Also called from the top and bottom canvas moves and MiddleCanvasMouseEventHandler to end a
    /// drag whose pointer left the middle canvas. The right limit moves further left by the custom
    /// layer's pixel width.
    /// </summary>
    private void Middle_CanvasMouseUP_Action() {
      this.middlemousedown = false;
      double rightscrollLimit = Galritra.Objects.BaseObject.RightScrollLimit - AddedStripOffsett;
      // A press that never fixed a direction counts as a click: the press state is cleared and
      // nothing scrolls.
      if (!this.AllowScrollMainFrame) {
        Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
        return;
      }
      if (this.ScrollHorizontal) this.GridOffsetX = this.mainframeTranslateTransform.X; else this.GridOffsetY = this.mainframeTranslateTransform.Y;
      this.dirset = false;
      this.Xoffset = 0;
      this.Yoffset = 0;
      if (this.ScrollHorizontal) {
        // For a rightward drag the int cast truncates toward zero, which snaps to the slot to the
        // right: X = -530 with a 120-pixel slot gives -4, so -480. A target above 0 is pinned to
        // 0.
        if ((this.MouseEndPosition.X - this.MouseStartPosition.X) > 0) {

          int tmp = (int)(this.mainframeTranslateTransform.X / Galritra.Objects.BaseObject.ChannelSlotWidth);
          var val = tmp * Galritra.Objects.BaseObject.ChannelSlotWidth;
          if (val > 0) {
            val = 0;
          }
          this.ScrollTarget = val;

        } else {
          // A leftward or zero-length drag snaps one slot further left: -530 gives -4 - 1 = -5, so
          // -600. Anything past the right limit is pinned to it.
          int tmp = (int)(this.mainframeTranslateTransform.X / Galritra.Objects.BaseObject.ChannelSlotWidth);
          var val = (tmp - 1) * Galritra.Objects.BaseObject.ChannelSlotWidth;
          if (rightscrollLimit > val) {
            val = (int)rightscrollLimit;
          }
          this.ScrollTarget = val;
        }
        // Catches targets that would show a page mixing inputs and outputs. Those within the first
        // CentreOfMultiChannelSlots slots of the boundary snap to the first output page. The rest
        // snap to the last input page, shortened by the custom width. With 48 inputs, 16 visible
        // slots, centre 8, a 120-pixel slot width and no custom layer, the zone is -5760 < t <
        // -3840: -4800 becomes -5760 (index 48) and -4320 becomes -3840 (index 32).
        if (this.ScrollTarget > -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth) 
            && this.ScrollTarget < ((-1) * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.NumberOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth) - AddedStripOffsett)
          {
          if (this.ScrollTarget > -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth) && this.ScrollTarget <= (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.CentreOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth)) {
            this.ScrollTarget = -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth);
          }
          // Runs after the first check on purpose: a target already moved to the boundary is no
          // longer greater than it, so it is not snapped a second time.
          if (this.ScrollTarget > -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth) && this.ScrollTarget > (-1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth)) + (Galritra.Objects.BaseObject.CentreOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth)) {
            this.ScrollTarget = -1 * (Galritra.Objects.BaseObject.MaxInputChannels * Galritra.Objects.BaseObject.ChannelSlotWidth) + (Galritra.Objects.BaseObject.NumberOfMultiChannelSlots * Galritra.Objects.BaseObject.ChannelSlotWidth) - AddedStripOffsett;
          }
        }
        if (this.ScrollHorizontal) {
          // Animates over 100 ms to the target, then commits it as the base X and the saved
          // offsets used by the next drag.
          this.myAnimation.From = this.mainframeTranslateTransform.X;
          this.myAnimation.To = this.ScrollTarget;
          this.myAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
          this.mainframeTranslateTransform.BeginAnimation(TranslateTransform.XProperty, this.myAnimation);
          this.mainframeTranslateTransform.X = this.ScrollTarget;


          this.GridOffsetX = this.mainframeTranslateTransform.X;
          this.xoffsetbackup = (int)this.GridOffsetX;

        }

        // Only a horizontal drag that moved left LeftStripIndex at -1. Integer division truncates,
        // so -6000 with a 120-pixel slot gives index 50.
        if (this.LeftStripIndex < 0) {
          this.LeftStripIndex = Math.Abs(this.ScrollTarget / Galritra.Objects.BaseObject.ChannelSlotWidth);
          // Window cleanup and the index message happen only when the leftmost slot really
          // changed.
          if (this.OldLeftStripIndex != this.LeftStripIndex) {
            if (this.OldLeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels && this.LeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels) {  //We are switching from input channels to output channels. CLose Any opened input channel windows!
              for (var i = 0; i < Galritra.Objects.BaseObject.MaxInputChannels; i++) { this.CloseOpenedControlsInInputChannelStrip(i); } this.MoveOutOfViewWindows();
            }
            if (this.OldLeftStripIndex >= Galritra.Objects.BaseObject.MaxInputChannels && this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels) { // From output to input - ensure that ANY remnants of open boxes, aircellinfo, paninfo etc on output channels gets closed
              for (var i = 0; i < (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); i++) { this.CloseOpenedControlsInOutputChannelStrip(i); }
              this.MoveOutOfViewWindowsInOutputChannels();
            }

            this.OldLeftStripIndex = this.LeftStripIndex;

            if (this.LeftStripIndex < Galritra.Objects.BaseObject.MaxInputChannels)
              this.UpdatexPositionofPanLeftRightControl();
            else {
              // CurrentOutputStripIndex is updated first because the output pan update reads it.
              this.myMainDmSurfaceWindow.LayerController.CurrentOutputStripIndex = (ushort)(this.LeftStripIndex - Galritra.Objects.BaseObject.MaxInputChannels);
              this.UpdatexPositionofPanLeftRightControlOutput();
            }




            // The index is sent as one byte, so values above 255 keep only their low 8 bits.
            byte msg = (byte)this.LeftStripIndex;
            // Publishes the new strip index under the LayerStripIndex id. The calls run in this
            // order: target set, data assigned, SpoofData, then SendSpoof.
            Galritra.Objects.SpoofSwitch UpdateSpillExp = new Galritra.Objects.SpoofSwitch(this.myMainDmSurfaceWindow.LayerController);
            UpdateSpillExp.SetServer(this.myMainDmSurfaceWindow.LayerController.Handle, (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.LayerStripIndex, this.myMainDmSurfaceWindow.Handle);
            UpdateSpillExp.Data = msg;
            UpdateSpillExp.SpoofData();
            UpdateSpillExp.SendSpoof();
          }

        }

      }

      // Readies the next press: selection is allowed again and the scroll flag is cleared.
      this.AllowSelect = true;
      this.AllowScrollMainFrame = false;
            Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
    }

    //move all input windows out of view
    public void MoveOutOfViewWindows() {
      // One animation object drives every window it slides to Top -1500 over 0.15 s. Gain and bus
      // extended windows are closed outright. The channel pop-up and recall-safe window go only
      // when flagged as input windows, and the cue ripple window goes regardless.
      DoubleAnimation movepositionup = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds(0.15)));
      if (this.myMainDmSurfaceWindow.inputgainwnd_left?.IsShown == true) {
        this.myMainDmSurfaceWindow.inputgainwnd_left.IsShown = false;
        this.myMainDmSurfaceWindow.inputgainwnd_left.CloseInputGainExtendedWnd();
      }
      if (this.myMainDmSurfaceWindow.inputgainwnd_right?.IsShown == true) {
        this.myMainDmSurfaceWindow.inputgainwnd_right.IsShown = false;
        this.myMainDmSurfaceWindow.inputgainwnd_right.CloseInputGainExtendedWnd();
      }
      if (this.myMainDmSurfaceWindow.busextendwnd_left?.IsShown == true) {
        this.myMainDmSurfaceWindow.busextendwnd_left.IsShown = false;
        this.myMainDmSurfaceWindow.busextendwnd_left.CloseBusExtendedWnd();
      }
      if (this.myMainDmSurfaceWindow.busextendwnd_right?.IsShown == true) {
        this.myMainDmSurfaceWindow.busextendwnd_right.IsShown = false;
        this.myMainDmSurfaceWindow.busextendwnd_right.CloseBusExtendedWnd();
      }
      if (this.myMainDmSurfaceWindow.cpwnd?.IsShown == true && this.myMainDmSurfaceWindow.cpwnd?.IsInput == true) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
      }

      if (this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsShown == true) {
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
      }
      if (this.myMainDmSurfaceWindow.RecallSafeWnd?.IsShown == true && this.myMainDmSurfaceWindow.RecallSafeWnd?.IsInput == true) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
      }

    }

    //move all output windows out of view
    public void MoveOutOfViewWindowsInOutputChannels() {
      // Unlike the input version, cpwnd, CueRippleParamsWnd and RecallSafeWnd are dereferenced
      // without null checks here, so they must exist when this runs. Only windows flagged as not
      // input are sent away.
      DoubleAnimation movepositionup = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds(0.15)));
      if (this.myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true) {
        this.myMainDmSurfaceWindow.outputtrimwnd_left.Dispatcher.Invoke(delegate {
          this.myMainDmSurfaceWindow.outputtrimwnd_left.IsShown = false;
          this.myMainDmSurfaceWindow.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
        });
      }
      if (this.myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true) {
        this.myMainDmSurfaceWindow.outputtrimwnd_right.Dispatcher.Invoke(delegate {
          this.myMainDmSurfaceWindow.outputtrimwnd_right.IsShown = false;
          this.myMainDmSurfaceWindow.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
        });
      }
      if (this.myMainDmSurfaceWindow?.GEQExtendedWnd?.IsShown == true) {
        //toggle the button
        myMainDmSurfaceWindow.LayerController.LayerProcessor(25);
      }
      if (this.myMainDmSurfaceWindow.SocketAssignController?.SocketAssignWnd?.IsShown == true) {
        // Hides the socket-assign window through its controller rather than by animating it.
        myMainDmSurfaceWindow.SocketAssignController.ShowSocketAssign(false, Galritra.Objects.BaseObject.SocketSourceType.NotUsed, false, false, this, true, true, true, 0, 0, 0, 0);
      }
      if (this.myMainDmSurfaceWindow.cpwnd.IsShown == true && this.myMainDmSurfaceWindow.cpwnd.IsInput==false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
      }
      if (this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown == true && this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsInput == false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
      }
      if (this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown == true && this.myMainDmSurfaceWindow.RecallSafeWnd.IsInput == false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
      }

    }
    //move all output windows out of view, except the GEQ window
    public void MoveOutOfViewWindowsInOutputChannelsNonGEQwindows() {
      // Trim windows are only slid up; their IsShown and close calls are left as they are. Every
      // output strip's pop-ups are closed at the end.
      DoubleAnimation movepositionup = new DoubleAnimation(-1500, new Duration(TimeSpan.FromSeconds(0.15)));
      if (this.myMainDmSurfaceWindow?.outputtrimwnd_left?.IsShown == true) this.myMainDmSurfaceWindow.outputtrimwnd_left.BeginAnimation(Window.TopProperty, movepositionup);
      if (this.myMainDmSurfaceWindow?.outputtrimwnd_right?.IsShown == true) this.myMainDmSurfaceWindow.outputtrimwnd_right.BeginAnimation(Window.TopProperty, movepositionup);
      if (this.myMainDmSurfaceWindow.cpwnd?.IsShown == true && this.myMainDmSurfaceWindow.cpwnd?.IsInput == false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.cpwnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.cpwnd.IsShown = false;
      }
      if (this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsShown == true && this.myMainDmSurfaceWindow.CueRippleParamsWnd?.IsInput == false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.CueRippleParamsWnd.IsShown = false;
      }
      if (this.myMainDmSurfaceWindow.RecallSafeWnd?.IsShown == true && this.myMainDmSurfaceWindow.RecallSafeWnd?.IsInput == false) {
        this.myMainDmSurfaceWindow.LayerController.SelectModeDeactivation(true);
        this.myMainDmSurfaceWindow.RecallSafeWnd.BeginAnimation(Window.TopProperty, movepositionup);
        this.myMainDmSurfaceWindow.RecallSafeWnd.IsShown = false;
      }
      for (var ii = 0; ii < (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); ii++) {
        this.CloseOpenedControlsInOutputChannelStrip(ii);
      }
    }

    public void NotifyUpdate(string fieldName) {
      // Raises nothing when no handler is attached.
      if (this.PropertyChanged != null) {
        this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
      }
    }

    /// <summary>
    /// The press is always reported to LayerController, but a press right of CentralScreenWidth
    /// does not start a top drag.
    /// </summary>
    private void Top_Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      this.TopMouseStartPosition = default(Point);
      this.TopMouseStartPosition = e.GetPosition(this.TopMouseposition);
      this.AllowTopSelect = true;
            Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(true));
      if (this.TopMouseStartPosition.X > Galritra.Objects.BaseObject.CentralScreenWidth) return;
      this.topmousedown = true;
      this.topdirectionset = false;
      this.topMovingUp = true;
      this.LastTopDirection = 0;
    }

    private void Top_Canvas_MouseMove(object sender, MouseEventArgs e) {

      // Moving onto the top canvas mid-drag ends the middle drag, including its snap.
      if (this.middlemousedown) {
        Middle_CanvasMouseUP_Action();
        Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
      }
      this.AllowTopSelect = false;
      if (this.topmousedown) {
        this.TopMouseEndPosition = e.GetPosition(this.TopMouseposition);
        this.Xoffsettop = this.TopMouseEndPosition.X - this.TopMouseStartPosition.X;
        this.Yoffsettop = this.TopMouseEndPosition.Y - this.TopMouseStartPosition.Y;
        // Horizontal top drags do nothing. For vertical ones the direction comes from the previous
        // offset minus the current one: Last 10 and now 25 gives -15, downward, so topMovingUp
        // becomes false; a change of 0 keeps the previous direction.
        if (this.topdirectionset) {
          // This is the shared flag the middle release also reads.
          this.AllowScrollMainFrame = true;
          if (this.tophorizontal) {

          } else {

            this.topdirectionchange = (int)this.LastTopDirection - (int)this.Yoffsettop;
            if (this.topdirectionchange > 0) {
              this.topMovingUp = true;
            } else if (this.topdirectionchange < 0) {

              this.topMovingUp = false;
            }
            this.LastTopDirection = this.Yoffsettop;
          }

        } else {
          this.topdirectionset = true;
          if (Math.Abs(this.Xoffsettop) > Math.Abs(this.Yoffsettop)) {
            this.tophorizontal = true;
          } else {
            this.tophorizontal = false;
          }
        }

      }
    }

    private void Top_Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
      Top_MouseUp();
    }

    private void Top_MouseUp() {
      // Acts only for a top drag whose last vertical motion was downward. It looks up the
      // MetTopMidControl state variable, sets its Data to 0 and notifies subscribers.
      if (this.topmousedown && !this.topMovingUp) {
        Galritra.Objects.StateVars hdlr;
        this.myMainDmSurfaceWindow.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.MetTopMidControl, out hdlr);
        ((Galritra.Objects.StateVarsSwitch)(object)hdlr).Data = 0;
        ((Galritra.Objects.StateVars)(Galritra.Objects.StateVarsSwitch)(object)hdlr).NotifySubscriber();

      }


      // The top drag state is cleared and the release reported whether or not the state variable
      // was touched.
      this.topmousedown = false;
      this.AllowTopSelect = true;
      Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
    }

    private void Bottom_Canvas_MouseMove(object sender, MouseEventArgs e) {
      // Moving onto the bottom canvas with the middle button still held ends the middle drag and
      // snaps it.
      if (this.middlemousedown) {
        Middle_CanvasMouseUP_Action();
        Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
      }

    }

    private void MiddleCanvasMouseEventHandler(object sender, MouseEventArgs e) {
      // Same ending of a middle drag as the top and bottom canvas moves.
      if (this.middlemousedown) {
        Middle_CanvasMouseUP_Action();
        Task.Factory.StartNew(() => this.myMainDmSurfaceWindow.LayerController.ProcessMouseDownState(false));
      }

    }

    private void OnKeyDown(object sender, KeyEventArgs e) {

    }

    private void DumpKey(object sender, KeyEventArgs e) {
      // Marks every key event it receives as handled so it routes no further.
      e.Handled = true;
    }

    private void OnMiltiChannelLoaded(object sender, RoutedEventArgs e) {

    }

    private void OnMultiChannelInitialized(object sender, EventArgs e) {
    }

    public delegate void UpdateSwapWindow(bool goin, int typetop, int typebottom);

    // Generic handler for custom buttons
    public void VCACustomButton(int number) {
    }
  }
}
