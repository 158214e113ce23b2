/*
 * Shows one settings library in a full-screen touch window, with one cached window per library
 * type. Factory stores the shared view model in a static field before it constructs a window, and
 * the constructor binds that model, so the order matters. The name and description boxes are
 * edited through a touch keyboard, and the results are pushed back to the binding. Double-clicking
 * a list item asks for confirmation and then runs the view model's lock-toggle command with the
 * item's number.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using LorroFen;
using CDC_Globals;
using Microsoft.Surface.Presentation.Controls;
using SharedUserControls;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SettingsLibView.xaml
    /// </summary>
    public partial class SettingsLibView : Window
    {
        /// <summary>
        /// Private, so windows are only created through Factory, which has already set _myVM.
        /// </summary>
        private SettingsLibView()        
        {
            InitializeComponent();

            Screen.DataContext = _myVM;

            MetaContainer.Height = 1080;
            MetaContainer.Width = 1920;

            nameEdit.MaxLength = 30;
            descriptionEdit.MaxLength = 180;

            Top = 0;
            Left = 0;
            
            // Screen 0 puts the window one 1920-pixel screen to the left of the origin. Any other
            // index puts it just right of the central screen.
            if (App.ScreenIndex == 0)
                Left = -1920;
            else
                Left = Galritra.Objects.BaseObject.CentralScreenWidth;
        }

        public static SettingsLibView Factory(SettingsLibVM VM, SettingsLibItem.Types SettingsType) 
        {
            Debug.Assert(VM != null);            
            // _myVM is replaced on every call, but only a newly constructed window reads it. A
            // cached window keeps the model it was built with.
            _myVM = VM;

            int index = (int)SettingsType;

            // An instance is created once per type and reused on later calls with the same type.
            if (index >= 0 && index < SettingsLibManager.NUMBER_OF_LIBRARIES && _Instances[index] == null)
                _Instances[index] = new SettingsLibView();

            return _Instances[index];
        }

        public static void CollapseSettingsLib(SettingsLibItem.Types SettingsType, Dispatcher myDispatcher = null)
        {
            int index = (int)SettingsType;

            // Without an explicit dispatcher, the calling thread's dispatcher runs the collapse.
            if (myDispatcher == null)
                myDispatcher = Dispatcher.CurrentDispatcher;

            if (index >= 0 && index < SettingsLibManager.NUMBER_OF_LIBRARIES)
            {
                if (_Instances[index] != null)
                {
                    // Invoke is synchronous, so the window is collapsed before this method
                    // returns.
                    myDispatcher.Invoke(new Action(delegate
                    {
                        if (_Instances[index].Visibility == Visibility.Collapsed)
                            return;
                        _Instances[index].Visibility = Visibility.Collapsed;                        
                    }));
                }
            }
        }

        /// <summary>
        ///  Deselects the item when an already selected item is clicked again.
        /// </summary>
        private void OnItemList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            bool handled = false;
            LibItem item = GetClickedItem(e);
            ListBox list = (ListBox)sender;

            // A click outside any item gives a null item, which cannot equal a non-null selection,
            // so the selection survives.
            if (list.SelectedIndex >= 0 && list.SelectedItem == item)
            {
                list.UnselectAll();
                handled = true;
            }

            // Marking the event handled only on deselect keeps the ListBox from reselecting the
            // item. All other clicks pass through to normal selection.
            e.Handled = handled;
        }

        private void NameBox_MouseClick(object sender, MouseButtonEventArgs e)
        {
            // The first character must not be whitespace. The rest may be letters, decimal digits,
            // whitespace or punctuation.
            string allowed = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$";
            // The limit of 30 matches nameEdit.MaxLength set in the constructor.
            TouchKeyboard keybd = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_Name, nameEdit.Text, 30, allowed, "", false);
            keybd.CloseWhenHidden = true;
            keybd.ShowKbd(this);
            // A false Result leaves the text and the bound source unchanged.
            if (keybd.Result)
            {
                // Setting Text in code does not on its own guarantee the source is updated, so
                // UpdateSource pushes it at once.
                nameEdit.Text = keybd.Text;
                (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
            keybd = null;
        }

        private void DescriptionBox_MouseClick(object sender, MouseButtonEventArgs e)
        {
            string allowed = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$";
            // Uses the same pattern as the name box, with 180 matching descriptionEdit.MaxLength.
            TouchKeyboard keybd = TouchKeyboard.GetTouchKeyboard(App.ScreenIndex, STR_Description, descriptionEdit.Text, 180, allowed, "", false);
            keybd.CloseWhenHidden = true;
            // Unlike the name editor, no owner window is passed.
            keybd.ShowKbd(null);
            if (keybd.Result)
            {
                descriptionEdit.Text = keybd.Text;
                (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
            keybd = null;
        }

        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LibItem item;
            if ((item = GetClickedItem(e)) != null)
            {
                // The double-clicked item is selected first, so the dialog and the command apply
                // to the visible selection.
                ItemList.SelectedItem = item;
                string strTitle;
                string strMessage;
                // The item's current LockedFlag decides whether the prompt offers locking or
                // unlocking.
                if (item.LockedFlag == true)
                {
                    strTitle = STR_UnlockTitle;
                    strMessage = STR_UnlockTitle + ": '" + item.Name + "'?";
                }
                else
                {
                    strTitle = STR_LockTitle;
                    strMessage = STR_LockTitle + ": '" + item.Name + "'?";
                }
                MessageBoxWnd msg = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                msg.MessageBoxWind(App.ScreenIndex, strTitle, strMessage, MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning, false);
                msg.ShowDialog();
                // Only a result of OK reaches the command. CanExecute is checked first so a
                // disabled command is skipped.
                if (msg.Result == MessageBoxResult.OK)
                {
                    SettingsLibVM libVM = (SettingsLibVM)this.Screen.DataContext;
                    if (libVM.CommandChangeLock.CanExecute(null))
                        libVM.CommandChangeLock.Execute(item.Number);
                }
            }
            e.Handled = true;
        }

        LibItem GetClickedItem(MouseButtonEventArgs e)
        {
            LibItem retVal = null;
            // Walks up the visual tree from the clicked element until it finds a list item
            // container or reaches ItemList.
            DependencyObject dobj = (DependencyObject)e.OriginalSource;
            while (dobj != null && dobj != ItemList)
            {
                // Exact type comparison, so subclasses of SurfaceListBoxItem are not matched.
                if (dobj.GetType() == typeof(SurfaceListBoxItem))
                {
                    var item = dobj as SurfaceListBoxItem;
                    retVal = item.Content as LibItem;
                    break;
                }
                dobj = VisualTreeHelper.GetParent(dobj);
            }
            return retVal; // null if not found
        }

        /// <summary>
        /// Indexed by the integer value of SettingsLibItem.Types, with one slot per library.
        /// </summary>
        private static SettingsLibView[] _Instances = new SettingsLibView[SettingsLibManager.NUMBER_OF_LIBRARIES];
        private static SettingsLibVM _myVM;

        private const string STR_Name = "Edit Name";
        private const string STR_Description = "Edit Description";
        private const string STR_UnlockTitle = "Unlock Library Item";
        private const string STR_UnlockMsg = "Do you want to unlock Item:";
        private const string STR_LockTitle = "Lock Library Item";
        private const string STR_LockMsg = "Do you want to lock item:";

        public const int WIDTH = 500;
        public const int HEIGHT_NORMAL = 455;
    }
}
