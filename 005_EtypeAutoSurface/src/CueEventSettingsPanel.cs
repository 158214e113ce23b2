/*
 * Shows a single settings window where the user picks a project, then a show, then a cue from the
 * view model. Project and show choices come from two pop-up pick lists placed just below their
 * buttons. Choosing a project asks the view model to load its shows, and choosing a show asks it
 * to load its cues. Factory replaces the static view model on every call but builds the window
 * only once. The DataContext and the pick lists' item sources therefore come from the first view
 * model, while the event handlers use the most recent one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Data;
using Galritra.Objects;

using Etype_AutoSurface;
using Etype_AutoSurface.ViewModel;

using SharedResources;
using SharedUserControls;
using System.Windows.Controls.Primitives;
using Microsoft.Windows.Shell;
using Microsoft.Surface.Presentation.Controls;

namespace Etype_AutoSurface
{
    /// <summary>
    /// Interaction logic for SettingsPanel.xaml
    /// </summary>
    public partial class CueEventSettingsPanel : Window
    {
        #region Constants

        /// <summary>
        /// Resource key of the style applied when desktop glass is enabled.
        /// </summary>
        const string STR_GlassStyle = "GlassStyle";
        const string STR_SelectShow = "Select Show...";
        const string STR_SelectProject = "Select Project...";

        #endregion

        #region private variables

        private static CueEventSettingsPanel instance;
        private static PickList projectsList;
        private static PickList showsList;
        private static CueEventSettingsVM myVM;

        #endregion

        #region C'tor, etc.

        // private constructor for factor pattern.
        private CueEventSettingsPanel()
        {
            InitializeComponent();
            // Fixed window height in device-independent units.
            this.Height = 1080;

            // On CT_DA21 consoles the content is moved down by the notification bar height.
            if (Galritra.Objects.BaseObject.DALRIVIK_Consoletype == Galritra.Objects.BaseObject.eDALRIVIK_ConsoleType.CT_DA21)
            {
                MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }
            // The pick lists are static and rebuilt on each construction. Only the project list
            // gets the Deactivated handler that collapses both lists.
            projectsList = new PickList();
            projectsList.List.ItemsSource = myVM.Projects;
            projectsList.ItemSelected += new EventHandler<PickListEventArgs>(OnProjectSelected);
            projectsList.Deactivated += new EventHandler(onMenuIsBehind);
            projectsList.Hide();

            showsList = new PickList();
            showsList.List.ItemsSource = myVM.Shows;
            showsList.ItemSelected += new EventHandler<PickListEventArgs>(OnShowSelected);
            showsList.Hide();

        }

        // singleton instance can be only created through a factory method.
        public static CueEventSettingsPanel Factory(CueEventSettingsVM VM)
        {
            Debug.Assert(VM != null);

            // only create a new instance of the panel if there isn't one already
            myVM = VM;

            if (instance == null)
            {
                // Top -2000 keeps the window off screen until MidiEditor_Loaded moves it to
                // App.AutoTop.
                instance = new CueEventSettingsPanel { Top = -2000, DataContext = myVM };
            }

            return instance;
        }

        #endregion

        #region Event Functions

        private void Projects_Click(object sender, RoutedEventArgs e)
        {
            // Maps the button's top-left corner into window coordinates and moves it 60 units
            // down, so the list opens under the button.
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
            // Shows are loaded before the list hides, so the view model is updated before the
            // pop-up goes away.
            myVM.LoadShows4Project(e.SelectedName);
            projectsList.Hide();
        }
        private void OnShowSelected(object sender, PickListEventArgs e)
        {
            myVM.LoadCues4Show(e.SelectedName);
            showsList.Hide();
        }


        /// <summary>
        /// Collapses both pick lists, not just the one that lost activation.
        /// </summary>
        private void onMenuIsBehind(object sender, EventArgs e)
        {
            if (projectsList != null)
                projectsList.Visibility = Visibility.Collapsed;
            if (showsList != null)
                showsList.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Hands the cue list's selected index to the view model's selected-item command.
        /// </summary>
        private void OnCueSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and CanExecute decides whether that
            // value is passed on.
            if (myVM.CommandSelectedItem.CanExecute(CueListCtl.CueList.SelectedIndex))
                myVM.CommandSelectedItem.Execute(CueListCtl.CueList.SelectedIndex);
        }

        private void MidiEditor_Loaded(object sender, RoutedEventArgs e)
        {

            // Applies the glass style only while glass composition is on; otherwise it falls back
            // to the default style.
            if (SystemParameters2.Current.IsGlassEnabled)
            {
                this.Style = (Style)this.Resources[STR_GlassStyle];
            }
            else
            {
                this.Style = null;
            }

            Left = App.AutoLeft;
            Top = App.AutoTop;
        }

        #endregion

        #region Methods


        #endregion

    }
}
