/*
 * Lets the user route the Modulation, Delay and Reverb blocks by dragging them into slot grids,
 * draws signal-flow arrows between the occupied slots, and turns the layout into an index into
 * FxConfigurations. A drag starts in DragMe_MouseDown and follows the cursor in
 * BoxGrid_PreviewMouseMove. It ends in Border_MouseUp when dropped on a slot, or in
 * BoxGrid_PreviewMouseUp when the block goes back. A drop runs FXAdded to rebuild GridList and the
 * arrows, then FXSelection to record the block in checklistarray and, through StereoSelection or
 * MonoSelection, write FxUnit_Configuration_Value. The reverse path,
 * FxUnit_Configuration_Value_Update, parses a configuration name and places blocks through the
 * same methods, with UpdateFx deciding which path publishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Expression.Media;
using Microsoft.Expression.Controls;
using System.Windows.Media.Effects;
using System.ComponentModel;
using MelriRa;
using System.Security;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for FxConfig.xaml
    /// </summary>
    public partial class FxConfigWindow : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// True from the moment DragMe_MouseDown lifts a block until a drop or return;
        /// Border_MouseUp ignores mouse-up while it is false.
        /// </summary>
        private bool DragMove = false;
        /// <summary>
        /// Slot the dragged block was lifted from, so a drop onto a full slot or outside any slot
        /// can put the block back there.
        /// </summary>
        private Grid PreviousParent; //for FX added
        /// <summary>
        /// One highlight border shared by every slot; Border_MouseEnter inserts it into the hovered
        /// slot and the mouse-leave handler takes it out again.
        /// </summary>
        private Border EffectBorder = new Border();
        /// <summary>
        /// Cursor position minus the source slot's left/top at pick-up, subtracted on every move so
        /// the block stays under the point where it was grabbed.
        /// </summary>
        double OffsetLeft = 0;
        double OffsetTop = 0;
        /// <summary>
        /// X coordinate where arrows leaving the stereo input begin.
        /// </summary>
        double StartPoint = 65;
        /// <summary>
        /// Y of the current source connection point; FXAdded recomputes it from StereoIn's centre
        /// or from a source slot's centre before each DrawLine.
        /// </summary>
        double InputTop = 270;
        /// <summary>
        /// Chooses StereoSelection or MonoSelection in FXSelection; set by both mode toggle
        /// handlers.
        /// </summary>
        private bool Stereo = true;
        public event PropertyChangedEventHandler PropertyChanged;
        public delegate void updatedrag();
        public updatedrag draggingtrue;
        /// <summary>
        /// False only between a user drop in Border_MouseUp and the next write of
        /// FxUnit_Configuration_Value_Update. While false, FXSelection publishes a configuration
        /// number and the update setter skips the rebuild, then sets this back to true.
        /// </summary>
        public bool UpdateFx = true;
        int FXSelectionNumber = 0;
        /// <summary>
        /// Occupancy grid indexed [column, row]: the digit 1–3 in a slot name gives the column and
        /// the letter A–C the row, while Mono0 and Mono1 use [0,0] and [0,1]. Each cell holds the
        /// block placed there or null.
        /// </summary>
        private UIElement[,] checklistarray = new UIElement[3, 3];
        /// <summary>
        /// Name of the block that comes first in checklistarray order, set by StereoSelection.
        /// </summary>
        public string FirstFx = null;
        string[] FxNames = { "Modulation", "Delay", "Reverb" };
        /// <summary>
        /// The position in this array is the configuration number. StereoSelection and
        /// MonoSelection compute it as offsets into this exact order, and UpdateFxConfigSelection
        /// splits these names into tokens that must equal the block element names, so entries can't
        /// be reordered or reworded on their own.
        /// </summary>
        string[] FxConfigurations = {"OFF","Modulation Only","Delay Only","Reverb Only","Parallel Modulation and Delay",
            "Parallel Modulation and Reverb","Parallel Delay and Reverb","Serial Modulation to Delay","Serial Modulation to Reverb",
            "Serial Delay to Modulation","Serial Delay to Reverb","Serial Reverb to Modulation","Serial Reverb to Delay",
            "Parallel Reverb Delay and Modulation","Parallel Modulation and Delay to Serial Reverb","Parallel Reverb and Modulation to Serial Delay","Parallel Reverb and Delay to Serial Modulation",
            "Serial Modulation to Delay to Reverb","Serial Modulation to Reverb to Delay",
            "Serial Delay to Modulation to Reverb","Serial Delay to Reverb to Modulation","Serial Reverb to Modulation to Delay","Serial Reverb to Delay to Modulation",
            "Serial Modulation to Parallel Reverb and Delay","Serial Delay to Parallel Reverb and Modulation","Serial Reverb to Parallel Delay and Modulation","Mono Left Modulation","Mono Left Delay","Mono Left Reverb",
            "Mono Right Modulation","Mono Right Delay","Mono Right Reverb","Mono Modulation Delay", "Mono Modulation Reverb", "Mono Delay Modulation",
            "Mono Delay Reverb","Mono Reverb Modulation","Mono Reverb Delay"};


        // FX CONFIGURATION
        public static readonly DependencyProperty FxUnit_Configration_Property =
            DependencyProperty.Register("FxUnit_Configuration_Value", typeof(int), typeof(FxConfigWindow));

        /// <summary>
        /// Inbound configuration number; its CLR setter rebuilds the layout, whereas
        /// FxUnit_Configuration_Value carries the number this control computes.
        /// </summary>
        public static readonly DependencyProperty FxUnit_Configration_Property_Update =
            DependencyProperty.Register("FxUnit_Configuration_Value_Update", typeof(int), typeof(FxConfigWindow));

        /// <summary>
        /// Occupied stereo slots kept sorted by column (parallel1, then parallel2, then parallel3);
        /// FXAdded draws arrows column to column from it. Grids without those prefixes in their
        /// names are never added.
        /// </summary>
        List<Grid> GridList = new List<Grid>();


        public FxConfigWindow()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Raises PropertyChanged with whatever name is given; callers pass the mode selector's
        /// item text or "ConfigClosing" rather than property names.
        /// </summary>
        private void NotifyUpdate(string fieldName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        private void ConfigWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        //Drag And drop of FX blocks
        private void DragMe_MouseDown(object sender, MouseButtonEventArgs e) //On Mouse down, store previous parent and remove current block from it's parent and move to new container
        {
            // The sender is the block, and its visual parent must be a Grid for this cast.
            Grid Parent = (Grid)VisualTreeHelper.GetParent((UIElement)sender);
            PreviousParent = Parent;
            
            if (Parent != null)
            {
                // The block moves into MoveableGrid so it can follow the cursor across the whole
                // control; arrows are cleared here because FXAdded redraws them all on drop or
                // return.
                Parent.Children.Remove((UIElement)sender);
                this.MoveableGrid.Children.Add((UIElement)sender);
                this.LineCanvas.Children.Clear();

                // GridList tracks only slots sitting directly on BoxCanvas, so the slot leaves the
                // list while it is empty; FXAdded re-inserts whichever slot receives the block.
                if (Parent.Parent == this.BoxCanvas)
                {
                    GridList.Remove(Parent);
                }
            }
            var position = e.GetPosition(this.ConfigWindow);           //Mouse location relative to Grid

            // Example: slot left 300 and click at X 320 give OffsetLeft 20, so MoveableGrid is
            // placed at 320 − 20 = 300, exactly over the slot.
            OffsetLeft = position.X - Canvas.GetLeft(Parent);    //Offsets mouse reading we get so FX block doesn't jump when picking up
            OffsetTop = position.Y - Canvas.GetTop(Parent);      //(eg. when we pick up the block the Coordinates will be relative to screen size rather than block)


            Canvas.SetLeft(this.MoveableGrid, position.X - OffsetLeft);   //Set movable block location to the mouse cursor
            Canvas.SetTop(this.MoveableGrid, position.Y - OffsetTop);

            DragMove = true;
        }

        private void Border_MouseUp(object sender, MouseButtonEventArgs e) //On Mouse up -Pick the item up on the cursor.
        {
            if (this.DragMove == true)
            {
                // Marks the coming configuration write as coming from a user drop: FXSelection
                // will publish a number, and the next inbound update is then skipped once.
                UpdateFx = false;
                UIElement EffectGrid = this.MoveableGrid.Children[0];
                this.MoveableGrid.Children.Clear();

                // While hovered, the slot also holds the highlight border from Border_MouseEnter,
                // so one child means empty and two means a block is already there.
                if (((Grid)sender).Children.Count < 2) //Check space is free in the existing block.
                {
                    ((Grid)sender).Children.Add(EffectGrid);
                    // FXAdded must run first to rebuild GridList and the arrows; FXSelection then
                    // updates checklistarray and computes the configuration.
                    FXAdded((Grid)sender, EffectGrid);
                    FXSelection((Grid)sender, EffectGrid);
                }
                else //if block is full then return previous item to original block.
                {
                    // The returned block keeps its old checklistarray cell, so only the arrows are
                    // redrawn and no configuration number is recalculated.
                    PreviousParent.Children.Add(EffectGrid);
                    FXAdded(PreviousParent, EffectGrid); 
                }
                DragMove = false;
            }
            return;
        }

        /// <summary>
        /// Redraws every arrow from scratch. It inserts the receiving slot into GridList at its
        /// column position, links each column to the nearest occupied column on its left (or to the
        /// stereo input), and links the rightmost column to the stereo output.
        /// </summary>
        private void FXAdded(Grid gridentered, UIElement FX)      //Structural Drawing
        {
            this.LineCanvas.Children.Clear();
            double start = StartPoint;
            InputTop = Canvas.GetTop(this.StereoIn) + StereoIn.Height / 2;
            Grid[] iDArray = new Grid[3];
            string[] iDArrayNames = new string[3];
            int NumP1 = 0;
            int NumP2 = 0;

            // Counts the slots already in columns 1 and 2 to find the insertion index that keeps
            // GridList sorted by column.
            for (int i = 0; i < GridList.Count(); i++)
            {
                if (GridList[i].Name.Contains("parallel1")) { NumP1++; }
                if (GridList[i].Name.Contains("parallel2")) { NumP2++; }
            }

            // Example: with GridList [parallel1_B, parallel3_B], adding parallel2_A gives NumP1 =
            // 1, so it is inserted at index 1, between them.
            if (gridentered.Name.Contains("parallel1")) { this.GridList.Insert(0, gridentered); }
            else if (gridentered.Name.Contains("parallel2")) { this.GridList.Insert(NumP1, gridentered); }
            else if (gridentered.Name.Contains("parallel3")) { this.GridList.Insert(NumP1 + NumP2, gridentered); }

            for (int i = 0;i< GridList.Count();i++) //Creates a sting array of "parallel1", "parallel2" and "parallel3" for the connection points.
            {
                // The first nine characters are the column prefix ("parallel2_C" gives
                // "parallel2"); entries past GridList's count stay null, and the array has room
                // for three.
                iDArrayNames[i] = GridList[i].Name.Substring(0,9);
            }

            for (int i = 0; i < GridList.Count(); i++)
            {

                // gridentered is reused as the arrow target for this iteration.
                gridentered = GridList[i];
                // A lone slot is fed straight from the stereo input whatever its column.
                if(GridList.Count() != 1)   //Checks if it is the first FX entered
                {
                    if (GridList[i].Name.Contains("parallel1"))
                    {
                        start = StartPoint;
                        InputTop = Canvas.GetTop(this.StereoIn) + StereoIn.Height / 2;
                        DrawLine(gridentered, FX, start, InputTop);
                    }

                    // A column-2 slot gets one arrow from each column-1 slot, fanning in from a
                    // parallel first stage, or one from the input when column 1 is empty.
                    if (GridList[i].Name.Contains("parallel2"))
                    {
                        for (int p = 0; p < GridList.Count(); p++)
                        {
                            if (iDArrayNames[p].Contains("parallel1"))
                            {
                                start = Canvas.GetLeft(GridList[p]) + GridList[p].Width;
                                InputTop = Canvas.GetTop(GridList[p]) + GridList[p].Height / 2;
                                DrawLine(gridentered, FX, start, InputTop);
                            }
                        }
                        if (!iDArrayNames.Contains("parallel1"))
                        {
                            start = StartPoint;
                            InputTop = Canvas.GetTop(this.StereoIn) + StereoIn.Height / 2;
                            DrawLine(gridentered, FX, start, InputTop);
                        }
                    }
                    // A column-3 slot is fed from every column-2 slot, otherwise from every
                    // column-1 slot, otherwise from the input.
                    if (GridList[i].Name.Contains("parallel3"))
                    {
                        if (iDArrayNames.Contains("parallel2"))
                        {
                            for (int q = 0; q < GridList.Count(); q++)
                            {
                                if (iDArrayNames[q].Contains("parallel2"))
                                {
                                    start = Canvas.GetLeft(GridList[q]) + GridList[q].Width;
                                    InputTop = Canvas.GetTop(GridList[q]) + GridList[q].Height / 2;
                                    DrawLine(gridentered, FX, start, InputTop);
                                }
                            }
                        }
                        else
                        {
                            for (int q = 0; q < GridList.Count(); q++)
                            {
                                if (iDArrayNames[q].Contains("parallel1"))
                                {
                                    start = Canvas.GetLeft(GridList[q]) + GridList[q].Width;
                                    InputTop = Canvas.GetTop(GridList[q]) + GridList[q].Height / 2;
                                    DrawLine(gridentered, FX, start, InputTop);
                                }
                            }
                        }
                        if (!iDArrayNames.Contains("parallel1")&&!iDArrayNames.Contains("parallel2"))
                        {
                            start = StartPoint;
                            InputTop = Canvas.GetTop(this.StereoIn) + StereoIn.Height / 2;
                            DrawLine(gridentered, FX, start, InputTop);
                        }
                    }
                }
                else
                {
                    start = StartPoint;
                    InputTop = Canvas.GetTop(this.StereoIn) + StereoIn.Height / 2;
                    DrawLine(gridentered, FX, start, InputTop);
                }
            }

            // The output arrow leaves from every slot in the rightmost occupied column; because
            // GridList is sorted by column, its last entry gives that column's prefix.
            if (GridList.Count() > 0)
            {
                String Highest = "0";
                for (int i = 0; i < GridList.Count(); i++) //Find the last placed column so the out line leaves on the right point
                {
                    Highest = GridList[i].Name;
                }
                Highest = Highest.Substring(0, 9);

                for (int i = 0; i < GridList.Count(); i++) //Check if serial block is placed to make sure out line leaves on the right point
                {
                    if (GridList[i].Name.Contains(Highest))
                    {
                        start = Canvas.GetLeft(GridList[i]) + GridList[i].Width;
                        InputTop = Canvas.GetTop(GridList[i]) + GridList[i].Height / 2;
                        // StereoOutGrid is the target, so this arrow ends at the output's left
                        // edge.
                        DrawLine(StereoOutGrid, null, start, InputTop);
                    }
                }
            }
        }

        /// <summary>
        /// Fits one LineArrow into the box between the source point (start, InputTop) and the
        /// target grid's left-centre, running corner to opposite corner. Which start corner is used
        /// depends on whether the target sits above or below the source.
        /// </summary>
        private void DrawLine(Grid gridentered, UIElement FX, double start, double InputTop)
        {
                LineArrow arrow = new LineArrow();      //Create new line and insert onto configwindow.LineCanvas
                // Width spans from the source x to the target's left edge.
                double length = (Canvas.GetLeft(gridentered) - start);
                double dist = Canvas.GetTop(gridentered) + (gridentered.Height / 2);
                // Every branch below overwrites this value.
                double height = 143;
                double startY = 0;

            // Target centre more than 10 above the source: the box's top is the target centre and
            // the arrow starts bottom-left. Example: InputTop 270 and target centre 200 give
            // startY 200 and height 70.
            if (dist < InputTop - 10)
            {
                startY = Canvas.GetTop(gridentered) + (gridentered.Height / 2);
                arrow.StartCorner = CornerType.BottomLeft;
                height = InputTop - startY;
            }
            else if (dist > InputTop + 10)
            {
                // Target centre more than 10 below the source: the box's top is the source and the
                // arrow starts top-left, descending to the target.
                startY = InputTop;
                arrow.StartCorner = CornerType.TopLeft;
                height = dist - startY;
            }
            else
            {
                // Within 10 either way the arrow is a flat line at the source height with height
                // 2; for example, InputTop 270 and target centre 275 end up here.
                startY = InputTop;
                arrow.StartCorner = CornerType.TopLeft;
                height = 2;
            }

            Canvas.SetLeft(arrow, start);
                Canvas.SetTop(arrow, startY);
                arrow.Stroke = Brushes.White;
                arrow.Width = length;
                arrow.Height = height;
                arrow.StrokeThickness = 2;
                arrow.StartArrow = ArrowType.NoArrow;
                arrow.EndArrow = ArrowType.Arrow;
                arrow.ArrowSize = 10;
                arrow.BendAmount = 0;
                LineCanvas.Children.Add(arrow);
        }

        /// <summary>
        /// Repositions MoveableGrid on every move while the left button is held, using the offsets
        /// captured at pick-up, whether or not it holds a block.
        /// </summary>
        public void BoxGrid_PreviewMouseMove(object sender, MouseEventArgs e)   
        {  //Move the FX on the mouse cursor
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var position = e.GetPosition(this);

                Canvas.SetLeft(this.MoveableGrid, position.X - OffsetLeft);
                Canvas.SetTop(this.MoveableGrid, position.Y - OffsetTop);
            }
        }

        private void BoxGrid_PreviewMouseUp(object sender, MouseButtonEventArgs e) //on mouse up - return movable grid to previous parent grid if not put into a new grid
        {
            // A non-empty MoveableGrid means the block never landed in a slot. It goes back to
            // PreviousParent and the arrows are rebuilt, without touching checklistarray or the
            // configuration.
            if (this.MoveableGrid.Children.Count != 0) 
            {
                UIElement DragMe = this.MoveableGrid.Children[0];
                this.MoveableGrid.Children.Clear();
                PreviousParent.Children.Add(DragMe);

                FXAdded(PreviousParent, DragMe);

                if (GridList.Count() == 0) //IF there is nothing in the list, draw straigh line across
                {
                    // With no slot occupied FXAdded draws nothing, so this restores the direct
                    // input-to-output arrow.
                    DrawLine(this.StereoOutGrid, null, StartPoint, InputTop);
                }
                
                DragMove = false;
            }
        }

        /// <summary>
        /// Highlights the hovered slot with the shared yellow blurred border, inserted at index 0
        /// so it renders behind any block already there and adds one to the child count tested in
        /// Border_MouseUp.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            BlurEffect blur = new BlurEffect();
            blur.Radius = 20;
            blur.KernelType = KernelType.Gaussian;

            this.EffectBorder.Height = ((Grid)sender).Height;
            this.EffectBorder.Width = ((Grid)sender).Width;
            this.EffectBorder.Background = null;
            this.EffectBorder.BorderBrush = Brushes.Yellow;
            this.EffectBorder.BorderThickness = new Thickness(10);
            this.EffectBorder.Effect = blur;

            ((Grid)sender).Children.Insert(0, this.EffectBorder);
        }

        /// <summary>
        /// Takes the shared highlight back out of the slot the cursor is leaving.
        /// </summary>
        private void EndGrid_Copy3_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Children.Remove(EffectBorder);
        }

        /// <summary>
        /// Switching modes resets the layout: every block returns to its off slot and 0 (OFF) is
        /// published before the stereo or mono canvas is shown.
        /// </summary>
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            ClearFx();
            FxUnit_Configuration_Value = 0;

        if (((ToggleButton)sender).IsChecked == true)
        {
            this.BoxCanvas.Visibility = Visibility.Hidden;
            this.MonoCanvas.Visibility = Visibility.Visible;
            Stereo = false;
        }
        else
        {
            this.BoxCanvas.Visibility = Visibility.Visible;
            this.MonoCanvas.Visibility = Visibility.Hidden;
            Stereo = true;
        }

        }

        /// <summary>
        /// Same canvas switch and Stereo flag as ToggleButton_Checked, but it leaves the placed
        /// blocks and the configuration untouched.
        /// </summary>
        private void ToggleButton_Update(object sender, RoutedEventArgs e)
        {
            if (((ToggleButton)sender).IsChecked == true)
            {
                this.BoxCanvas.Visibility = Visibility.Hidden;
                this.MonoCanvas.Visibility = Visibility.Visible;
                Stereo = false;
            }
            else
            {
                this.BoxCanvas.Visibility = Visibility.Visible;
                this.MonoCanvas.Visibility = Visibility.Hidden;
                Stereo = true;
            }
        }
        /// <summary>
        /// Returns to the empty state: clears checklistarray, moves Modulation, Delay and Reverb
        /// back into ModOff, DelayOff and ReverbOff, and drops all arrows and GridList entries. It
        /// publishes no number; callers do that when needed.
        /// </summary>
        private void ClearFx()
        {
            Grid SelectedGrid;

            for (int x = 0;x<3;x++)
            {
                for (int y=0;y<3;y++)
                {
                    if (checklistarray[x, y] != null)
                    {
                        checklistarray[x, y] = null; 
                    }
                }
            }

            // Each block's current visual parent must be a Grid; a block already in its off slot
            // is just removed and added back.
            SelectedGrid = (Grid)VisualTreeHelper.GetParent(Modulation);
            SelectedGrid.Children.Remove(Modulation);
            this.ModOff.Children.Add(Modulation);

            SelectedGrid = (Grid)VisualTreeHelper.GetParent(Delay);
            SelectedGrid.Children.Remove(Delay);
            this.DelayOff.Children.Add(Delay);

            SelectedGrid = (Grid)VisualTreeHelper.GetParent(Reverb);
            SelectedGrid.Children.Remove(Reverb);
            this.ReverbOff.Children.Add(Reverb);

            this.LineCanvas.Children.Clear();
            GridList.Clear();
        }

        /// <summary>
        /// Records where FX now sits in checklistarray and, for user drops only, recomputes the
        /// configuration number.
        /// </summary>
        private void FXSelection(Grid SelectedGrid, UIElement FX)
        {
            int[] Num = new int[] { 1, 2, 3 };
            string[] Letters = new string[] { "A", "B", "C" };

            for (int x = 0; x < 3; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    // Clears the block's old cell first so a moved block is never counted twice.
                    if (checklistarray[x, y] == FX)
                    {
                        checklistarray[x, y] = null;
                    }
                }
            }

            for (int x = 0; x < 3; x++)
            {
                // Example: "parallel2_C" contains "2" (column index 1) and "C" (row index 2), so
                // the block goes to [1,2]. ModOff, DelayOff and ReverbOff contain no digit 1–3 and
                // no capital A–C, so dropping there only removes the block from the grid.
                if (SelectedGrid.Name.Contains(Num[x].ToString()))
                {
                    for (int y = 0; y < 3; y++)
                    {
                        if (SelectedGrid.Name.Contains(Letters[y]))
                        {
                            checklistarray[x, y] = FX;
                        }
                    }
                }
            }

            // "Mono0" maps to [0,0] and "Mono1" to [0,1]; the digit match above finds no row
            // letter in these names, so it assigns nothing.
            if (SelectedGrid.Name.Contains("Mono"))
            {
                for (int y = 0; y < 2; y++)
                {
                    String l = String.Format("{0}", y);

                    if (SelectedGrid.Name.Contains(l))
                    {
                        checklistarray[0, y] = FX;
                    }
                }
            }

            // A number is computed only when UpdateFx is false. UpdateFxConfigSelection runs with
            // it true, so rebuilding from an inbound value fills checklistarray without writing
            // anything back.
            if (UpdateFx == false)
            {
                if (Stereo == true)
                {
                    StereoSelection(SelectedGrid, FX);
                }
                else
                {
                    MonoSelection(SelectedGrid, FX);
                }
            }
        }

        /// <summary>
        /// Maps the stereo layout to an index from 0 to 25 using how many blocks are placed, their
        /// order, and whether any column holds more than one.
        /// </summary>
        public void StereoSelection(Grid SelectedGrid, UIElement FX)
        {
            UIElement[] StoredFX = new UIElement[3];
            String Ref = String.Format("{0}",FX.GetValue(Grid.NameProperty));
            int y = 0;

            // foreach over a rectangular array varies the last index fastest ([0,0], [0,1], [0,2],
            // [1,0]…), so StoredFX lists blocks column by column in signal-flow order, rows A to C
            // within a column.
            foreach (var item in checklistarray)
            {
                if (item != null)
                {
                    StoredFX[y] = item;
                    y++;
                }
            }

            if (StoredFX[0] != null){FirstFx = String.Format("{0}", StoredFX[0].GetValue(Grid.NameProperty));}
            

            if (y == 0) //No FX added
            {
                FXSelectionNumber = 0;
                FxUnit_Configuration_Value = FXSelectionNumber;
            }
            else if(y == 1)
            {
                Ref = String.Format("{0}", StoredFX[0].GetValue(Grid.NameProperty));

                // Single block: 1, 2 or 3 for Modulation, Delay or Reverb Only.
                if (Ref == "Modulation")
                {
                    FXSelectionNumber = 1;
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
                else if (Ref == "Delay")
                {
                    FXSelectionNumber = 2;
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
                else if (Ref == "Reverb")
                {
                    FXSelectionNumber = 3;
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
            }
            else if (y == 2)
            {
                // Two blocks give 4–6 when they share a column and 7–12 when in series. Example:
                // Delay in column 1 and Modulation in column 2 give SerialFunction(7) = 7 + 2 = 9,
                // "Serial Delay to Modulation".
                if (IsitParallel())   //parallel
                {
                    FXSelectionNumber = 4;
                    FXSelectionNumber = ParallelFunction(FXSelectionNumber, StoredFX);
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
                else    //serial
                {
                    FXSelectionNumber = 7;
                    FXSelectionNumber = SerialFunction(FXSelectionNumber, StoredFX);
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
            }
            else if (y == 3)
            {
                // Three blocks: 13 when all share one column, 14–16 for a parallel pair feeding a
                // single block, 17–22 for three in series, and 23–25 for one block feeding a
                // parallel pair.
                FXSelectionNumber = 13;

                if (!IsFirstSerial())
                {
                    if (IsitParallel(All: true))    //parallel
                    {
                        FxUnit_Configuration_Value = FXSelectionNumber;
                    }
                    else    //serial
                    {
                        FXSelectionNumber++;

                        // The first two StoredFX entries are the pair in the first occupied
                        // column; clearing the third makes ParallelFunction test only that pair.
                        // Example: Modulation paired with Reverb gives 14 + 1 = 15, "Parallel
                        // Reverb and Modulation to Serial Delay".
                        UIElement Repush = StoredFX[2];
                        StoredFX[2] = null;

                        FXSelectionNumber = ParallelFunction(FXSelectionNumber, StoredFX);

                        FxUnit_Configuration_Value = FXSelectionNumber;
                    }
                }
                else
                {
                    // 17 is the base when one block leads. If a later column holds two, adding 6
                    // gives 23, then the lead block picks 23, 24 or 25; otherwise SerialFunction
                    // picks 17–22.
                    FXSelectionNumber = FXSelectionNumber + 4;
                    if (IsitParallel())    //parallel
                    {
                        FXSelectionNumber = FXSelectionNumber + 6;

                        if (StoredFX[0] == Modulation)
                        {
                            FxUnit_Configuration_Value = FXSelectionNumber;
                        }
                        else if (StoredFX[0] == Delay){FxUnit_Configuration_Value = FXSelectionNumber + 1;}
                        else if (StoredFX[0] == Reverb) {FxUnit_Configuration_Value = FXSelectionNumber + 2;}
                    }
                    else    //serial
                    {
                        FXSelectionNumber = SerialFunction(FXSelectionNumber, StoredFX);
                        FxUnit_Configuration_Value = FXSelectionNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the mono layout to 0, to 26–31 for one block, or to 32–37 for two, where
        /// StoredFX[0] is the Mono0 block and StoredFX[1] the Mono1 block.
        /// </summary>
        public void MonoSelection(Grid SelectedGrid, UIElement FX)
        {
            UIElement[] StoredFX = new UIElement[2];
            String Ref = String.Format("{0}", FX.GetValue(Grid.NameProperty));
            int y = 0;

            foreach (var item in checklistarray)
            {
                if (item != null)
                {
                    StoredFX[y] = item;
                    y++;
                }
            }

            if (y == 0) //No FX added
            {
                FXSelectionNumber = 0;
                FxUnit_Configuration_Value = FXSelectionNumber;
            }
            else if (y == 1)
            {
                // The left mono slot gives 26–28 and the right gives 29–31, in Modulation, Delay,
                // Reverb order. The side comes from the cell the remaining block occupies.
                FXSelectionNumber = 26;

                if (checklistarray[0, 1] != null) { FXSelectionNumber = FXSelectionNumber + 3; }

                Ref = String.Format("{0}", StoredFX[0].GetValue(Grid.NameProperty));

                if (Ref == "Modulation")
                {
                    FxUnit_Configuration_Value = FXSelectionNumber;
                }
                else if (Ref == "Delay"){FXSelectionNumber++; FxUnit_Configuration_Value = FXSelectionNumber;}
                else if (Ref == "Reverb"){FXSelectionNumber = FXSelectionNumber + 2; FxUnit_Configuration_Value = FXSelectionNumber;}
            }
            else if (y == 2)
            {
                // Two mono blocks rank left then right. Example: Reverb left and Delay right give
                // 32 + 4 + 1 = 37, "Mono Reverb Delay".
                FXSelectionNumber = 32;
                FXSelectionNumber = SerialFunction(FXSelectionNumber, StoredFX);
                FxUnit_Configuration_Value = FXSelectionNumber;
            }
        }

        /// <summary>
        /// Adds an offset for the pair present: Modulation with Delay +0, Modulation with Reverb
        /// +1, Delay with Reverb +2. The array is expected to hold just that pair.
        /// </summary>
        public int ParallelFunction(int FXnumber, UIElement[] StoredFX)    //This Scales the FX by incrementing
        {
            if (StoredFX.Contains(Modulation))
            {
                if (StoredFX.Contains(Delay))
                {
                    return FXnumber;
                }
                else
                {
                    FXnumber++;
                }
            }
            else { FXnumber = FXnumber + 2; }

            return FXnumber;
        }

        /// <summary>
        /// Adds an offset from the first two entries: Modulation→Delay +0, Modulation→Reverb +1,
        /// Delay→Modulation +2, Delay→Reverb +3, Reverb→Modulation +4, Reverb→Delay +5. The bases
        /// 7, 17 and 32 line up with the matching names in FxConfigurations.
        /// </summary>
        public int SerialFunction(int FXnumber, UIElement[] StoredFX)
        {
            if (StoredFX[0] == Modulation)
            {
                if (StoredFX[1] != Delay)
                {
                    FXnumber++;
                }
            }
            else if (StoredFX[0] == Delay)
            {
                FXnumber = FXnumber + 2;
                if (StoredFX[1] != Modulation)
                {
                    FXnumber++;
                }
            }
            else if (StoredFX[0] == Reverb)
            {
                FXnumber = FXnumber + 4;
                if (StoredFX[1] != Modulation)
                {
                    FXnumber++;
                }
            }


            return FXnumber;
        }

        /// <summary>
        /// Counts the blocks in each column separately. With All false it is true when any column
        /// holds two or more; with All true, when any column holds all three.
        /// </summary>
        public bool IsitParallel(bool All = false) //Check if there are two blocks in the A row or are in the same column?
        {
            int inArow = 0;
            bool Parallel = false;

            for (int x=0;x<3;x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    if (checklistarray[x,y] != null)
                    {
                        inArow++;
                    }
                }

                if (All)
                {
                    if (inArow > 2)
                    {
                        Parallel = true;
                        return Parallel;
                    }
                }
                else 
                {
                    if (inArow > 1)
                    {
                        Parallel = true;
                    }
                }
                inArow = 0;
            }
            return Parallel;
        }

        /// <summary>
        /// Checks only the first occupied column: true when it holds one block, false when it holds
        /// more, and false when the grid is empty.
        /// </summary>
        public bool IsFirstSerial() //Check if it is the first serial block
        {
            int infirstRow = 0;

            for (int x = 0; x < 3; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    if (checklistarray[x, y] != null)
                    {
                        infirstRow++;
                    }
                }
                if (infirstRow == 1)
                {
                    return true;
                }
                else if (infirstRow > 1)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises PropertyChanged named "ConfigClosing" for listeners of this control.
        /// </summary>
        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            NotifyUpdate("ConfigClosing");
        }
    
        /// <summary>
        /// Outbound configuration number. Setting it here also raises PropertyChanged with the mode
        /// selector's current item text as the name, even when the value is unchanged.
        /// </summary>
        public int FxUnit_Configuration_Value
        {
            get { return (int)GetValue(FxUnit_Configration_Property); }
            set 
            {  
                SetValue(FxUnit_Configration_Property, value);
                NotifyUpdate(String.Format("{0}", ModeSelector.SelectedItem));
            }
        }

        /// <summary>
        /// Leaving the control mid-drag counts as a mouse-up outside any slot: a synthetic
        /// left-button event with timestamp 0 goes to BoxGrid_PreviewMouseUp, which returns the
        /// block to its previous slot.
        /// </summary>
        private void ConfigWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseButtonEventArgs args = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);
            this.ConfigWindow.BoxGrid_PreviewMouseUp(sender, args);
        }

        public int FxUnit_Configuration_Value_Update  //Updates the configuration the the selection from the main window so all form modification are within the main window.
        {
            get { return (int)GetValue(FxUnit_Configration_Property_Update); }
            set
            {
                SetValue(FxUnit_Configration_Property_Update, value);
                // After a user drop (UpdateFx false), the next value only re-arms UpdateFx; any
                // other value rebuilds the layout.
                if (UpdateFx == true)
                {
                    UpdateFxConfigSelection(value);
                }
                else
                {
                    UpdateFx = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the layout from configuration number num, which must be a valid
        /// FxConfigurations index. It clears everything, splits the name into tokens, and moves
        /// each named block into a slot chosen by the keywords, calling FXAdded and FXSelection so
        /// arrows and checklistarray match.
        /// </summary>
        public void UpdateFxConfigSelection(int num)
        {
            ClearFx();
            string[] split = new string[] { "and", "to", " ", "Only", "OFF"}; //string splits to find the relevent FX
            string text = FxConfigurations[num];
            // Example: "Parallel Modulation and Delay to Serial Reverb" becomes Parallel,
            // Modulation, Delay, Serial, Reverb. "Modulation Only" becomes just Modulation, and
            // "OFF" yields no tokens, so nothing is placed.
            string[] lines = text.Split(split, StringSplitOptions.RemoveEmptyEntries);

            // ParOne runs along row B through columns 1–3 for serial chains; ParTwo fills column 2
            // rows A, C, then B for parallel groups. GridRepuish is the next index into whichever
            // array is in use.
            Grid[] ParOne = new Grid[] { this.parallel1_B, this.parallel2_B, this.parallel3_B }; //These simplify adding FX relevent to where the FX are placed on the display
            Grid[] ParTwo = new Grid[] { this.parallel2_A, this.parallel2_C, this.parallel2_B };
            Grid[] MonoArray = new Grid[] { this.Mono0, this.Mono1 };

            object item;
            Grid Parent;
            int GridRepuish = 0;

            if (lines.Length != 0) //sets mono mode if needed.
            {
                // A first token of "Mono" sets the mode toggle to mono; any other first token sets
                // it to stereo.
                if (lines[0] == "Mono")
                {
                    this.MonoStereo.IsChecked = true;
                }
                else { this.MonoStereo.IsChecked = false; }
            }

            for (int i = 0; i < lines.Length; i++) //This removes the block from previous parent to new parent, Creates the connection and selects FX type. 
            {
                // Trace for the example above: Modulation goes to parallel2_A and Delay to
                // parallel2_C, then Serial skips ahead to Reverb in ParOne[2] = parallel3_B, so
                // the column-2 pair feeds column 3.
                if (lines[0] == "Parallel")
                {
                    if (i == 0) i++;
                    if (lines[i] == "Serial")
                    {
                        i++;
                        // FindName needs the token to equal a block's element name: Modulation,
                        // Delay or Reverb.
                        item = this.ConfigWindow.FindName(lines[i]);
                        Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                        Parent.Children.Remove((UIElement)item);

                        ParOne[GridRepuish].Children.Add((UIElement)item);
                        FXAdded(ParOne[GridRepuish], ((UIElement)item));
                        FXSelection(ParOne[GridRepuish], ((UIElement)item));
                        GridRepuish++;
                    }
                    else
                    {
                        item = this.ConfigWindow.FindName(lines[i]);
                        Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                        Parent.Children.Remove((UIElement)item);

                        ParTwo[GridRepuish].Children.Add((UIElement)item);
                        FXAdded(ParTwo[GridRepuish], ((UIElement)item));
                        FXSelection(ParTwo[GridRepuish], ((UIElement)item));
                        GridRepuish++;
                    }
                }
                else if (lines[0] == "Serial")
                {
                    if (i == 0) i++;
                    // Serial followed by Parallel: the first block is already in parallel1_B and
                    // the next two fill column 2 rows A and C. For example, "Serial Delay to
                    // Parallel Reverb and Modulation" puts Reverb in parallel2_A and Modulation in
                    // parallel2_C.
                    if (lines[i] == "Parallel")
                    {
                        if (lines[i] == "Parallel") i++;

                        GridRepuish = 0;
                        item = this.ConfigWindow.FindName(lines[i]);
                        Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                        Parent.Children.Remove((UIElement)item);

                        ParTwo[GridRepuish].Children.Add((UIElement)item);
                        FXAdded(ParTwo[GridRepuish], ((UIElement)item));
                        FXSelection(ParTwo[GridRepuish], ((UIElement)item));
                        GridRepuish++;

                        i++;
                        item = this.ConfigWindow.FindName(lines[i]);
                        Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                        Parent.Children.Remove((UIElement)item);

                        ParTwo[GridRepuish].Children.Add((UIElement)item);
                        FXAdded(ParTwo[GridRepuish], ((UIElement)item));
                        FXSelection(ParTwo[GridRepuish], ((UIElement)item));
                    }
                    else
                    {
                        // Plain serial chains fill parallel1_B, parallel2_B and parallel3_B in
                        // token order.
                        item = this.ConfigWindow.FindName(lines[i]);
                        Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                        Parent.Children.Remove((UIElement)item);

                        ParOne[GridRepuish].Children.Add((UIElement)item);
                        FXAdded(ParOne[GridRepuish], ((UIElement)item));
                        FXSelection(ParOne[GridRepuish], ((UIElement)item));
                        GridRepuish++;
                    }
                }
                else if (lines[0] == "Mono")
                {
                    if (i == 0) i++;
                    // "Right" sends the single block to Mono1; two-block mono names have no side
                    // token and fill Mono0 then Mono1.
                    if (lines[i] == "Right")
                    {
                        GridRepuish++;
                        i++;
                    }
                    else if (lines[i] == "Left")
                    {
                        i++;
                    }

                    item = this.ConfigWindow.FindName(lines[i]);
                    Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                    Parent.Children.Remove((UIElement)item);

                    MonoArray[GridRepuish].Children.Add((UIElement)item);
                    FXAdded(MonoArray[GridRepuish], ((UIElement)item));
                    FXSelection(MonoArray[GridRepuish], ((UIElement)item));

                    GridRepuish++;
                }
                else
                {
                    // Single-block configurations put the block in parallel2_B, column 2 row B.
                    item = this.ConfigWindow.FindName(lines[0]);
                    Parent = (Grid)VisualTreeHelper.GetParent((DependencyObject)item);
                    Parent.Children.Remove((UIElement)item);

                    this.parallel2_B.Children.Add((UIElement)item);
                    FXAdded(this.parallel2_B, (UIElement)item);
                    FXSelection(this.parallel2_B, (UIElement)item);
                }
            }
        }
    }

}
