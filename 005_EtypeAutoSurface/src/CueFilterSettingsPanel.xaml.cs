/*
 * A single-instance window for assigning filters to cues. Factory stores the view model in a
 * static field before the private constructor runs, because the constructor binds the project and
 * show pick lists to that view model's collections. Picking a project unchecks every filter and
 * loads that project's shows; picking a show loads its cues. Clicks on the cue list are
 * intercepted in PreviewMouseDown, either to deselect or, in copy mode, to copy filters to a cue;
 * selection changes go to the view model's selected-item command. Filter toggle buttons use a
 * timer set to the system double-click time to tell single clicks, handled when the timer fires,
 * from double clicks on the same button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Windows.Shell;
using Etype_AutoSurface;
using Etype_AutoSurface.ViewModel;
using CueControls;
using Galritra.Data;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Media.Animation;
using Galritra.Objects;
using System.Diagnostics;

namespace Etype_AutoSurface
{
    /// <summary>
    /// Interaction logic for CueFilterSettingsPanel.xaml
    /// </summary>
    public partial class CueFilterSettingsPanel : Window
    {
        #region Definse
        private const string STR_GlassStyle = "GlassStyle";
        private const string STR_SelectShow = "Select Show...";
        private const string STR_SelectProject = "Select Project...";
        #endregion

        /// <summary>
        /// Created once by Factory and returned on every later call. The two pick lists below are
        /// static as well and are created in the constructor.
        /// </summary>
        private static CueFilterSettingsPanel instance = null;

        private static PickList projectsList;
        private static PickList showsList;

        /// <summary>
        /// Created on the first filter click and reused afterwards. While it is running, a further
        /// click is treated as the second click of a possible double click.
        /// </summary>
        private DispatcherTimer _ClickTimer = null;
        /// <summary>
        /// Tag of the previous filter button click, compared with the next click's tag to detect a
        /// double click on the same button.
        /// </summary>
        private string _PreviousButtonTag = null;
        /// <summary>
        /// Tag waiting for the timer to fire. It is cleared when a double click consumes it, so
        /// HandleTimer then does nothing.
        /// </summary>
        private string _SavedFilterTag;
        private static ViewModel.CueFilterSettingsVM myVM;
        /// <summary>
        /// Index of the last clicked cue in myVM.Cues, or -1 if the cue is not in that list.
        /// </summary>
        private int _DoubleClickedIndex;


        #region Constructor and Factory method
        private CueFilterSettingsPanel()
        {
            InitializeComponent();

            #region Surface 2.0 resizing
            
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.CONSOLE_SURFACEDUO)
            {
                MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }
            #endregion

            #region Projects picklist event handling and initialisation
            projectsList = new PickList();
            // myVM must already be set here, which Factory does before it calls this constructor.
            projectsList.List.ItemsSource = myVM.Projects;
            projectsList.ItemSelected += new EventHandler<PickListEventArgs>(OnProjectSelected);
            // Only the project list has a handler that hides both lists when it loses activation.
            projectsList.Deactivated += new EventHandler(onMenuIsBehind);
            projectsList.Hide();
            #endregion

            #region Shows picklist event handling and initialisation
            showsList = new PickList();
            showsList.List.ItemsSource = myVM.Shows;
            showsList.ItemSelected += new EventHandler<PickListEventArgs>(OnShowSelected);
            showsList.Hide();
            #endregion

            #region Event Handling
            // Whenever the list regenerates its item containers, for example after a show's cues
            // load, the selection is cleared.
            this.CueListCtl.CueList.ItemContainerGenerator.StatusChanged += new EventHandler(OnCueListGeneration);
            #endregion
        }

        /// <summary>
        /// Factory method to act as the Singelton pattern
        /// </summary>
        /// <returns></returns>
        public static CueFilterSettingsPanel Factory(Etype_AutoSurface.ViewModel.CueFilterSettingsVM VM)
        {
            Debug.Assert(VM != null);
            // myVM is replaced on every call, so the handlers act on the latest view model.
            // DataContext and the pick list sources are set only when the window is first created.
            myVM = VM;
            if (instance == null)
            {
                //create an instance only if it does not exist 
                instance = new CueFilterSettingsPanel()
                {
                    Top = -2000,     //ensure that window is not visible nor takes up screen space after being created.
                    DataContext = myVM
                };
            }
            //return a new or existing instance of this class
            return instance;
        }
        #endregion

        #region Events
        void Projects_Click(object sender, RoutedEventArgs e)
        {
            #region Show Project Selector

            Point transformedVals = new Point();
            Button b = (Button)sender;
            // Converts the button's top-left corner into window coordinates. A button at (120, 40)
            // puts the list at (120, 100) after the 60 pixel shift below.
            transformedVals = b.TransformToAncestor(this).Transform(new Point(0, 0));

            //lower it 60 pixels, so it doesn't hide button
            transformedVals.Y += 60;

            //show it
            projectsList.Display(transformedVals);
            #endregion
        }

        void Shows_Click(object sender, RoutedEventArgs e)
        {
            #region Show Show Selector
            Point transformedVals = new Point();
            Button b = (Button)sender;
            transformedVals = b.TransformToAncestor(this).Transform(new Point(0, 0));

            //lower it 60 pixels, so it doesn't hide button
            transformedVals.Y += 60;

            //show it
            showsList.Display(transformedVals);
            #endregion
        }

        void ListBoxItem_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Marks double clicks on list items as handled so they don't travel further up the
            // element tree.
            e.Handled = true;
        }

        void OnProjectSelected(object sender, PickListEventArgs e)
        {
            // Every filter is unchecked before the new project's shows load, so no checks carry
            // over from the previous project.
            for (int i = 0; i < myVM.Filters.Count; i++)
                if (myVM.Filters[i].IsChecked)
                    myVM.Filters[i].IsChecked = false;

            myVM.LoadShows4Project(e.SelectedName);
            projectsList.Hide();
        }

        void OnShowSelected(object sender, PickListEventArgs e)
        {
            myVM.LoadCues4Show(e.SelectedName);
            showsList.Hide();
        }

        void OnFilterButtonChecked(object sender, RoutedEventArgs e)
        {
            ToggleButton b = sender as ToggleButton;
            if (b != null)
            {
                // The button grows only when the list has cues. With an empty list, checking the
                // button leaves its size unchanged.
                if (CueListCtl.CueList.Items.Count > 0)
                {
                    ExpandToggleButton(b);
                }
                e.Handled = true;
            }
        }

        void OnFilterButtonUnchecked(object sender, RoutedEventArgs e)
        {
            ToggleButton b = sender as ToggleButton;
            if (b != null)
            {
                if (CueListCtl.CueList.Items.Count > 0)
                {
                    ContractToggleButton(b);
                }
            }
            e.Handled = true;
        }

       /// <summary>
        /// Handles PreviewMouseDown on the cue list: clicking the selected cue again clears the selection,
        /// in copy mode the current filters are copied to the clicked cue.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnCueList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool StopProcessing = false;

            CueItem clickedCue = GetClickedCue(e);
            if (clickedCue != null)
            {
                // Recorded whether or not the click is swallowed below, because copy mode uses it
                // as the target index.
                _DoubleClickedIndex = myVM.Cues.IndexOf(clickedCue);

                //  If normal editing and item has been selected and clicked upon again, then clear all selections on CueList.
                //  The 'selectedindex' is only tested because of possible error message below, but seems only to be 
                //  possible for selectmode=multi anyway.
                if ((myVM.EditCopyMode == CueFilterSettingsVM.EditCopyModes.EDIT) && (CueListCtl.CueList.SelectedIndex == _DoubleClickedIndex))
                {
                    // Clicking the already selected cue in edit mode clears the selection and
                    // every filter button.
                    CueListCtl.CueList.UnselectAll();
                    myVM.UnCheckAllFilterButtons();
                    StopProcessing = true;
                }
                // Tested independently of the edit-mode check above. In the ALL_CUES state a click
                // never selects a cue: any selection is cleared and the click is swallowed.
                if (myVM.CueListEditState == CueFilterSettingsVM.CueListEditStates.ALL_CUES)
                {
                    if (CueListCtl.CueList.SelectedIndex >= 0)
                        CueListCtl.CueList.UnselectAll();       //needed to prevent error message below
                    StopProcessing = true;
                }
                else if (myVM.EditCopyMode == CueFilterSettingsVM.EditCopyModes.COPY)
                {
                    if (CueListCtl.CueList.SelectedIndex >= 0)
                        CueListCtl.CueList.UnselectAll();       //needed to prevent error message below
                    // In copy mode the click copies the current filter settings onto the clicked
                    // cue instead of selecting it.
                    myVM.CopyFilters2Cue(_DoubleClickedIndex);
                    StopProcessing = true;
                }
            }
            // Only swallowed clicks are marked handled. Other clicks reach the list box, which
            // selects the cue and raises OnCueSelectionChanged.
            e.Handled = StopProcessing;
        }

        /// <summary>
        /// Walks up the visual tree from the element that was hit until it finds a
        /// SurfaceListBoxItem, and returns that item's content as a CueItem. The walk stops at the
        /// list itself, so clicks on empty list space, or on items whose content isn't a CueItem,
        /// return null.
        /// </summary>
        private CueItem GetClickedCue(MouseButtonEventArgs e)
        {
            CueItem item = null;    ///Return result

            for (DependencyObject obj = (DependencyObject)e.OriginalSource;
                   obj != null && obj != CueListCtl.CueList; 
                   obj = VisualTreeHelper.GetParent(obj))
            {

                // Requires an exact type match, so a subclass of SurfaceListBoxItem is not
                // recognised.
                if (obj.GetType() == typeof(SurfaceListBoxItem))
                {
                    SurfaceListBoxItem item1 = obj as SurfaceListBoxItem;
                    item = item1.Content as CueItem;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Hands the cue list's selected index to the view model's selected-item command.
        /// </summary>
        private void OnCueSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // After UnselectAll the index passed is -1; the command's CanExecute decides whether
            // that runs.
            if (myVM.CommandSelectedItem.CanExecute(CueListCtl.CueList.SelectedIndex))
                myVM.CommandSelectedItem.Execute(CueListCtl.CueList.SelectedIndex);
        }

        void OnCueListGeneration(object sender, EventArgs e)
        {
            CueListCtl.CueList.UnselectAll();
        }

        void onMenuIsBehind(object sender, EventArgs e)
        {
            if (projectsList != null)
                projectsList.Visibility = Visibility.Hidden;
            if (showsList != null)
                showsList.Visibility = Visibility.Hidden;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Installs a fresh 1.0 scale about the button's centre and builds a 50 ms animation from
        /// 1.0 to 1.25. The storyboard is begun once with the animation aimed at ScaleX, then again
        /// after it is retargeted to ScaleY.
        /// </summary>
        private void ExpandToggleButton(ToggleButton button)
        {
            // Define our Storyboard
            Storyboard storyboard = new Storyboard();

            // Increase the Button to 125% of its original size
            ScaleTransform scale = new ScaleTransform(1, 1);
            // Scaling about the centre keeps the button in place while it grows.
            button.RenderTransformOrigin = new Point(0.5, 0.5);
            button.RenderTransform = scale;
            button.Opacity = 1.0;

            // Define our Animaiton
            DoubleAnimation animation = new DoubleAnimation();

            // Set its duration to 50ms
            animation.Duration = TimeSpan.FromMilliseconds(50);

            // Tell it to animate from 100% scale to 125% scale
            animation.From = 1.0;
            animation.To = 1.25;

            // Add the Animation to the Storyboard
            storyboard.Children.Add(animation);

            // Set the Animation's target properties
            Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(animation, button);

            // Run the storyboard  
            storyboard.Begin();

            Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(animation, button);

            storyboard.Begin();
            button.Opacity = 1.0;
        }

        /// <summary>
        /// Replaces any grown transform with a fresh unscaled one and dims the button to 0.8
        /// opacity, without animation.
        /// </summary>
        private void ContractToggleButton(ToggleButton button)
        {
            // Reset the Button to its original size
            ScaleTransform scale = new ScaleTransform(1, 1);
            button.RenderTransformOrigin = new Point(0.5, 0.5);
            button.RenderTransform = scale;
            button.Opacity = 0.8;
        }
        #endregion


        void CueFilterPanel_Loaded(object sender, RoutedEventArgs e)
        {
            if (SystemParameters2.Current.IsGlassEnabled)
            {
                // The glass style is used only while desktop glass is enabled; otherwise the
                // default style applies.
                this.Style = (Style)this.Resources[STR_GlassStyle];
            }
            else
            {
                this.Style = null;
            }
            // Takes the position shared through App, overriding the off-screen Top that Factory
            // set.
            this.Left = App.AutoLeft;
            this.Top = App.AutoTop;
        }

        /// <summary>
        /// First click on button A saves A and starts the timer. If A is clicked again before the
        /// interval ends, the channel selection command runs with A and the pending single click is
        /// dropped. If button B is clicked instead, B runs at once as a click, and A's click still
        /// runs when the timer fires.
        /// </summary>
        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ToggleButton button;
                if ((button = (sender as ToggleButton)) != null)
                {
                    string tag = button.Tag.ToString();
                    if (_ClickTimer == null)
                    {
                        // The interval equals the system double-click time in milliseconds.
                        _ClickTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, System.Windows.Forms.SystemInformation.DoubleClickTime) };
                        _ClickTimer.Tick += new EventHandler(HandleTimer);
                    }
                    if (!_ClickTimer.IsEnabled)
                    {
                        _SavedFilterTag = button.Tag.ToString();
                        _ClickTimer.Start();
                        e.Handled = true;
                    }
                    else
                    {
                        //  and hence this is doubleclick
                        if (_PreviousButtonTag == tag)
                        {
                            if (myVM.CommandFilterChannelSelection.CanExecute(tag))
                                myVM.CommandFilterChannelSelection.Execute(tag);
                            _SavedFilterTag = null;
                            _ClickTimer.Stop();
                        }
                        else
                        {
                            if (myVM.CommandClickedButton.CanExecute(tag))
                                myVM.CommandClickedButton.Execute(tag);
                        }
                        e.Handled = true;
                    }
                    // Recorded on every click so that the next click within the interval can be
                    // compared with it.
                    _PreviousButtonTag = button.Tag.ToString();
                }
            }
            catch (SystemException ex)
            {
                // Exceptions are logged with the method name and line and are not rethrown.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        System.Reflection.MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Stops the timer so it fires once per single click. It then runs the click command for
        /// the saved tag, unless a double click has already cleared that tag.
        /// </summary>
        private void HandleTimer(object sender, EventArgs e)
        {
            _ClickTimer.Stop();
            if (_SavedFilterTag != null)
            {
                if (myVM.CommandClickedButton.CanExecute(_SavedFilterTag))
                    myVM.CommandClickedButton.Execute(_SavedFilterTag);
                _SavedFilterTag = null;
            }
        }
    }
}
