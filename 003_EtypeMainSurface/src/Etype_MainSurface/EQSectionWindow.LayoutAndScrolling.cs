/*
 * Arranges the equalizer section window for its screen position and lets the user drag the band
 * stack up and down when it is shown sideways. ChangeScreenSideGraphics picks a horizontal or
 * vertical arrangement from PositionOnScreen, and ChangeStackPanel rebuilds the band order and
 * sets IsVertical, which every drag handler checks first. A drag moves ScrollCanvas through a
 * TranslateTransform. On release or leave, MouseUp snaps the canvas to a multiple of EQHeight,
 * animates it there, and stores that position in GridOffsetY and yoffsetbackup for the next drag.
 * Both the snap and MoveCanvasforVertical turn the target into an encoder offset of three per band
 * step and pass it to SingleEq before calling ShiftToSelectedIndex.
 */
namespace Etype_MainSurface
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using LorroFen;
    using Galritra;
    using Galritra.Objects;
    using Microsoft.Surface;
    using CDC_Globals;

    /// <summary>
    /// Interaction logic for EQSectionWindow.xaml
    /// </summary>
    public partial class EQSectionWindow : Window
    {
        /// <summary>
        /// CLR wrapper over the NameProperty dependency property, so bindings, styles and code all
        /// read and write the same stored value.
        /// </summary>
        public string Name_string
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }
        /// <summary>
        /// Same wrapper pattern, over ChNameProperty.
        /// </summary>
        public string ChName_string
        {
            get { return (string)GetValue(ChNameProperty); }
            set { SetValue(ChNameProperty, value); }
        }

        /// <summary>
        /// Applies one of four fixed layouts chosen by casting PositionOnScreen; a value matching
        /// none of the cases leaves the current layout unchanged. Middle and Lower build a
        /// horizontal band row and differ only in whether the names, buttons and the 28-unit
        /// BandStack gap sit at the top or the bottom. Left and Right build a vertical column and
        /// differ only in which side holds the names, the gap and the buttons.
        /// </summary>
        public void ChangeScreenSideGraphics(byte Side)
        {
            switch ((Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions)PositionOnScreen)
            {
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Middle:
                    // Restores the horizontal band order and clears IsVertical, which turns off
                    // dragging and scrolls the canvas back to 0.
                    ChangeStackPanel(false);
                    HorizontalNames.Visibility = Visibility.Visible;
                    VerticalNames.Visibility = Visibility.Hidden;
                    HorizontalNames.VerticalAlignment = VerticalAlignment.Top;
                    HighPass.Margin = new Thickness(0, 0, 0, 0);
                    LowBand.Margin = new Thickness(0, 0, 0, 0);
                    LowMidBand.Margin = new Thickness(0, 0, 0, 0);
                    HighMidBand.Margin = new Thickness(0, 0, 0, 0);
                    HighBand.Margin = new Thickness(0, 0, 0, 0);
                    LowPass.Margin = new Thickness(0, 0, 0, 0);
                    BypassCanvas.VerticalAlignment = VerticalAlignment.Top;
                    BypassCanvas.HorizontalAlignment = HorizontalAlignment.Stretch;
                    Background.VerticalAlignment = VerticalAlignment.Top;
                    Background.HorizontalAlignment = HorizontalAlignment.Stretch;
                    // Horizontal layouts let the background and bypass overlay span EQ_MaxRows
                    // grid rows; the vertical cases limit them to 4 rows.
                    Grid.SetRowSpan(Background, Galritra.MainScreen.EQ_MaxRows);
                    Grid.SetRowSpan(BypassCanvas, Galritra.MainScreen.EQ_MaxRows);
                    Background.Margin = new Thickness(0, 0, 0, 0);
                    BypassCanvas.Margin = new Thickness(0, 0, 0, 0);
                    BandStack.Margin = new Thickness( -2,28, -2, -2);
                    BandStack.Orientation = Orientation.Horizontal;
                    ButtonSection.Visibility = Visibility.Visible;
                    ButtonSection_Vert.Visibility = Visibility.Hidden;
                    ButtonSection.VerticalAlignment = VerticalAlignment.Top;
                    // Horizontal layouts scale uniformly by ScaleX; the vertical cases scale each
                    // axis separately with ScaleX and ScaleY.
                    ScrollCanvas.LayoutTransform = new ScaleTransform(ScaleX, ScaleX);
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Lower:
                    ChangeStackPanel(false);
                    HorizontalNames.Visibility = Visibility.Visible;
                    VerticalNames.Visibility = Visibility.Hidden;
                    HorizontalNames.VerticalAlignment = VerticalAlignment.Bottom;
                    HighPass.Margin = new Thickness(0, 0, 0, 0);
                    LowBand.Margin = new Thickness(0, 0, 0, 0);
                    LowMidBand.Margin = new Thickness(0, 0, 0, 0);
                    HighMidBand.Margin = new Thickness(0, 0, 0, 0);
                    HighBand.Margin = new Thickness(0, 0, 0, 0);
                    LowPass.Margin = new Thickness(0, 0, 0, 0);
                    BypassCanvas.VerticalAlignment = VerticalAlignment.Bottom;
                    BypassCanvas.HorizontalAlignment = HorizontalAlignment.Stretch;
                    Background.VerticalAlignment = VerticalAlignment.Bottom;
                    Background.HorizontalAlignment = HorizontalAlignment.Stretch;
                    Grid.SetRowSpan(Background, Galritra.MainScreen.EQ_MaxRows);
                    Grid.SetRowSpan(BypassCanvas, Galritra.MainScreen.EQ_MaxRows);
                    Background.Margin = new Thickness(0, 0, 0, 0);
                    BypassCanvas.Margin = new Thickness(0, 0, 0, 0);
                    BandStack.Margin = new Thickness( -2,-2, -2,28);
                    BandStack.Orientation = Orientation.Horizontal;
                    ButtonSection.VerticalAlignment = VerticalAlignment.Bottom;
                    ButtonSection.Visibility = Visibility.Visible;
                    ButtonSection_Vert.Visibility = Visibility.Hidden;
                    ScrollCanvas.LayoutTransform = new ScaleTransform(ScaleX, ScaleX);
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Left:
                    // Switches to the reversed vertical order and sets IsVertical, so the drag
                    // handlers become active and the last snapped scroll position is restored.
                    ChangeStackPanel(true);
                    HorizontalNames.Visibility = Visibility.Hidden;
                    VerticalNames.Visibility = Visibility.Visible;
                    Canvas.SetLeft(VerticalNames, 0);
                    // Each band gets a 67-unit bottom margin in the vertical column; the
                    // horizontal cases set these margins back to zero.
                    HighPass.Margin = new Thickness (0,0,0 , 67);
                    LowBand.Margin = new Thickness(0, 0, 0, 67);
                    LowMidBand.Margin = new Thickness(0, 0, 0, 67);
                    HighMidBand.Margin = new Thickness(0, 0, 0, 67);
                    HighBand.Margin = new Thickness(0, 0, 0, 67);
                    LowPass.Margin = new Thickness(0, 0, 0, 67);
                    BypassCanvas.VerticalAlignment = VerticalAlignment.Stretch;
                    BypassCanvas.HorizontalAlignment = HorizontalAlignment.Left;
                    Background.VerticalAlignment = VerticalAlignment.Stretch;
                    Background.HorizontalAlignment = HorizontalAlignment.Left;
                    Grid.SetRowSpan(Background, 4);
                    Grid.SetRowSpan(BypassCanvas, 4);
                    Background.Margin = Verticalnamemargin;
                    BypassCanvas.Margin = Verticalnamemargin;
                    BandStack.Orientation = Orientation.Vertical;
                    BandStack.Margin = new Thickness(28,-2,-2,-2);
                    HighPass.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    LowPass.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ButtonSection.Visibility = Visibility.Hidden;
                    ButtonSection_Vert.Visibility = Visibility.Visible;
                    ButtonSection_Vert.HorizontalAlignment = HorizontalAlignment.Left;
                    ScrollCanvas.LayoutTransform = new ScaleTransform(ScaleX, ScaleY);
                    break;
                case Galritra.Objects.StateVariablesIds.StateVariableIDs.ScreenPositions.Right:
                    ChangeStackPanel(true);
                    HorizontalNames.Visibility = Visibility.Hidden;
                    VerticalNames.Visibility = Visibility.Visible;
                    // On the right side the vertical names sit at x 357 instead of 0, and the
                    // bands, background and buttons align right to match.
                    Canvas.SetLeft(VerticalNames, 357);
                    HighPass.Margin = new Thickness(0, 0, 0, 67);
                    LowBand.Margin = new Thickness(0, 0, 0, 67);
                    LowMidBand.Margin = new Thickness(0, 0, 0, 67);
                    HighMidBand.Margin = new Thickness(0, 0, 0, 67);
                    HighBand.Margin = new Thickness(0, 0, 0, 67);
                    LowPass.Margin = new Thickness(0, 0, 0, 67);
                    BypassCanvas.VerticalAlignment = VerticalAlignment.Stretch;
                    BypassCanvas.HorizontalAlignment = HorizontalAlignment.Right;
                    Background.VerticalAlignment = VerticalAlignment.Stretch;
                    Background.HorizontalAlignment = HorizontalAlignment.Right;
                    Grid.SetRowSpan(Background, 4);
                    Grid.SetRowSpan(BypassCanvas, 4);
                    Background.Margin = Verticalnamemargin;
                    BypassCanvas.Margin = Verticalnamemargin;
                    BandStack.Orientation = Orientation.Vertical;
                    BandStack.Margin = new Thickness( -2, -2,28, -2);
                    HighPass.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    LowPass.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                    ButtonSection.Visibility = Visibility.Hidden;
                    ButtonSection_Vert.Visibility = Visibility.Visible;
                    ButtonSection_Vert.HorizontalAlignment = HorizontalAlignment.Right;
                    ScrollCanvas.LayoutTransform = new ScaleTransform(ScaleX, ScaleY);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds BandStack in the order for the chosen orientation and then moves the scroll
        /// canvas to the matching position.
        /// </summary>
        private void ChangeStackPanel(bool Vertical)
        {
            if (Vertical)
            {
                IsVertical = true;
                // Clearing first is needed because a WPF element can have only one parent; adding
                // a band that is still a child of BandStack would throw.
                BandStack.Children.Clear();
                // The vertical order is the reverse of the horizontal one, with LowPass first and
                // HighPass last.
                BandStack.Children.Add(LowPass);
                BandStack.Children.Add(HighBand);
                BandStack.Children.Add(HighMidBand);
                BandStack.Children.Add(LowMidBand);
                BandStack.Children.Add(LowBand);
                BandStack.Children.Add(HighPass);
                // Forces a measure and arrange pass, so the new order and orientation take effect
                // before the scroll animation starts.
                BandStack.UpdateLayout();
                MoveCanvasforVertical(ScrollTarget);
            }
            else
            {
                IsVertical = false;
                BandStack.Children.Clear();
                BandStack.Children.Add(HighPass);
                BandStack.Children.Add(LowBand);
                BandStack.Children.Add(LowMidBand);
                BandStack.Children.Add(HighMidBand);
                BandStack.Children.Add(HighBand);
                BandStack.Children.Add(LowPass);
                BandStack.UpdateLayout();
                // The horizontal layout has no scrolling, so the canvas returns to 0 and the
                // encoder offset becomes 0.
                MoveCanvasforVertical(0);               
            }
        }

        /// <summary>
        /// Starts a drag, but only in the vertical layout. The fresh transform is seeded with
        /// yoffsetbackup, the last snapped offset, and is not attached to ScrollCanvas until the
        /// first move; the start point is measured relative to the Mouseposition element.
        /// </summary>
        private void ScrollCanvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!IsVertical) return;
            MoveCanvas = new TranslateTransform();
            MoveCanvas.Y = yoffsetbackup;
            MoveCanvasGroup = new TransformGroup();
            MoveCanvasGroup.Children.Add(MoveCanvas);          
            mousedown = true;
            MouseStartPosition = e.GetPosition(Mouseposition);
            e.Handled = true;
        }

        private void ScrollCanvas_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!IsVertical) return;
            if (mousedown)
            {
                MouseCurrentPosition = MouseEndPosition;
                MouseEndPosition = e.GetPosition(Mouseposition);
                // Yoffset is the total distance from the press point, not the step since the last
                // move, so it is added to GridOffsetY, the offset when the drag began. Example:
                // with GridOffsetY at -100 and the pointer 30 below its start, Y becomes -70.
                Yoffset = MouseEndPosition.Y - MouseStartPosition.Y;
                MoveCanvas.X = 0;
                MoveCanvas.Y = Yoffset + GridOffsetY;
                ScrollCanvas.RenderTransform = MoveCanvasGroup;
                movecalled = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Without any move, MouseEndPosition could still hold the point from an earlier drag. It
        /// is refreshed here because MouseUp() reads the snap direction from it.
        /// </summary>
        private void ScrollCanvas_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!movecalled & mousedown)//this is a stationary mouse click possibly with some invisible movement make sure it jumps to the right place
            {
                MouseCurrentPosition = MouseEndPosition;
                MouseEndPosition = e.GetPosition(Mouseposition);
            }
            MouseUp();
            e.Handled = true;
        }
        /// <summary>
        /// Ends a drag and snaps to a band boundary; both a button release and leaving the canvas
        /// call it. It returns early when nothing is pressed and nothing has moved, so a leave
        /// without a drag does nothing.
        /// </summary>
        private void MouseUp()
        {
            if (!IsVertical) return;

            if (!movecalled & !mousedown) return;

            GridOffsetY = MoveCanvas.Y;
            mousedown = false;            
            Yoffset = 0;
            // A downward drag, or no movement, rounds toward zero and never goes above 0. With
            // EQHeight 100, a Y of -150 gives (int)-1.5 = -1, so the target is -100; a Y of 40
            // gives 0.
            if (MouseEndPosition.Y - MouseStartPosition.Y >= 0)
            {
                int prevband = (((int)(MoveCanvas.Y / EQHeight)) * EQHeight);
                if (prevband > 0) prevband = 0;
                ScrollTarget = prevband;               
            }
            else
            {
                // An upward drag goes one band further: a Y of -150 gives (-1 - 1) * 100 = -200,
                // and a Y of -50 gives -100. The result is held at no less than -2 * EQHeight, so
                // a Y of -250 would give -300 and is clamped to -200.
                int nextband = (((int)(MoveCanvas.Y / EQHeight) - 1) * EQHeight);
                if (-(2 * EQHeight) > nextband) 
                    nextband = -(2 * EQHeight);
                ScrollTarget = nextband;                
            }
            // Integer division turns the target into a band count, which is then multiplied by
            // three. With EQHeight 100, targets of 0, -100 and -200 give offsets of 0, 3 and 6.
            offset = Math.Abs(ScrollTarget / EQHeight) * 3;
            // Animates from wherever the drag left the canvas to the snapped target over 100 ms.
            DoubleAnimation _myDoubleAnimation = new DoubleAnimation();
            _myDoubleAnimation.From = MoveCanvas.Y;
            _myDoubleAnimation.To = ScrollTarget;
            _myDoubleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, _myDoubleAnimation);
            // Y is also set to the target, so its base value matches where the 100 ms animation
            // ends; the running animation drives the value read back, so the offset is the target.
            MoveCanvas.Y = ScrollTarget;
            // Storing the snapped target rather than the drag position makes the next drag start
            // from the band boundary; yoffsetbackup seeds the transform that the next MouseDown
            // creates.
            GridOffsetY = ScrollTarget;
            yoffsetbackup = (int)GridOffsetY;
            // The new encoder offset is set on SingleEq before ShiftToSelectedIndex runs with the
            // strip index and current_index.
            SingleEq.EncoderOffset = offset;
            ShiftToSelectedIndex(SingleEq.EQStripIndex, current_index);
            // Reset last, so a later press without any movement is treated as a click by the
            // release handler.
            movecalled = false;
        }

        /// <summary>
        /// Leaving the canvas ends the drag the same way a release does, so the canvas still snaps
        /// and mousedown is cleared even when the button is released outside it.
        /// </summary>
        private void ScrollCanvas_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MouseUp();
            e.Handled = true;
        }

        /// <summary>
        /// Jumps to a given scroll target without a drag; ChangeStackPanel calls it whenever the
        /// stack is rebuilt. The new transform starts at Y 0, so the animation runs from 0 to
        /// Target. GridOffsetY and yoffsetbackup are not changed here.
        /// </summary>
        private void MoveCanvasforVertical(int Target)
        {
            // Uses the same band-to-offset rule as MouseUp(): with EQHeight 100, a target of -200
            // gives 2 * 3 = 6.
            offset = Math.Abs(Target / EQHeight) * 3;
            MoveCanvas = new TranslateTransform();
            MoveCanvasGroup = new TransformGroup();
            MoveCanvasGroup.Children.Add(MoveCanvas);
            ScrollCanvas.RenderTransform = MoveCanvasGroup;
            DoubleAnimation _myDoubleAnimation = new DoubleAnimation();
            _myDoubleAnimation.From = MoveCanvas.Y;
            _myDoubleAnimation.To = Target;
            _myDoubleAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(100));
            MoveCanvas.BeginAnimation(TranslateTransform.YProperty, _myDoubleAnimation);
            MoveCanvas.Y = Target;
            SingleEq.EncoderOffset = offset;
            ShiftToSelectedIndex(SingleEq.EQStripIndex, current_index);
        }
    }
}
