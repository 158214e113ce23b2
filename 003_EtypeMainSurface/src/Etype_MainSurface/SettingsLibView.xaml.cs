/*
 * Shows a touch-screen window for browsing, renaming and locking library items, keeping one cached
 * window per settings type. Factory stores the given view model in a static field shared by every
 * window and creates the window for a type on first request. The private constructor then binds
 * Screen to that shared view model, so a window keeps the view model that was current when it was
 * built. CollapseSettingsLib hides a cached window through a dispatcher. Inside a window, a tap on
 * the selected row clears it, the text boxes open a touch keyboard, and a confirmed double-click
 * runs the view model's lock command.
 */
namespace Etype_MainSurface
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Galritra.Objects;
    using LorroFen;
    using SharedUserControls;
    using Microsoft.Surface.Presentation.Controls;

    /// <summary>
    /// One row of the library list; the double-click handler reads LockedFlag to choose between
    /// lock and unlock wording and passes Number to the lock command.
    /// </summary>
    public class LibItem // Used for SettingsView
    {
        private bool _IsSelected;
        public LibItem()
        {
        }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool LockedFlag { get; set; }
        public Int32 Number { get; set; }
        public bool IsSelected
        {
            get
            {
                return (_IsSelected);
            }
            set
            {
                _IsSelected = value;
            }
        }
    }

    public partial class SettingsLibView : Window
    {
        #region constants
        public const int WIDTH = 500;
        public const int HEIGHT_NORMAL = 455;
        const string STR_Name = "Edit Name";
        const string STR_Description = "Edit Description";
        const string STR_UnlockTitle = "Unlock Library Item";
        const string STR_UnlockMsg = "Do you want to unlock Item:";
        const string STR_LockTitle = "Lock Library Item";
        const string STR_LockMsg = "Do you want to lock item:";
        #endregion constants

        #region statics
        static private SettingsLibVM _myVM;
        /// <summary>
        /// One slot per settings type, indexed by the integer value of SettingsLibItem.Types; a
        /// slot stays null until Factory first asks for that type.
        /// </summary>
        private static SettingsLibView[] _Instances = new SettingsLibView[SettingsLibManager.NUMBER_OF_LIBRARIES];
        #endregion statics

        /// <summary>
        /// Private so that windows come only from Factory, which must set _myVM first because the
        /// DataContext is read from it here.
        /// </summary>
        private SettingsLibView():base()  /// Constructor
        {
            InitializeComponent();
            
            Screen.DataContext = _myVM;

            MetaContainer.Height = BaseObject.PrimaryScreenHeight;
            MetaContainer.Width = BaseObject.PrimaryScreenWidth;

            this.nameEdit.MaxLength = 30;
            this.descriptionEdit.MaxLength = 180;

            // if no central screen avail then locate touch control window
                Top = 0;
                Left = 0;
                // The window sits at the top edge: at x = 0 when only the central screen exists,
                // otherwise to the right of the primary and central screens, e.g. widths 1920 and
                // 1920 give Left = 3840.
                if (App.ScreenIndex == 0) // We only have central screen
                    Left = 0;
                else Left = BaseObject.PrimaryScreenWidth + BaseObject.CentralScreenWidth;

        }
        
        /// <summary>
        /// _myVM is replaced on every call, but a window that already exists keeps its original
        /// DataContext; an index outside the array skips creation and then makes the final lookup
        /// throw.
        /// </summary>
        public static SettingsLibView Factory(SettingsLibVM VM, SettingsLibItem.Types SettingsType)
        {
            _myVM = VM;
            int index = (int)SettingsType;
            if (index >= 0 && index < SettingsLibManager.NUMBER_OF_LIBRARIES)
            {
                if (_Instances[index] == null)
                {
                    _Instances[index] = new SettingsLibView();
                }
            }
            return _Instances[index];
        }
        /// <summary>
        /// Without a dispatcher argument the calling thread's dispatcher is used; Invoke runs the
        /// change synchronously, and unknown or never-created windows are ignored.
        /// </summary>
        public static void CollapseSettingsLib(SettingsLibItem.Types SettingsType, System.Windows.Threading.Dispatcher myDispatcher = null)
        {
            int index = (int)SettingsType;
            if (myDispatcher == null)
                myDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            if (index >= 0 && index < SettingsLibManager.NUMBER_OF_LIBRARIES)
            {
                if (_Instances[index] != null)
                {
                    myDispatcher.Invoke(new Action(() =>
                    {
                        if (_Instances[index].Visibility == Visibility.Collapsed)
                            return;
                        _Instances[index].Visibility = Visibility.Collapsed;
                    }
                    ));
                }
            }
        }

        /// <summary>
        /// Selection is compared by reference, so only a tap on the row that is already selected
        /// clears the selection and marks the event handled; every other tap passes through for
        /// normal selection.
        /// </summary>
        private void OnItemList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool handled = false;
            LibItem item = GetClickedItem(e); // If ListBox is a SurfaceListBox you can't get the item clicked using SelectedComponent as it is never set.
       
            System.Windows.Controls.ListBox list = (System.Windows.Controls.ListBox)sender;     
            if (list.SelectedIndex >= 0 && list.SelectedItem == item) // touch and mouse input - 2nd tap on already selected component
            {
                list.UnselectAll();
                handled = true;
            }
            e.Handled = handled;
        }

        private void NameBox_MouseClick(object sender, MouseButtonEventArgs e)
        {
            TouchKeyboard keyboard;
            // The first character must be non-whitespace, the rest letters, decimal digits,
            // whitespace or punctuation: " abc" fails, "a-b 1" passes.
            string permittedFirstChar = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$"; // 1st visible character: No space allowed
            keyboard = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_Name, nameEdit.Text, nameEdit.MaxLength, permittedFirstChar, "", false);
            keyboard.CloseWhenHidden = true;
            keyboard.ShowKbd(this);
            // Only an accepted keyboard result replaces the text, and the binding is then pushed
            // explicitly so the view model receives it at once.
            if (keyboard.Result)
            {
                nameEdit.Text = keyboard.Text;
                (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource(); // Update viewmodel with new Data
            }
            keyboard = null;
        }

        private void DescriptionBox_MouseClick(object sender, MouseButtonEventArgs e)
        {
            TouchKeyboard keyboard;
            string permittedFirstChar = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$"; // 1st visible character: No space allowed
            keyboard = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_Description, descriptionEdit.Text, descriptionEdit.MaxLength, permittedFirstChar, "", false);
            keyboard.CloseWhenHidden = true;
            keyboard.ShowKbd(null);
            if (keyboard.Result)
            {
                descriptionEdit.Text = keyboard.Text;
                (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource(); // Update viewmodel with new Data
            }
            keyboard = null;
        }

        /// <summary>
        /// Selects the double-clicked row, asks for confirmation with lock or unlock wording based
        /// on its current state, and on confirmation hands the item's Number to the view model; the
        /// event is marked handled even when no row was hit.
        /// </summary>
        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LibItem item = GetClickedItem(e);
            if (item != null)
            {
                ItemList.SelectedItem = item;
                string title;
                string msg1;
                if (item.LockedFlag)
                {
                    title = STR_UnlockTitle;
                    msg1 = "Unlock Library Item: '" + item.Name + "'?";
                }
                else
                {
                    title = STR_LockTitle;
                    msg1 = "Lock Library Item: '" + item.Name + "'?";
                }

                MessageBoxWnd theBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);// show default message,Center, screenResized=false
                theBox.MessageBoxWind(App.ScreenIndex, title, msg1, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning, false);
                theBox.ShowDialog();
                if (theBox.Result == MessageBoxResult.OK) // Yes
                {
                    SettingsLibVM myVM = (SettingsLibVM)Screen.DataContext; // ViewModel = SettingsLibVM
                    // CanExecute is checked first, so the command runs only when the view model
                    // currently allows it.
                    if (myVM.CommandChangeLock.CanExecute(null))
                        myVM.CommandChangeLock.Execute(item.Number);
                }

            }
            e.Handled = true;
        }
       
        /// <summary>
        /// Walks up the visual tree from the element actually hit until it finds a
        /// SurfaceListBoxItem or reaches ItemList; a background click, an exact-type mismatch or
        /// non-LibItem content yields null.
        /// </summary>
        private LibItem GetClickedItem(MouseButtonEventArgs e)
        {
            LibItem item = null;
            SurfaceListBoxItem itemElement;
            DependencyObject element = (DependencyObject)e.OriginalSource;
            while (element != null && element != ItemList) // If you click directly on a new selection in the listbox (and not on the list background) you need to unselect the currently selected item before ((this.SelectedItem as inflightVelocity).IsSelected) works.
            {
                if (element.GetType() == typeof(SurfaceListBoxItem))
                {
                    itemElement = element as SurfaceListBoxItem;
                    item = itemElement.Content as LibItem;
                    break;
                }
                element = VisualTreeHelper.GetParent(element);
            }
            return item;
        }
    }
}
