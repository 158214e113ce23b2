/*
 * Builds the single project and show management window, binds its lists and buttons to parts of an
 * automation view model, and shows small ellipse markers when more content lies to the left or
 * right of the horizontal scroll view. Factory creates and wires the window once, and the scroll
 * handler then updates the markers as the user scrolls. The window starts off-screen and moves to
 * the app's automation position when it loads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Etype_AutoSurface.ViewModel;
using SharedUserControls;
using Microsoft.Windows.Shell;

namespace Etype_AutoSurface {
	/// <summary>
	/// Interaction logic for ProjectShowManager.xaml
	/// </summary>
	public partial class ProjectShowManager : Window,INotifyPropertyChanged {
		#region Constructors

		private ProjectShowManager(){
			InitializeComponent();

		    Height = 1080;
            // On the NodeTest console type, the content is offset downward by
            // NotificationbarHeight.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.NodeTest)
            {
                this.MetaContainer.Margin = new System.Windows.Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);
            }
            SetShowsAutoEditMode();
        } //constructor

        public static ProjectShowManager Factory(AutomationVM automationVM) {
            // Only the first call with a non-null view model builds the window; later arguments
            // are ignored, and a null on the first call returns null.
            if (instance == null){
                Debug.Assert(automationVM != null);
                if (automationVM != null){
                    // if instance is not created, create it, and bind it's parent with the viewmodel
                    instance = new ProjectShowManager {Top = -2000};
		            instance.SetDataContext(automationVM); // That's for the whole view.

		            // Sub lists are set here:
                    instance.ActiveProjectShowList.DataContext = automationVM.ActiveProjectShows;
                    instance.ProjectEditList      .DataContext = automationVM.Projects;
                    instance.ShowEditList         .DataContext = automationVM.Shows;
                    instance.UsbFlashDriveList    .DataContext = automationVM.UsbExportFiles;
                    instance.ProjectButton        .DataContext = automationVM;
                    instance.ActiveProjectShowList.DataContext = automationVM.ActiveProjectShows;

                    instance.ButtonStrip.DataContext = automationVM;
                    instance.ToProjectsBtn.DataContext = automationVM;
                    instance.AddBtn.DataContext = automationVM;
                    // Both markers start hidden until a scroll event shows that content is
                    // clipped.
                    instance.SetEllipse(false,false);// LEFT ELLIPSE and RIGHT ELLIPSE are scroll signifiers. I want them to appear only when needed.
                }
            }
            return instance;
        }

	    public void SetDataContext(ViewModelBase sVM)
	    {
			Debug.Assert(sVM != null, "sVM is null.");
	        this.DataContext = sVM;
		    CloseBtn.DataContext = sVM;
		    UsbKeyPanelTitle.DataContext = sVM;
	    }

		private void SetEllipse(bool Left, bool Right){
            // Writes through the static instance, so it relies on Factory having assigned it
            // first.
            instance.ellipseLeft.Visibility = Left ? Visibility.Visible : Visibility.Hidden;
            instance.ellipseRight.Visibility = Right ? Visibility.Visible : Visibility.Hidden;
        } //SetEllipse

		#region Events
		#endregion
		#endregion

		#region Methods
		//Properties and Fields
		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyUpdate(String fieldName){
			Debug.Assert(!String.IsNullOrEmpty(fieldName), "fieldName is null or empty.");

			//If anything is listening
			if(PropertyChanged != null){
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
			}
		}

        private void OnScrollChanged(object sender, ScrollChangedEventArgs e) {
         
	        bool Left = false;
            bool Right = false;

            // Example: with extent 2000, viewport 1500 and offset 150, the left marker shows (150
            // > 100) and so does the right one (2000 - 150 - 1500 = 350 > 100); at offset 450 the
            // remaining 50 hides the right marker.
            if (e.HorizontalOffset > ScrollTrigger)
                Left = true;
            if ((e.ExtentWidth - e.HorizontalOffset - e.ViewportWidth) > ScrollTrigger)
                Right = true;
            SetEllipse(Left, Right);
        }

        private void OnContextMenuOpening(object sender, ContextMenuEventArgs e) {
            // Marking the event handled suppresses any context menu in this window.
            e.Handled = true;
        }

		private void SetShowsAutoEditMode() {
        } //SetShowsAutoEditMode
		#endregion Methods

        #region
        private enum PanelType {
            Projects,
            Shows,
            USBKey
        }

        /// <summary>
        /// Distance in scroll units that must be hidden on a side before that side's marker shows.
        /// </summary>
        private const int ScrollTrigger = 100;
		#endregion Constants

		#region Private Fields
		private const string STR_GlassStyle = "GlassStyle";
		private static ProjectShowManager instance = null;
		#endregion Private Fields

		#region Private Properties

		#endregion Private Properties

		#region things i had to get out of here.
		const int INT_FocussedFontSize = 28;
        const int INT_UnfocussedFontSize = 26;

        const int INT_FocussedBorderThickness = 8;
        const int INT_UnfocussedBorderThickness = 4;
		#endregion things i had to get out of here.

		private void Editor_Loaded(object sender, RoutedEventArgs e) {
			// The glass style is taken from this window's resources only when desktop glass is
			// enabled; otherwise the default style applies.
			if (SystemParameters2.Current.IsGlassEnabled) {
				Style = (Style)Resources[STR_GlassStyle];
			} else {
				Style = null;
			}
			Left = App.AutoLeft; // set my specified position
			Top = App.AutoTop;
		}
	} //ProjectShowManager
} //namespaces
