/*
 * Shows the cue list of the loaded show on the central screen and switches between that list and
 * the CueActionsWindow dialogue used to create and edit cues. Create loads the show file, reads
 * the show name through an XPath, pushes the name and path into the device manager's state
 * variables, saves EcoProp and writes the same header text into both windows. Each switch between
 * list and dialogue sets CentreScreenStatus flags and then calls DM.UpdateHWSwitches, so the
 * hardware buttons follow what is on screen. Selection changes are forwarded to the show model and
 * scroll the list so the neighbouring cue stays in view.
 */
using System;
using System.Threading;
using System.Xml;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using System.Windows;
using System.Windows.Controls;
using Etype_CentreSurface.ViewModel;
using SharedResources;
using System.Diagnostics.CodeAnalysis;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for CueWindow.xaml
    /// </summary>
    public partial class CueWindow : CentreWindowBase
    {
        private const string STR_SHOW = "SHOW: ";
        /// <summary>
        /// Prefix of the header text built in Create and UpdateDefaultsAndSettings, giving
        /// "PROJECT: &lt;project&gt; / SHOW: &lt;show&gt;".
        /// </summary>
        private const string STR_PROJECT = "PROJECT: ";
        /// <summary>
        /// Takes three arguments: the method name, the line taken from the exception, and the full
        /// exception text.
        /// </summary>
        private const string STR_ExceptionMsg = "Unexpected exception in method: '{0} (line: {1})', message: '{2}'.";

        /// <summary>
        /// Backing field for PropCueOptionsShown; it is read and written only while
        /// CentreSurfaceDm.CueListLock is held.
        /// </summary>
        private bool propCueOptionsShown;
        /// <summary>
        /// Stays true until the first DisplayCueListWnd call, so that first display skips moving
        /// the central windows.
        /// </summary>
        private bool StartupFlag = true;
        private bool _PreViewProperty = true;
        /// <summary>
        /// The show-file constructor sets this to 0.4.
        /// </summary>
        private float _TogglePreViewProperty = 0f;

        /// <summary>
        /// Initializes a new instance of the CueWindow class.
        /// </summary>
        /// <param name="dm">The device manager.</param>
        private CueWindow(CentreSurfaceDm dm) : base(dm)
        {
            // This constructor only stores the device manager; loading the XAML, sizing and
            // registering in CentralWindows happen in the show-file constructor.
            System.Diagnostics.Debug.Assert(dm != null, "dm is null.");
            DM = dm;
        }

        /// <summary>
        /// Initializes a new instance of the CueWindow class.
        /// </summary>
        /// <param name="dm">The device manager.</param>
        /// <param name="showFileLoc">The path of the show file.</param>
        private CueWindow(CentreSurfaceDm dm, string showFileLoc) : base(dm)
        {
            System.Diagnostics.Debug.Assert(dm != null, "dm is null.");
            System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(showFileLoc), "showFileLoc is null or empty.");

            DM = dm;
            Location = showFileLoc;
            // Keeps the cue list above other windows until DisplayCueActionsWnd clears it.
            Topmost = true;
            InitializeComponent();
            // Registers the window in the device manager's CentralWindows collection before any
            // sizing is applied.
            dm.CentralWindows.Add(this);

            TogglePreViewProperty = 0.4F;

            //some adjustments for sizing //-8 in width for xaml initializecomponets does not work without it 
            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;
            // The container is shorter than the window by the notification bar height and pushed
            // down by the same amount, so content starts below the bar; for a height of 800 and a
            // bar of 40 it is 760 tall at offset 40.
            this.MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            this.MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0.0, (double)BaseObject.NotificationbarHeight, 0, 0);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the window that is used to create new cues is visible.
        /// </summary>
        public bool PropCueOptionsShown
        {
            get
            {
                // DebugCueLock is called before every acquisition of CueListLock, in the getter
                // and the setter alike.
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    return this.propCueOptionsShown;
                }
            }

            set
            {
                CentreSurfaceDm.DebugCueLock();
                lock (CentreSurfaceDm.CueListLock)
                {
                    this.propCueOptionsShown = value;
                    // The display methods run while the lock is still held. True brings up the cue
                    // actions dialogue; false returns to the list, except on an empora_pod
                    // console, where false only stores the value.
                    if (this.propCueOptionsShown == true)
                    {
                        DisplayCueActionsWnd();
                    }
                    else
                    {
                        // the second condition ">empora_pod" was added because the empore can't play without cues
                        if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.empora_pod)
                        {
                            DisplayCueListWnd();
                        }
                    }
                }
            }
        }

        public bool PreViewProperty
        {
            get {return _PreViewProperty;}
            set {_PreViewProperty = value;}
        }

        public float TogglePreViewProperty
        {
            get {return _TogglePreViewProperty;}
            set {_TogglePreViewProperty = value;}
        }

        /// <summary>
        /// Gets a reference to the device manager.
        /// </summary>
        private CentreSurfaceDm DM
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the path of the last selected show file.
        /// </summary>
        private string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a reference to an instance of the class, to provide a static method that can return a managed reference.
        /// </summary>
        private CueWindow Reference
        {
            get;
            set;
        }

        /// <summary>
        /// Create a Cue window.
        /// </summary>
        /// <param name="dm">The device manager.</param>
        /// <param name="showFileLoc">The path of the show file.</param>
        /// <returns>The new instance of the class.</returns>
        public static CueWindow Create(CentreSurfaceDm dm, string showFileLoc)
        {
            try
            {
                // Both checks are debug-only; in a release build a null dm or empty path surfaces
                // as an exception caught below.
                System.Diagnostics.Debug.Assert((object)dm != null, "dm is null.");
                System.Diagnostics.Debug.Assert(!string.IsNullOrEmpty(showFileLoc), "showFileLoc is null or empty.");

                CueWindow window = new CueWindow(dm, showFileLoc);

                XmlDocument showFileDoc = new XmlDocument();
                showFileDoc.Load(showFileLoc);
                // Value of the node found by CurrentShowNameXPath; if the node is missing the
                // dereference throws and Create returns null.
                string showName = showFileDoc.SelectSingleNode(EcoProp.CurrentShowNameXPath).Value;
                dm.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowNameSV, showName, true);
                // window.Location was set from showFileLoc by the constructor, so this stores the
                // same path that was just loaded.
                dm.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowPath, window.Location, true);
                // EcoProp is saved only after both state values are set.
                EcoProp.Save();

                // update display
                CueActionsWindow.Reference.ShowNameHead.Text = window.ShowNameHead.Text = STR_PROJECT + EcoProp.ProjectActiveName + " / SHOW: " + showName;

                // Menu and Store flags are set here without a call to UpdateHWSwitches.
                dm.CentreScreenStatus.MenuDisplay = true;
                dm.CentreScreenStatus.Store = true;

                return window;
            }
            catch (Exception ex)
            {
                // A missing file, malformed XML or missing node all end here; the window built
                // earlier stays registered in dm.CentralWindows.
                Console.WriteLine(string.Format(STR_ExceptionMsg, System.Reflection.MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
            }

            // Reached only when an exception was caught.
            return null;

        }

        /// <summary>
        /// Displays the dialogue that can be used to create a cue.
        /// </summary>
        public void DisplayCueActionsWnd()
        {
            // Topmost is cleared before the dialogue is shown and made topmost, so the dialogue
            // stacks above the list.
            Topmost = false;
            CueActionsWindow.Reference.Activate();
            CueActionsWindow.Reference.Show();
            CueActionsWindow.Reference.Topmost = true;
            // Adds the dialogue to the main menu's back history so the back action can return from
            // it.
            DM.MainMenu.WindowsBackHistory.AddWindow(CueActionsWindow.Reference);

            // CueListDisplay is true while the dialogue is up and false while the list is shown.
            DM.CentreScreenStatus.CueListDisplay = true;
            DM.CentreScreenStatus.isMenuButtonEnabled = true;
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.CentreScreenStatus.Store = true;
            // Next is enabled only when the list holds at least one cue.
            DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0 ? true : false;
            // Called after all flags are set, so the hardware switches see the final state.
            DM.UpdateHWSwitches();
        }

        #region Show the ShowCue Window; Unselect the Suc list; Update Switch Colours

        /// <summary>
        /// Hides the cue creation dialogue to show the cue list.
        /// </summary>
        public void DisplayCueListWnd()
        {
            Show();
            Topmost = true;
            CueActionsWindow.Reference.Topmost = false;
            CueActionsWindow.Reference.Hide();

            // Status flags and back list are reset every time the list is shown.
            SetupForCueList();

            // At startup only the flag is cleared; later calls ask MenuEx to move the central
            // windows, skipped when MenuEx is null.
            if (!StartupFlag)
            {
                DM.MenuEx?.MoveCentralWindows(false, true);
            }
            else
            {
                StartupFlag = false;
            }
        }

        #endregion Show the ShowCue Window; Unselect the Suc list; Update Switch Colours

        private void SetupForCueList()
        {
            // The back-window list is cleared so this window is its only entry, at index 0.
            DM.CueController.Local_mn.ClearBackWindowList();
            DM.CueController.Local_mn.AddToBackWindowList(this, 0);

            DM.CentreScreenStatus.CueListDisplay = false;
            DM.CentreScreenStatus.isMenuButtonEnabled = true;
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0;
            // Previous and Next are both enabled only when the list is not empty.
            DM.CentreScreenStatus.IsPreviousEnabled = CueList.Items.Count > 0;
            DM.CentreScreenStatus.Store = true;
            DM.UpdateHWSwitches();
        }

        /// <summary>
        /// Sets the device manager values, database, and window values.
        /// </summary>
        public void UpdateDefaultsAndSettings(string showFileLoc)
        {
            // ShowPath is stored before the file is loaded, and nothing here catches exceptions,
            // so a failed load leaves the new path with the old show name and throws to the
            // caller.
            Location = showFileLoc;
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowPath, this.Location, true);

            XmlDocument showFileDoc = new XmlDocument();
            showFileDoc.Load(showFileLoc);
            string showName = showFileDoc.SelectSingleNode(EcoProp.CurrentShowNameXPath).Value;
            DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowNameSV, showName, true);
            EcoProp.Save();

            // Builds the same header text as Create for both windows.
            CueActionsWindow.Reference.ShowNameHead.Text = this.ShowNameHead.Text = STR_PROJECT + EcoProp.ProjectActiveName + " / SHOW: " + showName;
        }

        /// <summary>
        /// Selected cue changed event.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void CueList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {                
                // SelectedItem is null when the selection has been cleared.
                CueVM cueItem = (CueVM)CueList.SelectedItem;
                if (cueItem != null)
                {
                    // The newly selected cue is passed to the show model first, before the
                    // dialogue's name, lock and fade indicators are updated.
                    DM.CueController.ShowModel.SelectionChanged(cueItem);
                    CueActionsWindow cwin = CueActionsWindow.Reference;
                    if(cwin != null)
                    {
                        CueActionsWindow.Reference.CurrentCueName = cueItem.Name;
                        CueActionsWindow.Reference.CueIsLocked(cueItem.IsLocked);
                        CueActionsWindow.Reference.CueHasAutoFade(cueItem.HasAutoFade);
                    }                    
                }
                else
                {
                    // With no selection the dialogue's cue name is emptied and the setter returns
                    // to the cue list.
                    CueActionsWindow.Reference.CurrentCueName = string.Empty;
                    PropCueOptionsShown = false;
                }


                // Index of the first cue flagged IsCurrent, or -1 when none is.
                int IndexCurr = FindCurrentIndex();
                Logger.Write(string.Format("SELECTION CHANGED EVENT: IndexCurr = {0}, SelectedIndex: {1} ", IndexCurr, CueList.SelectedIndex));

                // A selection that is not next to the current cue is scrolled into view directly;
                // with the current cue at 5, selecting 9 scrolls to 9, while selecting 6 falls
                // through to the direction-based scrolling.
                if (CueList.SelectedIndex >= 0 && CueList.SelectedIndex != IndexCurr + 1 && CueList.SelectedIndex != IndexCurr - 1)
                {
                    ((ListBox)CueList).ScrollIntoView((CueVM)CueList.Items[CueList.SelectedIndex]);
                }
                else
                {
                    // Direction can only be judged when one cue was added and one removed, so a
                    // first selection does no scrolling here.
                    if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0)
                    {
                        // DisplayCueNumber is parsed as a float with the culture number format;
                        // moving to a higher number scrolls one item past the selection, so with
                        // 10 items and selection at index 3 it scrolls to index 4, and at the last
                        // index it scrolls to the last item.
                        if (float.Parse(((CueVM)e.AddedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat) > float.Parse(((CueVM)e.RemovedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat))
                        {
                            if (CueList.Items.Count > (CueList.SelectedIndex + 1))
                            {
                                ((ListBox)CueList).ScrollIntoView((CueVM)CueList.Items[CueList.SelectedIndex + 1]);
                                Logger.Write(string.Format("1) SCROLLING TO INDEX: {0}", CueList.SelectedIndex + 1));
                            }
                            else
                            {
                                ((ListBox)CueList).ScrollIntoView((CueVM)CueList.Items[CueList.Items.Count - 1]);
                            }
                        }
                        else if (float.Parse(((CueVM)e.AddedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat) < float.Parse(((CueVM)e.RemovedItems[0]).DisplayCueNumber, BaseObject.CultureNumberFormat))
                        {
                            // Moving to a lower number scrolls one item before the selection, held
                            // at index 0 when the first item is selected.
                            if (CueList.SelectedIndex >= 0)
                            {
                                if (CueList.SelectedIndex > 0)
                                {
                                    ((ListBox)CueList).ScrollIntoView((CueVM)CueList.Items[CueList.SelectedIndex - 1]);
                                }
                                else
                                {
                                    ((ListBox)CueList).ScrollIntoView((CueVM)CueList.Items[0]);
                                }

                                Logger.Write(string.Format("2) SCROLLING TO INDEX: {0}", CueList.SelectedIndex - 1));
                            }
                        }
                        else
                        {
                            ((ListBox)CueList).ScrollIntoView((CueVM)e.AddedItems[0]);
                            // Equal cue numbers scroll to the added item itself.
                            Logger.Write(string.Format("3) SCROLLING TO Displayed Number: {0}", ((CueVM)e.AddedItems[0]).DisplayCueNumber));
                        }
                    }
                }

                DM.CentreScreenStatus.IsPreviousEnabled = CueList.Items.Count > 0;

                // Leaving Handled false lets the selection event continue routing.
                e.Handled = false;

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
            finally
            {

                // Runs after success or exception: the store state goes back to
                // WaitingForFirstPress on every selection change.
                DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;


                SetScrollUpAndDownOptions();
                DM.CentreScreenStatus.MenuDisplay = true;
                DM.CentreScreenStatus.CueListDisplay = false;
                // Update is enabled only when the list has items and one is selected.
                DM.CentreScreenStatus.IsUpdateEnabled = (this.CueList.Items.Count > 0) && (this.CueList.SelectedItems.Count > 0);
                DM.CentreScreenStatus.IsNextEnabled = CueList.Items.Count > 0;
                DM.UpdateHWSwitches();
            }
        }

        private void SetScrollUpAndDownOptions()
        {
            // Up needs more than one item and a selection past the first.
            if ((this.CueList.Items.Count > 1) && (this.CueList.SelectedIndex > 0))
                DM.CentreScreenStatus.CanScrollUp = true;
            else DM.CentreScreenStatus.CanScrollUp = false;
            // Down is enabled when an item exists after the selection; with 3 items and index 2 it
            // is false, and with no selection (-1) it is true for any non-empty list.
            if (this.CueList.Items.Count > (this.CueList.SelectedIndex + 1))
                DM.CentreScreenStatus.CanScrollDown = true;
            else DM.CentreScreenStatus.CanScrollDown = false;

        }

        /// <summary>
        /// Mouse double-click event that goes to cue details
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event arguments</param>
        private void ListBoxItem_DoubleClick(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Opens the dialogue through the property setter with the delete button shown and the
            // configuration buttons hidden.
            CueActionsWindow.Reference.ShowDeleteButton(true);
            CueActionsWindow.Reference.ShowConfigButtons(false);

            this.PropCueOptionsShown = true;
        }

        public void RenameCue(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns before any buttons are disabled when nothing is selected.
                if ((CueVM)CueList.SelectedItem == null)
                    return;

                // The keyboard starts with the current name; the pattern needs a non-whitespace
                // first character followed only by letters, decimal digits, whitespace or
                // punctuation.
                SharedUserControls.TouchKeyboard keyboard = SharedUserControls.TouchKeyboard.GetTouchKeyboard(0, "Rename", ((CueVM)CueList.SelectedItem).Name, 50, "^([^\\s])[\\p{L}\\p{Nd}\\s\\p{P}]*$", "", false);
                Menu.DisableButtonsWhileKeyboardDisplayed();
                // The keyboard is shown inside a using block with the MainSurfaceDisable window
                // passed in, and that object is disposed when the block ends.
                using (SharedUserControls.MainSurfaceDisable d = new SharedUserControls.MainSurfaceDisable(0))
                {
                    keyboard.ShowKbd(d.Wnd);
                    DM.CentreScreenStatus.MenuDisplay = false;
                    DM.UpdateHWSwitches();
                    Menu.DisableButtonsWhileKeyboardDisplayed();
                }

                // Renames only when the keyboard reports a result, looking the cue up by its old
                // name.
                if (keyboard.Result)
                {
                    int index = CueList.SelectedIndex;
                    string oldname = ((CueVM)CueList.SelectedItem).Name;
                    string newname = keyboard.Text;

                    Galritra.Data.CueMaster.RenameCue(oldname, newname);

                    // The selection is restored by position, not by item.
                    CueList.SelectedIndex = index;
                }

                // Buttons are re-enabled after a rename or a cancel, and also in the catch block.
                Menu.ReEnableButtonsAfterKeyboard();
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format(STR_ExceptionMsg, System.Reflection.MethodBase.GetCurrentMethod().Name, CentreSurfaceDm.GetExceptionLine(ex), ex.ToString()));
                Menu.ReEnableButtonsAfterKeyboard();
            }
        }

        /// <summary>
        /// Each activation reapplies the cue list status flags and back list.
        /// </summary>
        private void OnCueListActivated(object sender, System.EventArgs e)
        {

            Logger.Write("****CUE LIST ACTIVATED");
            SetupForCueList();
         }

        /// <summary>
        /// Linear scan from the top; stops at the first cue with IsCurrent set.
        /// </summary>
        private int FindCurrentIndex()
        {
            int result = -1;
            for (int i = 0; i < CueList.Items.Count; i++)
            {
                if (((CueVM)CueList.Items[i]).IsCurrent)
                {
                    result = i;
                    break;
                }
            }

            return result;

        }


        #region Sort out doubleclicking on lb header by just blocking the key_up_arg

        /// <summary>
        /// Every key event routed here is marked handled, so it goes no further.
        /// </summary>
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;

            System.Windows.Input.Key kKey = e.Key;
        }

        #endregion Sort out doubleclicking on lb header by just blocking the key_up_arg
    }

    /// <summary>
    /// Counts calls to CheckStatus and logs each one with a timestamp.
    /// </summary>
    internal class StatusChecker
    {
        private int invokeCount;
        private readonly int maxCount;

        public StatusChecker(int count)
        {
            invokeCount = 0;
            maxCount = count;
        }

        // The callback method executes on the ThreadPool thread.
        public void CheckStatus()
        {
            // invokeCount is incremented before formatting, so the first log shows 1,
            // right-aligned to width 2, after the time in h:mm:ss.fff form.
            Logger.Write(String.Format("{0} Checking status {1,2}.", DateTime.Now.ToString("h:mm:ss.fff"), (++invokeCount)));
        }
    }
}
