/*
 * Shows a single editor window with two SurfaceListBoxes, a tray and the cue list, and cues are
 * dragged between them through the ListDragDrop service. The window highlights whichever list is
 * accepting a drop, keeps selection in only one list at a time, and reports the combined selection
 * count to the view model. Double-clicking a cue opens a shared CueActionPanel; its answer leads
 * to a rename through the touch keyboard, with duplicate names resolved, or to a delete after
 * confirmation. Killed plays a slide-and-fade storyboard, and the completion handlers hide the
 * window and restore its position. Factory works like the settings panel's: the window is built
 * once, but the static view model is replaced on every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;

using Etype_AutoSurface.ViewModel;
using Microsoft.Windows.Shell;
using Microsoft.Surface.Presentation.Controls;       // SurfaceListBox

using Galritra;
using Galritra.Data;
using Galritra.Objects;

using SharedUserControls;

using SharedResources;

using ListDragDrop;

namespace Etype_AutoSurface
{
    /// <summary>
    /// Interaction logic for CueListEditorPanel.xaml
    /// </summary>
    public partial class CueListEditorPanel : Window
    {
        #region Constants

        const string STR_GlassStyle = "GlassStyle";
        const string STR_SelectShow = "Select Show...";
        const string STR_SelectProject = "Select Project...";

        #endregion
        #region Static private variables
        /// <summary>
        /// Border and text brushes shared by every instance. Yellow marks the active drop target
        /// and gray marks an inactive one.
        /// </summary>
        private static Brush ActiveBorderBrush = new SolidColorBrush(Colors.Yellow);
        private static Brush InActiveBorderBrush = new SolidColorBrush(Colors.Gray);
        private static Brush InActiveTextColor = new SolidColorBrush(Colors.AntiqueWhite);

        private static CueListEditorPanel instance;
        private static PickList projectsList;
        private static PickList showsList;
        private static CueActionPanel cueActionPanel;
        private static CueListEditorVM myVM;

        #endregion
        #region private variables
        /// <summary>
        /// Set by List_MouseDoubleClick and read by cueActionPanel_CueActionRequest, so it must
        /// still hold the cue the action panel was opened for.
        /// </summary>
        private CueItem doubleClickedCue = null;
        /// <summary>
        /// Top as recorded at Loaded. Slide_Completed uses it to put the window back after the
        /// slide animation has moved it.
        /// </summary>
        private double _OriginalTop = 0;
        #endregion
        #region C'tor, etc.

        // private constructor for factory pattern.
        private CueListEditorPanel()
        {
            InitializeComponent();

            if (Galritra.Objects.BaseObject.DALRIVIK_Consoletype == Galritra.Objects.BaseObject.eDALRIVIK_ConsoleType.CT_DA21)
            {
                MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }

            // Both borders start gray and only turn yellow while a drag makes one of them the
            // active container.
            TrayBorder.BorderBrush = InActiveBorderBrush;


            CueListBorder.BorderBrush = InActiveBorderBrush;


            // Subscribes to the drag-and-drop service's instance. Factory creates this window
            // once, so the handler is attached once.
            ListDragDrop.ListDragDrop.Instance.ActiveDropContainer += OnNewActiveDropContainer;

            projectsList = new PickList();
            projectsList.List.ItemsSource = myVM.Projects;
            projectsList.ItemSelected += new EventHandler<PickListEventArgs>(OnProjectSelected);
            projectsList.Deactivated += new EventHandler(onMenuIsBehind);
            projectsList.Hide();

            showsList = new PickList();
            showsList.List.ItemsSource = myVM.Shows;
            showsList.ItemSelected += new EventHandler<PickListEventArgs>(OnShowSelected);
            showsList.Hide();

            // A single action panel is reused for every double-click and receives the cue's number
            // and name each time.
            cueActionPanel = new CueActionPanel();
        }

        // singleton instance can be only created through a factor method.
        public static CueListEditorPanel Factory(CueListEditorVM VM)
        {
            Debug.Assert(VM != null);

            // only create a new instance of the panel if there isn't one already
            myVM = VM;

            if (instance == null)
            {
                instance = new CueListEditorPanel {Top = -2000, DataContext = myVM} ;
            }

            return instance;
        }

        #endregion

        #region Event Functions

        private void Projects_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point pt2 = ((Button)sender).TransformToAncestor(this).Transform(new System.Windows.Point(0, 0));
            pt2.Y += 60;
            projectsList.Display(pt2);
        }
        private void Shows_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point pt2 = ((Button)sender).TransformToAncestor(this).Transform(new System.Windows.Point(0, 0));
            pt2.Y += 60;
            showsList.Display(pt2);
        }
        private void OnProjectSelected(object sender, PickListEventArgs e)
        {
            myVM.LoadShows4Project(e.SelectedName);
            projectsList.Hide();
        }
        private void OnShowSelected(object sender, PickListEventArgs e)
        {
            myVM.LoadCues4Show(e.SelectedName);
            showsList.Hide();         
        }
        private void OnList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes the sender is a SurfaceListBox; any other sender leaves l null.
            ListBox l = sender as SurfaceListBox;

            // The count is taken before the other list is cleared. For example, with 2 tray items
            // selected, clicking a cue gives 2 + 1 = 3 here. The UnselectAll below raises the
            // tray's SelectionChanged, and if that also comes here it recounts to 0 + 1 = 1.
            myVM.NoCuesSelected = TrayList.SelectedItems.Count + CueList.SelectedItems.Count;
            if (l.SelectedItems.Count > 0)
            {
                // Cliked on a cue in the Cue List, so unselect all cues in the Tray List, and vice-versa
                if (l == CueList)
                    TrayList.UnselectAll();
                else
                    CueList.UnselectAll();
            }

            e.Handled = false;
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            // Hides the cursor during drag feedback. Handled = true stops WPF from setting its
            // default drag cursor.
            Mouse.SetCursor(Cursors.None);
            e.Handled = true;
        }

        private void onMenuIsBehind(object sender, EventArgs e)
        {
            if (projectsList != null)
                projectsList.Visibility = Visibility.Collapsed;
            if (showsList != null)
                showsList.Visibility = Visibility.Collapsed;

        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // disable right mouse click in preview, because we don't have RMB option in preview
            e.Handled = true;
        }

        // sets the active border to yellow suggesting to the user which container is accepting cues
        private void OnNewActiveDropContainer(object sender, ActiveDropContainerEventArgs args)
        {
            // Any active box other than CueList is treated as the tray. IsActive false resets both
            // borders to gray.
            if (args.IsActive)
            {
                if (args.ActiveBox == CueList)
                {
                    CueListBorder.BorderBrush = ActiveBorderBrush;
                    TrayBorder.BorderBrush = InActiveBorderBrush;
                }
                else
                {
                    CueListBorder.BorderBrush = InActiveBorderBrush;
                    TrayBorder.BorderBrush = ActiveBorderBrush;
                }
            }
            else
            {
                TrayBorder.BorderBrush = InActiveBorderBrush;
                CueListBorder.BorderBrush = InActiveBorderBrush;
            }
        }

        // fires when the item had been double clicked in the Cue List BIG DEAL
        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reset first so that a double-click outside any item leaves it null.
            doubleClickedCue = null;
            // to find if double-clicked on item in the list we'll walk up the visual tree from the event source until we get to the list
            // This shouldn't go very far before we find the list we clicked in. Helps us to ascertain that double-click was inside the cue list
            // (or indeed where)
            for (DependencyObject targetElement = (DependencyObject)e.OriginalSource; targetElement != null; targetElement = System.Windows.Media.VisualTreeHelper.GetParent(targetElement))
            {
                // Uses an exact type match, so subclasses of SurfaceListBoxItem are not picked up.
                if (targetElement.GetType() == typeof(SurfaceListBoxItem))
                {
                    SurfaceListBoxItem item = targetElement as SurfaceListBoxItem;
                    doubleClickedCue = item.Content as CueItem;
                    break;
                }
                else
                {
                    // Stops at the list itself, so a double-click on list background never climbs
                    // into outer containers.
                    if (targetElement == CueList || targetElement == TrayList)
                        break;
                }
            }
            // if not null, we double-clicked on an item in the list...
            // if the double click was on the list container, the doubleClickedCue will be null at this point.
            if (doubleClickedCue != null)
            {
                // subscribe to the request...
                cueActionPanel.CueActionRequest += new EventHandler<CueActionEventArgs>(cueActionPanel_CueActionRequest);

                // specify which cue is getting the action
                cueActionPanel.CueNumber = doubleClickedCue.CueNum;
                // The panel keeps only the number and name. Later actions work on doubleClickedCue
                // itself.
                cueActionPanel.CueName = doubleClickedCue.CueName;

                // Display the panel
                Point offset = new Point(40, 20);
                // The offset (40, 20) is passed straight to the panel's Display.
                cueActionPanel.Display(offset);
            }

            // Marked handled so the double-click does not travel further up the tree.
            e.Handled = true;
        }
        // Action responder gets handled here...
        // each case is the symbiotic relationship of the cue panel and this listener.
        private void cueActionPanel_CueActionRequest(object sender, CueActionEventArgs args)
        {
            // The handler removes its own subscription at the end. Since one is added per
            // double-click, each double-click gets a single response.
            switch (args.Request)
            {
                // do the re-naming thing...
                case CueActionPanel.ReturnValues.RET_RENAME:
                    string oldName = doubleClickedCue.CueName;
                    // The pattern requires a first character that is not whitespace, followed only
                    // by letters, decimal digits, whitespace or punctuation.
                    TouchKeyboard keyboard = TouchKeyboard.GetTouchKeyboard(0, "Rename", oldName, 50, @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$", "", false);
                    keyboard.CloseWhenHidden = true;
                    // Result and Text are read right after ShowKbd returns. An unchanged name or a
                    // result other than true leaves the cue untouched.
                    keyboard.ShowKbd(this);

                    if (keyboard.Result == true)
                    {
                        if (keyboard.Text != oldName)
                        {
                            List<string> nameList = new List<string>();

                            // Only names in CueList are collected, so a name used in the tray is
                            // not treated as a clash. The cue's own old name is in the list, but
                            // the new name already differs from it.
                            foreach (CueItem item in CueList.Items)
                                nameList.Add(item.CueName);

                            string newCueName = keyboard.Text;

                            // Any exact match sends the name to CueMaster.FixDuplicateName, and
                            // its result is used as the new name.
                            if (nameList.FindAll(x => x == newCueName).Count() > 0)
                                newCueName = CueMaster.FixDuplicateName(nameList, newCueName, 50, 1);

                            doubleClickedCue.CueName = newCueName;
                            // Marks the cue as edited after its name has been replaced.
                            doubleClickedCue.IsChanged = true;
                        }
                    }
                    break;
                // do a deletionary function on this one part of the plan...
                case CueActionPanel.ReturnValues.RET_DELETE:
                    string messageString = string.Format("Deleting cue: '{0}'.  Are you sure?", doubleClickedCue.CueName);

                    MessageBoxWnd dlg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                    dlg.MessageBoxWind(App.ScreenIndex, "Delete Cue", messageString, MessageBoxButton.OKCancel,
                        MessageBoxWnd.MessageType.MESSAGE, false);

                    // ShowDialog blocks until the user answers, so Result is final when it is
                    // checked.
                    dlg.ShowDialog();
                    if (dlg.Result == MessageBoxResult.OK)
                    {
                        CueListEditorVM vm = (CueListEditorVM)DataContext;
                        //Trigger the Selected count animation
                        doubleClickedCue.IsChecked = true;
                        // IsChecked is set before the delete command runs, which triggers the
                        // selected-count animation.
                        if (vm.CommandDeleteCue.CanExecute(doubleClickedCue))
                            vm.CommandDeleteCue.Execute(doubleClickedCue);
                    }
                    break;
                // cancel, do nothing 
                case CueActionPanel.ReturnValues.RET_CANCEL:
                    break;
                default:
                    break;
            }

            // de-subscribe to the request..
            cueActionPanel.CueActionRequest -= new EventHandler<CueActionEventArgs>(cueActionPanel_CueActionRequest);
        }
        #endregion

        #region Methods

        private void CueListEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Picks the glass style or the default style, the same way the settings panel does.
            if (SystemParameters2.Current.IsGlassEnabled)
            {
                this.Style = (Style)this.Resources[STR_GlassStyle];
            }
            else
            {
                this.Style = null;
            }
            Left = App.AutoLeft;
            // The loaded Top is stored in _OriginalTop so Slide_Completed can restore it later.
            _OriginalTop = Top = App.AutoTop;
        }

        /// <summary>
        /// Clears selection in both lists. Each UnselectAll can raise SelectionChanged and update
        /// the selected count.
        /// </summary>
        private void ClearSelBtn_Click(object sender, RoutedEventArgs e)
        {
            TrayList.UnselectAll();
            CueList.UnselectAll();
        }

        private void onCueList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// Fills in the storyboard's animations by name before starting it. Slide goes from the
        /// current Top to Height - Top, for example Top 0 and Height 1080 slide from 0 to 1080.
        /// Opacity fades from 1 to 0.7. Any exception is swallowed, so a failure leaves the window
        /// as it was.
        /// </summary>
        internal void Killed()
        {
            try
            {
                Storyboard storyboard = (Storyboard)this.Resources["SlideStoryboard"];
                Debug.Assert(storyboard != null, "SlideStoryboard XAML Elementnot found.");
                foreach (DoubleAnimation anim in storyboard.Children)
                {
                    switch (anim.Name)
                    {
                        case "Slide":
                            anim.From = this.Top;
                            anim.To = this.Height - this.Top;
                            break;
                        case "Opacity":
                            anim.From = (double)1;
                            anim.To = (double).7;
                            break;
                        default:
                            Debug.Assert(true, "Unexpected DoubleAnimation element in SlideStoryboard");
                            break;
                    }

                }
                // Begin(this) runs the animations against this window.
                storyboard.Begin(this);
            }
            catch { }
        }
        private void Slide_Completed(object sender, EventArgs e)
        {
            // Hides the window first, then moves it back to App.AutoLeft and the stored top, so
            // the next show appears in its normal place.
            this.Visibility = Visibility.Hidden;
            Left = App.AutoLeft;
            Top = _OriginalTop;
            this.Cursor = Cursors.None;
        }
        private void Opacity_Completed(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            // Opacity goes back to 1 after hiding, so the window is not dimmed when it is shown
            // again.
            this.Opacity = 1;
            this.Cursor = Cursors.None;
        }
        #endregion
    }
}
