/*
 * Runs the central cue-list window and its hand-off with CueActionsWindow.Reference. Create builds
 * the window and reads the show name from the show XML file. It stores the name and location as
 * state values and writes the PROJECT/SHOW header into both windows. Setting PropCueOptionsShown
 * under CentreSurfaceDm.CueListLock switches between the actions window and this list, and each
 * display path sets DM.CentreScreenStatus flags and calls DM.UpdateHWSwitches. Selection changes
 * pass the chosen CueVM to the show model, scroll the list and recompute the navigation flags.
 * RenameCue edits a cue name through a touch keyboard.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Reflection;
    using System.Xml;
    using System.Windows.Threading;

    using Galritra.Data;
    using Galritra.Objects;

    using Etype_CentreSurface;

    using Microsoft.Surface.Presentation.Controls;
    using Microsoft.Win32;
    using Etype_CentreSurface.ViewModel;
    using Etype_CentreSurface.ControlCue;
    using SharedResources;
    using SharedUserControls;
    using LorroFen;
    using Galritra;
    using Galritra.Objects.StateVariablesIds;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using System.Windows.Interop;
    using System.Windows.Controls.Primitives;

    public partial class CueWindow
    {
        /// <summary>
        /// This constructor only stores dm; it runs neither InitializeComponent nor any sizing.
        /// </summary>
        private CueWindow(CentreSurfaceDm dm)
            : base(dm)
        {
            DM = dm;
        }


        //Show Loaded
        private CueWindow(CentreSurfaceDm dm, string showFileLoc)
            : base(dm)
        {
            DM = dm;
            Location = showFileLoc;
            Topmost = true;
            this.InitializeComponent();

            // The window joins dm.CentralWindows during construction, before Create parses the
            // show file.
            dm.CentralWindows.Add(this as Window);
            this.TogglePreViewProperty = 0.4f;
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            
            // The content area is shrunk by the notification bar height and pushed down by the
            // same amount, so it starts just below the bar.
            MetaContainer.Height =BaseObject.CentralScrenHeight-BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin= new System.Windows.Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
        }

        public static CueWindow Create(CentreSurfaceDm dm,string showFileLoc)
        {
            // If building the window, loading the XML or reading the node throws, the exception
            // goes to the console and Create returns null, so callers must handle a null window.
            try
            {
                var window = new CueWindow(dm, showFileLoc);
                var xmlDoc =new XmlDocument();
                xmlDoc.Load(showFileLoc);
                // When the XPath matches no node, SelectSingleNode returns null, and reading
                // .Value then throws into the catch below.
                var showName = xmlDoc.SelectSingleNode(EcoProp.CurrentShowNameXPath).Value;

                dm.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsShowDefault_Name, showName, true); 
                dm.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsShowDefault_Location, window.Location, true);
                EcoProp.Save();

                // Both windows get the same header; for example, project "Tour" and show "Act1"
                // give "PROJECT: Tour / SHOW: Act1".
                CueActionsWindow.Reference.ShowNameHead.Text = window.ShowNameHead.Text = STR_PROJECT + EcoProp.ProjectActiveName + " / " + STR_SHOW + showName;
                dm.CentreScreenStatus.MenuDisplay = true;
                dm.CentreScreenStatus.Store = true;
                return window;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format(STR_ExceptionMsg, MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                return null;
            }
        }

        #region Properties

        public bool PropCueOptionsShown
        {
            get
            {
                // Reads and writes share CentreSurfaceDm.CueListLock, and the setter holds it
                // while the display methods run.
                lock (CentreSurfaceDm.CueListLock)
                {
                    return this.propCueOptionsShown;
                }
            }
            set
            {
                lock (CentreSurfaceDm.CueListLock)
                {
                    {
                        this.propCueOptionsShown = value;
                        if (this.propCueOptionsShown)
                            DisplayCueActionsWnd();
                        else
                        {
                            // On a Core_250Surface console, clearing the flag only records the
                            // value and leaves the windows as they are.
                            if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.Core_250Surface)
                                DisplayCueListWnd();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stays true until the first DisplayCueListWnd call, which clears it instead of calling
        /// MoveCentralWindows.
        /// </summary>
        private bool StartupFlag = true;
        private bool propCueOptionsShown;
        private float _TogglePreViewProperty;
        private bool _PreViewProperty = true;
        private const string STR_SHOW = "SHOW: ";
        private const string STR_PROJECT = "PROJECT: ";
        /// <summary>
        /// Placeholders are the method name, the exception's line and the exception text; Create
        /// and RenameCue use it for console output.
        /// </summary>
        private const string STR_ExceptionMsg = "Unexpected exception in method: '{0} (line: {1})', message: '{2}'.";

        public bool PreViewProperty
        {
            get
            {
                return _PreViewProperty;
            }
            set
            {
                _PreViewProperty = value;
            }
        }

        public float TogglePreViewProperty
        {
            get
            {
                return _TogglePreViewProperty;
            }
            set
            {
                _TogglePreViewProperty = value;
            }
        }

        /// <summary>
        /// Both constructors set DM, and the instance methods read the status flags and controllers
        /// through it.
        /// </summary>
        private CentreSurfaceDm DM { get; set; }

        private string Location { get; set; }

        private CueWindow Reference { get; set; }

        
        #endregion Properties



        /// <summary>
        /// This window drops Topmost first, so the actions window, shown and made topmost, stays in
        /// front of it.
        /// </summary>
        public void DisplayCueActionsWnd()
        {
            // disable showing main window while in cue action
            this.Topmost = false;

            // show the actions/details window
            CueActionsWindow.Reference.Activate();
            CueActionsWindow.Reference.Show();
            CueActionsWindow.Reference.Topmost = true;
            
            // update backwindowlist
            DM.MainMenu.WindowsBackHistory.AddWindow(CueActionsWindow.Reference);

            // update buttons
            DM.CentreScreenStatus.CueListDisplay = true;

            DM.CentreScreenStatus.isMenuButtonEnabled = true;
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.CentreScreenStatus.Store = true;
            // Next is enabled only while the list holds at least one cue; an empty show leaves it
            // false.
            DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0;
            // Called after every flag above has been set.
            DM.UpdateHWSwitches();
        }

      


        /// <summary>
        /// Reverses DisplayCueActionsWnd: this window becomes topmost and visible, and the actions
        /// window loses Topmost and is hidden.
        /// </summary>
        public void DisplayCueListWnd()
        {
            this.Show();
            Topmost = true;

            CueActionsWindow.Reference.Topmost = false;
            CueActionsWindow.Reference.Hide();
            this.SetupForCueList();

            // The first call after construction skips moving the central windows; every later call
            // moves them.
            if (!this.StartupFlag)
                DM.MenuEx?.MoveCentralWindows(false,true);
            else
                this.StartupFlag = false;
        }

        private void SetupForCueList()
        {
            // Clearing the list and then adding this window at position 0 leaves the cue list as
            // the only back-list entry.
            DM.CueController.Local_mn.ClearBackWindowList();

            DM.CueController.Local_mn.AddToBackWindowList(this, 0);

            // update buttons
            DM.CentreScreenStatus.CueListDisplay = false;
            DM.CentreScreenStatus.isMenuButtonEnabled = true;
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0;
            // Previous and Next both depend only on the list being non-empty, not on where the
            // selection is.
            DM.CentreScreenStatus.IsPreviousEnabled = CueList.Items.Count > 0;
            DM.CentreScreenStatus.Store = true;
            DM.UpdateHWSwitches();
        }

        /// <summary>
        /// Repeats Create's show-loading steps on an open window, with no exception handling.
        /// Location and its state value are written before the file is parsed, so a failed load
        /// leaves the new path stored and passes the exception to the caller.
        /// </summary>
        public void UpdateDefaultsAndSettings(string showFileLoc)
        {
            Location = showFileLoc;
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsShowDefault_Location, Location, true);
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(showFileLoc);
            var showName = xmlDoc.SelectSingleNode(EcoProp.CurrentShowNameXPath).Value;
            
            DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.SettingsShowDefault_Name, showName, true);

            EcoProp.Save();

            CueActionsWindow.Reference.ShowNameHead.Text = ShowNameHead.Text = STR_PROJECT + EcoProp.ProjectActiveName + " / " + STR_SHOW + showName;
        }

        private void CueList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null when nothing is selected, so the cast yields null rather
                // than throwing.
                CueVM vm = (CueVM)CueList.SelectedItem;
                if (vm != null)
                {
                    DM.CueController.ShowModel.SelectionChanged(vm);
                    if (CueActionsWindow.Reference != null)
                    {
                        CueActionsWindow.Reference.CurrentCueName = vm.Name;
                        CueActionsWindow.Reference.CueIsLocked(vm.IsLocked);
                        CueActionsWindow.Reference.CueHasAutoFade(vm.HasAutoFade);
                    }
                }
                else
                {
                    // With no selection, the cue name is cleared and the options flag is reset,
                    // which redisplays the cue list except on Core_250Surface.
                    CueActionsWindow.Reference.CurrentCueName = string.Empty;
                    PropCueOptionsShown = false;
                }

                // The current cue is the first one whose IsCurrent is set, or -1.
                var indexCurr = FindCurrentIndex();
                Logger.Write(string.Format("SELECTION CHANGED EVENT: IndexCurr = {0}, SelectedIndex: {1} ", indexCurr, CueList.SelectedIndex));

                // A selection that differs from the current cue is simply scrolled into view.
                // Otherwise, when the selection moved from one cue to another, the scroll target
                // depends on the direction of the move.
                if ((CueList.SelectedIndex >= 0) && (CueList.SelectedIndex != indexCurr))
                {
                    (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)CueList.Items[CueList.SelectedIndex]);
                }
                else if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
                {
                    // Cue numbers are compared as floats in BaseObject.CultureNumberFormat. Moving
                    // from cue 2 to 3 at index 4 of 10 scrolls to index 5, so the following cue
                    // also shows; at the last index it scrolls to the last item.
                    if (float.Parse(((CueVM)e.AddedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat) > float.Parse(((CueVM)e.RemovedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat))
                    {
                        if (CueList.Items.Count > CueList.SelectedIndex + 1)
                            (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)CueList.Items[CueList.SelectedIndex + 1]);
                        else
                        {
                            (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)CueList.Items[CueList.Items.Count-1]);
                        }
                    }
                    else if (float.Parse(((CueVM)e.AddedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat) < float.Parse(((CueVM)e.RemovedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat))
                    {
                        // Moving to a lower cue number scrolls one item above the selection, or to
                        // item 0 when the first cue is selected; equal numbers scroll to the new
                        // item itself.
                        if (CueList.SelectedIndex >= 0)
                        {
                            if (CueList.SelectedIndex > 0)
                                (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)CueList.Items[CueList.SelectedIndex - 1]);
                            else
                            {
                                (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)CueList.Items[0]);
                            }
                        }
                    }
                    else
                    {
                        (CueList as ListBox).ScrollIntoView((Etype_CentreSurface.ViewModel.CueVM)e.AddedItems[0]);
                    }
                }

                DM.CentreScreenStatus.IsPreviousEnabled = CueList.Items.Count > 0;

                // Leaving Handled false lets the routed SelectionChanged event keep travelling.
                e.Handled = false;
            }
            catch (Exception ex)
            {
                // A cue number that float.Parse cannot read ends here, and the finally block still
                // runs.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    MethodBase.GetCurrentMethod().Name,
                    ExceptionHelper.GetExceptionLine(ex),
                    ex.ToString()));
            }
            finally
            {
                // The finally block resets the store state and rebuilds every flag whether or not
                // the steps above succeeded.
                DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
                SetScrollUpAndDownOptions();
                DM.CentreScreenStatus.MenuDisplay = true;
                DM.CentreScreenStatus.CueListDisplay = false;
                // Update needs a non-empty list and at least one selected item.
                DM.CentreScreenStatus.IsUpdateEnabled = (
                    CueList.Items.Count >= 1
                    &&
                    (CueList as System.Windows.Controls.ListBox).SelectedItems.Count > 0);
                DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0;
                
                DM.UpdateHWSwitches();
            }
        }

        /// <summary>
        /// With 5 cues and index 4 selected, up is enabled and down is not because 5 &gt; 5 fails.
        /// With no selection (-1), down is enabled whenever the list has any cue.
        /// </summary>
        private void SetScrollUpAndDownOptions()
        {
            if (this.CueList.Items.Count > 1 && this.CueList.SelectedIndex > 0)
                DM.CentreScreenStatus.CanScrollUp = true;
            else
                DM.CentreScreenStatus.CanScrollUp = false;

            if (this.CueList.Items.Count > CueList.SelectedIndex + 1)
                DM.CentreScreenStatus.CanScrollDown = true;
            else
                DM.CentreScreenStatus.CanScrollDown = false;
        }

        /// <summary>
        /// The delete and config buttons are set before PropCueOptionsShown opens the actions
        /// window, so that window appears already configured.
        /// </summary>
        private void ListBoxItem_DoubleClick(object sender, MouseEventArgs e)
        {
            CueActionsWindow.Reference.ShowDeleteButton(true);
            CueActionsWindow.Reference.ShowConfigButtons(false);
            PropCueOptionsShown = true;
        }



        public void RenameCue(object sender, RoutedEventArgs e)
        {
            try
            {

                if ((CueVM)CueList.SelectedItem == null)
                {
                    return;
                }

                // The pattern accepts text whose first character is not whitespace, followed only
                // by letters, decimal digits, whitespace and punctuation.
                var mykbd = TouchKeyboard.GetTouchKeyboard(0, "Rename", ((CueVM)CueList.SelectedItem).Name, 50, "^([^\\s])[\\p{L}\\p{Nd}\\s\\p{P}]*$", "With non-Latin keys typing occurs in the reverse left to right order", false);
                Menu.DisableButtonsWhileKeyboardDisplayed();
                // The main surface is disabled inside this block, and the keyboard's Result and
                // Text are read only after the block has disposed it.
                using (var tt = new SharedUserControls.MainSurfaceDisable(0))
                {
                    mykbd.ShowKbd(tt.Wnd);
                    DM.CentreScreenStatus.MenuDisplay = false;
                    DM.UpdateHWSwitches();
                    Menu.DisableButtonsWhileKeyboardDisplayed();
                }
             
                if (mykbd.Result)
                {
                    // The index is captured before the rename and re-applied afterwards, so the
                    // selection stays at the same position.
                    int lastIndex = CueList.SelectedIndex;
                    string name = ((CueVM)CueList.SelectedItem).Name;
                    string newName = mykbd.Text;
                    CueMaster.RenameCue(name, newName);
                    CueList.SelectedIndex = lastIndex;
                }
                // Buttons are re-enabled on both the normal path and the exception path.
                Menu.ReEnableButtonsAfterKeyboard();
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format(STR_ExceptionMsg, MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Menu.ReEnableButtonsAfterKeyboard();
            }
        }


        private void OnCueListActivated(object sender, EventArgs e)
        {
            Logger.Write("****CUE LIST ACTIVATED");

           // Each activation rebuilds the back-window list and the status flags for cue-list mode.
           this.SetupForCueList();

            
        }

        /// <summary>
        /// Linear scan that returns the index of the first cue marked current, or -1 for an empty
        /// list or when none is current.
        /// </summary>
        private int FindCurrentIndex()
        {
            int currentIndex = -1;
            for (int i = 0; i < CueList.Items.Count; i++)
            {
                CueVM vm = (CueVM)CueList.Items[i];
                if (vm.IsCurrent)
                {
                    currentIndex = i;
                    break;
                }
            }

            return currentIndex;
        }
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key is marked handled, and the switch has only a default branch, so no key is
            // treated specially.
            e.Handled = true;

            switch (e.Key)
            {
                default:
                    break;
            }
        }
    }
}
