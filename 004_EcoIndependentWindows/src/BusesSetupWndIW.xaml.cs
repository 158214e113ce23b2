/*
 * Runs a full-screen setup window with one bus control per output channel, where the user edits
 * the selected bus's name, control mode (aux, group or matrix), stereo pairing and pre/post tap
 * point. The same window keeps a folder tree of preset names in an XML dictionary file. The
 * constructor builds the bus controls and loads the dictionary. A click selects a bus, and the
 * toggle handlers and the CurrentBusControlMode, CurrentStereoMode and CurrentPrePostMode setters
 * send changes to BusesSetupControl only while a bus is selected and, for mode and stereo, only
 * while FullItemUpdate is true. The xPath builder holds the current dictionary folder; the add,
 * rename, delete and navigate handlers edit the static sourceShow document at that path, save it
 * (the add handlers under a BUS.LOCK file) and refresh ShowKeys, while the owner pushes bus state
 * in through the public Set methods and defining DEBUG keeps this file's Debug.Assert calls
 * active.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Media.Animation;


using MessageBoxImage = System.Windows.MessageBoxImage;
using Galritra.Objects;
using MessageBox = System.Windows.MessageBox;
using MelriRa.Properties;
using LorroFen;
using SharedUserControls;
using Point = System.Windows.Point;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Interaction logic for BusesSetupWnd.xaml
    /// </summary>
    public partial class BusesSetupWndIW : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        #region Constants

        /// <summary>
        /// Holds the string 'Add'.
        /// </summary>
        private const string STR_Add = "Add";

        /// <summary>
        /// Holds the string 'AddFolderElmStyle'.
        /// </summary>
        private const string STR_AddFolderElmStyle = "AddFolderElmStyle";

        /// <summary>
        /// Holds the string 'BcspBtn'.
        /// </summary>
        private const string STR_BcspBtn = "BcspBtn";

        /// <summary>
        /// Holds the string 'DeleteMode'.
        /// </summary>
        private const string STR_DeleteMode = "DeleteMode";

        /// <summary>
        /// Holds the string 'EditMode'.
        /// </summary>
        private const string STR_EditMode = "EditMode";

        /// <summary>
        /// Holds the string 'Folder'.
        /// </summary>
        private const string STR_Folder = "Folder";

        /// <summary>
        /// Holds the string '{0}{1}/'.
        /// </summary>
        private const string STR_Format = "{0}{1}/";

        /// <summary>
        /// Holds the string 'GlassStyle'.
        /// </summary>
        private const string STR_GlassStyle = "GlassStyle";

        /// <summary>
        /// Holds the string '/KeyEntry/KeyNameList/Key'.
        /// </summary>
        private const string STR_KeyEntryKeyNameListKey = "/KeyEntry/KeyNameList/Key";

        /// <summary>
        /// Holds the string '/KeyEntry/KeyNameList/Key' with derived path.
        /// </summary>
        private const string STR_KeyEntryKeyNameListKey1 = " > KeyEntry > KeyNameList > Key";

        /// <summary>
        /// Holds the string 'Name'.
        /// </summary>
        private const string STR_Name = "Name";

        private const string STR_RegexExpression = @"[-,\.]*\.?(([0-9])|([零])|([一])|([二])|([三])|([四])|([五])|([六])|([七])|([八])|([九])|([贰])|([叁])|([肆])|([伍])|([陆])|([柒])|([捌])|([玖])|([壹]))+$";

        /// <summary>
        /// Holds the string 'Text'.
        /// </summary>
        private const string STR_Text = "Text";

        /// <summary>
        /// Holds the string 'TouchFolderBtn'.
        /// </summary>
        private const string STR_TouchFolderBtn = "TouchFolderBtn";

        /// <summary>
        /// Holds the string 'TouchText'.
        /// </summary>
        private const string STR_TouchText = "TouchText";

        /// <summary>
        /// Holds the string 'Type'.
        /// </summary>
        private const string STR_Type = "Type";

        /// <summary>
        /// Holds the string 'UpdateOnCancel'.
        /// </summary>
        private const string STR_UpdateOnCancel = "UpdateOnCancel";

        /// <summary>
        /// Holds the string 'UpdateOnEnter'.
        /// </summary>
        private const string STR_UpdateOnEnter = "UpdateOnEnter";

        #endregion

        /// <summary>
        /// Defines the _deleteMode field.
        /// </summary>
        private bool deleteMode;

        /// <summary>
        /// Holds the EditMode value.
        /// </summary>
        private bool editMode;

        private Galritra.Objects.DeviceManager myDm;
        /// <summary>
        /// Receives every bus change made in this window (names, control mode, stereo, pre/post
        /// mode) and supplies the SvMap read when saving. Most paths call it without a null check,
        /// so the owner must assign BusesSetupControl before the user can select a bus, rename or
        /// save the dictionary.
        /// </summary>
        private BusesSetupObjIW busesSetupControl;
        // The key list provider named in the window's resources (the XAML compiler makes no field
        // for a resource).
        private System.Windows.Data.XmlDataProvider ShowKeys { get { return (System.Windows.Data.XmlDataProvider)this.Resources["ShowKeys"]; } }

        /// <summary>
        /// Create a path just in case...
        /// </summary>
        private readonly StringBuilder xPath;
        /// <summary>
        /// The three styles are static and are overwritten by each constructor from the window's
        /// resources. OnDictionaryClick tells a text entry from a folder by comparing the button's
        /// Style with touchstyle and folderstyle by reference. A button is only treated as an entry
        /// or a folder when it carries one of these exact instances.
        /// </summary>
        private static Style addBtnStyle;
        private static Style folderstyle;
        /// <summary>
        /// Parsed dictionary, shared by every instance of the window. SetListSource replaces it,
        /// the add, rename and delete handlers edit it in place, and SaveBusUserSettings writes it
        /// back. The list reads the file through ShowKeys rather than this document, so an edit
        /// shows only after a save and a provider refresh.
        /// </summary>
        private static XDocument sourceShow;
        private static Style touchstyle;

        private string[] PathSplit;

        /// <summary>
        /// Raised by NotifyUpdate with "EditMode" or "DeleteMode" each time those properties are
        /// set, even when the value is unchanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Fields

        /// <summary>
        /// Holds the CurrentBusControlMode value.
        /// </summary>
        private int currentBusControlMode = -1;

        /// <summary>
        /// Holds the CurrentStereoMode value.
        /// </summary>
        private bool currentStereoMode = false;

        /// <summary>
        /// Holds the CurrentPrePostMode value.
        /// </summary>
        private int currentPrePostMode = -1;

        /// <summary>
        /// Holds the current SameSettings.
        /// </summary>
        private int SameSettingsCount = 0;

        /// <summary>
        /// Set by the CurrentBusControlMode setter to whether the new value differs from the old
        /// one. It decides whether SameSettingsCount restarts at 1 after a send.
        /// </summary>
        private bool busmodeswitch = false;
        /// <summary>
        /// Record which of the aux, group and matrix toggles is lit. Each Activate...Checked method
        /// sets its own flag and each Activate...Unchecked method clears its own. When an unchecked
        /// method finds all three false, it sets CurrentBusControlMode to -1.
        /// </summary>
        private bool AuxSelected = false;
        private bool GroupSelected = false;
        private bool MatrixSelected = false;
        /// <summary>
        /// Holds the touchkeyboard.
        /// </summary>
        private SharedUserControls.TouchKeyboard keyb = null;

        /// <summary>
        /// Holds the _editmodeElement value.
        /// </summary>
        private XElement xel_ToEdit = null;

        /// <summary>
        /// Last extent width and horizontal offset reported by OnScrollChanged. The navigation and
        /// add handlers reuse them to redraw the edge hints without waiting for a scroll event, and
        /// OnDictionaryClick zeroes the offset when it opens a folder.
        /// </summary>
        private double TotalWidth = 0;
        private double TotalOffset = 0;

        // prePost
        private bool FullItemUpdate = false;
        /// <summary>
        /// Path of the dictionary file last loaded by SetListSource, empty until an existing file
        /// was given. KeyList_Loaded uses it as the provider source, and every save writes to it.
        /// </summary>
        private string FileSource = "";
        /// <summary>
        /// Four flags for the tap-point buttons, read and written through the matching wrapper
        /// properties below. The CurrentPrePostMode setter clears all four, and each tap button
        /// handler then sets exactly one.
        /// </summary>
        public static readonly DependencyProperty PostChecked_Property =
            DependencyProperty.Register("PostCheck_Value", typeof(bool), typeof(BusesSetupWndIW));

        public static readonly DependencyProperty PostEQChecked_Property =
            DependencyProperty.Register("PostEQCheck_Value", typeof(bool), typeof(BusesSetupWndIW));

        public static readonly DependencyProperty PreFadPostMute_Property =
            DependencyProperty.Register("PreFadPostMute_Value", typeof(bool), typeof(BusesSetupWndIW));

        public static readonly DependencyProperty PreEQChecked_Property =
            DependencyProperty.Register("PreEQCheck_Value", typeof(bool), typeof(BusesSetupWndIW));

        #endregion
        /// <summary>
        /// One control per output channel, named Bus1 to BusN. Every lookup by bus number searches
        /// this list by that name, so a number outside 1..N finds nothing and the caller does
        /// nothing.
        /// </summary>
        List<BusControl> DefaultBusList = new List<BusControl>();
        /// <summary>
        /// Rebuilt on each rename click with the visible bus controls in display order, leaving out
        /// the hidden right half of each stereo pair. The keyboard's Next and Last buttons walk
        /// through this list.
        /// </summary>
        List<BusControl> BusListList = new List<BusControl>();

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the BusesSetupWndIW class.
        /// </summary>
        public BusesSetupWndIW(Galritra.Objects.DeviceManager cDm)
        {
            // Named elements such as BusView, KeyList, the toggles and PathLabel exist only after
            // InitializeComponent, so it must run before anything below touches them.
            InitializeComponent();

            // Builds the bus row. Channel index i becomes bus number i+1; for i = 0 the control
            // gets Name "Bus1", title "Bus 1" and Tag "1". The Tag string is parsed back with
            // Convert.ToInt32 wherever a bus number is needed, and its parity marks the odd or
            // even half of a pair.
            for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
            {
                BusControl bus = new BusControl();

                bus.Name = ("Bus" + (i + 1).ToString());
                bus.TitletextLeft = "Bus " + (i + 1).ToString();
                // With more than 56 channels the controls get smaller left and top margins so the
                // longer row fits.
                if (BaseObject.MaxOutputChannels > 56)
                {
                    bus.Margin = new Thickness(47, 19, 0, 0);
                }
                else
                {
                    bus.Margin = new Thickness(60, 25, 0, 0);
                }
                bus.Tag = (i + 1).ToString();
                bus.IsSelected = false;
                // Every bus sends its mouse-down to OnPreviewMouseDown, which handles selection by
                // click.
                bus.PreviewMouseDown += new MouseButtonEventHandler(OnPreviewMouseDown);
                DefaultBusList.Add(bus);
            }
            // ToArray gives BusView a separate array holding the same control objects. Later
            // changes to DefaultBusList itself are not seen by BusView, but property changes on
            // the controls are.
            BusView.ItemsSource = this.DefaultBusList.ToArray();
            BusView.UpdateLayout();


            // The window size is fixed at 1920 by 1080 whatever the screen.
            Height = 1080;
            Width = 1920;

            // On a kiosk console the main view is moved down by the notification bar height.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Kiosk)
            {
                this.MainView.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }

            SelectedBusControl = null;
            myDm = cDm;

            // FindResource throws when a key is missing, so these three styles must exist in the
            // window's resources.
            touchstyle = (Style)(FindResource(STR_TouchText));
            folderstyle = (Style)(FindResource(STR_TouchFolderBtn));
            addBtnStyle = (Style)(FindResource(STR_AddFolderElmStyle));
            this.xPath = new StringBuilder();

            // Running both setters here sets the indicator to "Setup Mode" with a transparent
            // border and enables the add, folder, back and mode buttons.
            this.EditMode = false;
            this.DeleteMode = false;
            // xPath is still empty here, so both replacements give an empty label. The label is
            // cleared again after the dictionary loads.
            this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
            this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
            this.PathSplit = this.xPath.ToString().Split('/');

            // Loads the dictionary and sets FileSource before KeyList's Loaded event needs it. If
            // the file is missing, FileSource stays empty and KeyList_Loaded binds nothing.
            SetListSource(UserSettingsFolder.BusSettingsDictionary);
            PathLabel.Content = "";
            // 1832 is the list width at the root, with the back button border collapsed. Inside a
            // folder the handlers narrow the list to 1680 and show the border.
            KeyList.Width = 1832;
            scollViewer.Width = 1832;
            brdrBack.Visibility = Visibility.Collapsed;
            this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Transparent;
            ModeIndicator.Visibility = Visibility.Visible;
            ellipseLeft.Visibility = Visibility.Hidden;
            ellipseRight.Visibility = Visibility.Hidden;
            // Clears the four tap flags and resets the tap button transforms. With no bus selected
            // nothing is sent.
            CurrentPrePostMode = -1;
        }

        /// <summary>
        /// The touch keyboard in use. The rename loop keeps it across rounds so Next and Last reuse
        /// one keyboard. The add and edit handlers create a fresh one and set this back to null
        /// when done, and CloseBusesSettingsWnd closes it if it is still set.
        /// </summary>
        public TouchKeyboard KeyB
        {
            get
            {
                return keyb;
            }

            set
            {
                keyb = value;
            }
        }

        /// <summary>
        /// Binds KeyList to the dictionary file at the root path. xPath gets its starting value
        /// only when FileSource names an existing file; later navigation appends to or trims this
        /// path.
        /// </summary>
        private void KeyList_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(FileSource))
            {
                ShowKeys.Source = new Uri(FileSource);

                ShowKeys.XPath = STR_KeyEntryKeyNameListKey;
                this.xPath.Append(STR_KeyEntryKeyNameListKey);
                this.KeyList.DataContext = ShowKeys;

                ShowKeys.Refresh();
            }
            KeyList.UpdateLayout();
        }

        /// <summary>
        /// Each activation reloads sourceShow from the settings path and refreshes the provider, so
        /// the list and the document match the file on disk again.
        /// </summary>
        private void BusSetupWindow_Activated(object sender, EventArgs e)
        {
            SetListSource(UserSettingsFolder.BusSettingsDictionary);
            KeyList.UpdateLayout();
            ShowKeys.Refresh();
        }

        public BusesSetupObjIW BusesSetupControl
        {
            get
            {
                return busesSetupControl;
            }
            set
            {
                busesSetupControl = value;
            }
        }

        /// <summary>
        /// The setter sends a change through UpdateBus(0) only when a bus is selected and
        /// FullItemUpdate is true. The stereo Activate methods set FullItemUpdate first, so their
        /// caller chooses between a real change and a display-only sync from the bus's own state.
        /// </summary>
        private bool CurrentStereoMode
        {
            get
            {
                return currentStereoMode;
            }
            set
            {
                currentStereoMode = value;
                if (SelectedBusControl != null)
                {
                    if (SelectedBusControl.IsSelected)
                    {
                        if (FullItemUpdate)
                            UpdateBus(0);
                    }
                }
            }
        }
        /// <summary>
        /// index is the 1-based bus number. For 5, the control named "Bus5" gets the new title and
        /// name, and its channel label reads "Bus 5". An unknown number is ignored.
        /// </summary>
        public void SetBusControlName(int index, string name)
        {
            object bctobuscontrol;
            string searchstring = "Bus" + index.ToString();
            bctobuscontrol = DefaultBusList.Find(bctfound => bctfound.Name == searchstring);

            if (bctobuscontrol != null)
            {
                (bctobuscontrol as BusControl).TitletextLeft = name;
                (bctobuscontrol as BusControl).BusNameLeft = name;
                (bctobuscontrol as BusControl).ChannelNumberLeft.Text = "Bus " + index.ToString();
            }
        }

        /// <summary>
        /// Stores the mode in ModeLeft. Selection later compares that value with From.AUX,
        /// From.GROUP and From.MATRIX to choose which toggle to light. An unknown number is
        /// ignored.
        /// </summary>
        public void SetBusMode(int index, int mode)
        {
            object bctobuscontrol;
            string searchstring = "Bus" + index.ToString();
            bctobuscontrol = DefaultBusList.Find(bctfound => bctfound.Name == searchstring);

            if (bctobuscontrol != null)
            {
                (bctobuscontrol as BusControl).ModeLeft = mode;
            }
        }

        /// <summary>
        /// Stores the value in PostPreLeft of the bus with that number; an unknown number is
        /// ignored.
        /// </summary>
        public void SetBusSource(int index, int source)
        {
            object bctobuscontrol;
            string searchstring = "Bus" + index.ToString();
            bctobuscontrol = DefaultBusList.Find(bctfound => bctfound.Name == searchstring);
            if (bctobuscontrol != null)
            {
                (bctobuscontrol as BusControl).PostPreLeft = source;
            }
        }

        /// <summary>
        /// Applies a width mode to the pair left/right, and only when both controls exist. A mode
        /// above zero widens the left control's VCA button to 300 and hides the right control, so
        /// the pair shows as one bus. Zero or below restores width 113 and shows both controls.
        /// </summary>
        public void SetBusWidth(int left, int right, int mode)
        {
            object busLeft;
            object busRight;

            string searchstring = "Bus" + left.ToString();
            busLeft = DefaultBusList.Find(x => x.Name == searchstring);
            searchstring = "Bus" + right.ToString();
            busRight = DefaultBusList.Find(x => x.Name == searchstring);

            if (busLeft != null && busRight != null)
            {
                (busLeft as BusControl).WidthMode = mode;
                (busRight as BusControl).WidthMode = mode;

                if (mode > 0)
                {
                    (busLeft as BusControl).IsCollapsed = false;
                    (busLeft as BusControl).VcaButtonLeft.Width = 300;
                    (busRight as BusControl).IsCollapsed = true;

                    (busRight as BusControl).Visibility = Visibility.Collapsed;
                }
                else
                {
                    (busLeft as BusControl).IsCollapsed = false;
                    (busLeft as BusControl).VcaButtonLeft.Width = 113;
                    (busRight as BusControl).IsCollapsed = false;
                    (busRight as BusControl).Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Sends panel state for the selected bus. Mode 0 sends only stereo and mode 1 only the
        /// control mode. Any other value (OnPreviewMouseDown passes 3) sends stereo when it is on,
        /// then the control mode.
        /// </summary>
        private void UpdateBus(int UpdateMode)
        {
            if (SelectedBusControl == null) return;

            // -1 takes the setter's reset branch, which clears the tap flags and transforms and
            // sends nothing.
            CurrentPrePostMode = -1;
            int tag = Convert.ToInt32(SelectedBusControl.Tag);
            // The odd flag tells BusesSetupControl which half of a pair the bus number is; Tag "7"
            // gives true, "8" gives false.
            bool odd = IsOdd(tag);

            if (UpdateMode == 0)
            {
                SetBusStereoMode(tag, CurrentStereoMode);
            }
            else if (UpdateMode == 1)
            {
                BusesSetupControl.SetBusControlMode(tag, odd, CurrentBusControlMode);
            }
            else
            {
                if (CurrentStereoMode)
                {
                    SetBusStereoMode(tag, CurrentStereoMode);
                }
                BusesSetupControl.SetBusControlMode(tag, odd, CurrentBusControlMode);
            }
        }

        /// <summary>
        /// Sends a stereo change for bus busind. For an even bus number the selection moves first:
        /// with stereo on it moves to the odd partner (bus 4 to bus 3), with stereo off it
        /// reselects bus 4. The mode toggles are then redrawn from that bus's ModeLeft. The send
        /// always uses the original number.
        /// </summary>
        private void SetBusStereoMode(int busind, bool stereoval)
        {
            if (SelectedBusControl != null)
            {
                int ind = busind;
                bool odd = IsOdd(ind);

                if (odd == false)
                {
                    BusControl BC;

                    if (stereoval)
                    {
                        BC = BusControlIndexed(ind - 1);
                    }
                    else
                    {
                        BC = BusControlIndexed(ind);
                    }

                    if (BC != null)
                    {
                        SelectedBusControl.IsSelected = false;
                        SelectedBusControl = BC;
                        SelectedBusControl.IsSelected = true;

                        // Clearing all three toggles lets the unchecked methods set
                        // CurrentBusControlMode to -1, which also resets SameSettingsCount. The
                        // checked calls below pass false, so they only redraw and send nothing.
                        ActivateAuxUnchecked();
                        ActivateGroupUnchecked();
                        ActivateMatrixUnchecked();

                        switch (SelectedBusControl.ModeLeft)
                        {
                            case (int)From.AUX:
                                ActivateAuxChecked(false);
                                break;

                            case (int)From.GROUP:
                                ActivateGroupChecked(false);
                                break;

                            case (int)From.MATRIX:
                                ActivateMatrixChecked(false);
                                break;
                        }
                    }
                }

                // Sent for odd and even numbers alike, after any selection change above.
                BusesSetupControl.SetBusStereoMode(ind, stereoval);
            }
        }

        /// <summary>
        /// Returns the control named "Bus" plus the number, or null when there is none, for example
        /// for 0.
        /// </summary>
        private BusControl BusControlIndexed(int busindex)
        {
            object bctot;
            string searchstring = "Bus" + busindex.ToString();
            bctot = DefaultBusList.Find(bctfound => bctfound.Name == searchstring);
            if (bctot != null)
            {
                return bctot as BusControl;
            }
            return null;
        }

        /// <summary>
        /// Returns true when IsOdd...
        /// </summary>
        /// <param name="value">
        /// The int value.
        /// </param>
        /// <returns>
        /// Returns true when IsOdd; otherwise false.
        /// </returns>
        public static bool IsOdd(int value)
        {
            // For negative odd values the remainder is -1, so the != test still gives true. 3 and
            // -3 give true; 4 and 0 give false.
            return value % 2 != 0;
        }

        /// <summary>
        /// Activates the Stereo UnChecked.
        /// </summary>
        private void ActivateStereoUnchecked(bool FullUpdate)
        {
            // Restores normal scale, replacing any enlarged transform left by a checked animation,
            // and dims the button to 0.6.
            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleStereo.RenderTransform = ScaleTrans;
            this.toggleStereo.Opacity = 0.6;
            // FullItemUpdate is set before CurrentStereoMode so the setter knows whether to send
            // the change.
            FullItemUpdate = FullUpdate;
            CurrentStereoMode = false;
        }

        /// <summary>
        /// Clears the panel for the current bus without dropping it: SelectedBusControl keeps its
        /// value, with IsSelected false. Setting IsChecked to false on a checked toggle raises its
        /// Unchecked event.
        /// </summary>
        public void ResetCurrentControl()
        {
            if (SelectedBusControl != null)
                SelectedBusControl.IsSelected = false;
            ActivateAuxUnchecked();
            ActivateGroupUnchecked();
            ActivateMatrixUnchecked();
            this.toggleStereo.IsChecked = false;
            // -2 is negative, so the setter sends nothing and only resets SameSettingsCount. The
            // stereo reset below sends nothing either, because the bus is no longer selected.
            CurrentBusControlMode = -2;
            this.ActivateStereoUnchecked(true);
            CurrentPrePostMode = -1;

            txtBusName.Text = "Bus Name";
        }

        /// <summary>
        /// Gets or sets the CurrentPrePostMode.
        /// </summary>
        private int CurrentPrePostMode
        {
            get
            {
                return currentPrePostMode;
            }
            set
            {
                // Any value of 0 or below resets all four tap flags and restores the four button
                // scales. A positive value also clears the flags and, when a bus is selected,
                // sends the value with SetBusPostPreMode. The handlers pair 1 with
                // PostCheck_Value, 2 with PreEQCheck_Value, 3 with PostEQCheck_Value and 4 with
                // PreFadPostMute_Value.
                currentPrePostMode = value;

                PostCheck_Value = false;
                PostEQCheck_Value = false;
                PreEQCheck_Value = false;
                PreFadPostMute_Value = false;

                if (currentPrePostMode <= 0)
                {
                    ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
                    this.btnPostFader.RenderTransformOrigin = new Point(0.5, 0.5);
                    this.btnPostFader.RenderTransform = ScaleTrans;

                    ScaleTrans = new ScaleTransform(1.0, 1.0);
                    this.btnPreEQ.RenderTransformOrigin = new Point(0.5, 0.5);
                    this.btnPreEQ.RenderTransform = ScaleTrans;

                    ScaleTrans = new ScaleTransform(1.0, 1.0);
                    this.btnPostEQ.RenderTransformOrigin = new Point(0.5, 0.5);
                    this.btnPostEQ.RenderTransform = ScaleTrans;

                    ScaleTrans = new ScaleTransform(1.0, 1.0);
                    this.btnPreFadPostMute.RenderTransformOrigin = new Point(0.5, 0.5);
                    this.btnPreFadPostMute.RenderTransform = ScaleTrans;
                }
                else
                {
                    if (SelectedBusControl != null)
                    {
                        if (SelectedBusControl.IsSelected && (currentPrePostMode > 0))
                        {
                            int ind = Convert.ToInt32(SelectedBusControl.Tag);
                            bool odd = IsOdd(ind);
                            BusesSetupControl.SetBusPostPreMode(ind, odd, currentPrePostMode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects a bus by number from outside. The already selected bus is deselected with its
        /// toggles cleared, but SelectedBusControl keeps it. Another bus takes over the selection
        /// without toggle changes. With nothing selected yet, the toggles are synced from the bus's
        /// own state. Unlike OnPreviewMouseDown, this never copies panel settings onto the new bus.
        /// </summary>
        public void SelectAndSetItemByIndex(int index)
        {
            object bctot;
            string searchstring = "Bus" + index.ToString();
            bctot = DefaultBusList.Find(bctfound => bctfound.Name == searchstring);
            if (bctot != null)
            {
                if (SelectedBusControl != null)
                {
                    if (SelectedBusControl == (BusControl)bctot)
                    {
                        if (SelectedBusControl.IsSelected)
                        {
                            SelectedBusControl.IsSelected = false;
                            ActivateAuxUnchecked();
                            ActivateGroupUnchecked();
                            ActivateMatrixUnchecked();
                            this.toggleStereo.IsChecked = false;
                            CurrentBusControlMode = -2;
                            this.ActivateStereoUnchecked(false);
                            CurrentPrePostMode = -1;
                        }
                        else
                            SelectedBusControl.IsSelected = true;
                    }
                    else
                    {
                        SelectedBusControl.IsSelected = false;
                        SelectedBusControl = bctot as BusControl;
                        SelectedBusControl.IsSelected = true;
                    }
                }
                else
                {
                    SelectedBusControl = bctot as BusControl;
                    SelectedBusControl.IsSelected = true;

                    // This runs only while no control mode is active. The toggles are redrawn with
                    // FullUpdate false, so CurrentStereoMode and the mode setter take the bus's
                    // state without sending it back.
                    if (CurrentBusControlMode < 0)
                    {
                        if (SelectedBusControl != null)
                        {
                            if (SelectedBusControl.IsSelected)
                            {
                                // WidthMode above zero marks a stereo pair, as set by SetBusWidth.
                                if (SelectedBusControl.WidthMode > 0)
                                {
                                    ActivateStereoChecked(false);
                                }
                                else
                                {
                                    // When stereo is already on, it stays on for this bus.
                                    if (!CurrentStereoMode)
                                        ActivateStereoUnchecked(false);
                                }

                                if (SelectedBusControl.ModeLeft == (int)From.AUX)
                                {
                                    ActivateAuxChecked(false);
                                    CurrentBusControlMode = (int)From.AUX;
                                }
                                else
                                {
                                    if (SelectedBusControl.ModeLeft == (int)From.GROUP)
                                    {
                                        ActivateGroupChecked(false);
                                        CurrentBusControlMode = (int)From.GROUP;
                                    }
                                    else
                                    {
                                        if (SelectedBusControl.ModeLeft == (int)From.MATRIX)
                                        {
                                            ActivateMatrixChecked(false);
                                            CurrentBusControlMode = (int)From.MATRIX;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The name box shows the selected bus's name, or the "Bus Name" placeholder after
                // a deselect.
                if (SelectedBusControl != null)
                {
                    if (SelectedBusControl.IsSelected)
                    {
                        txtBusName.Text = SelectedBusControl.BusNameLeft;
                    }
                    else
                    {
                        txtBusName.Text = "Bus Name";
                    }
                }
            }
        }

        /// <summary>
        /// Activates the Stereo when Checked.
        /// </summary>
        private void ActivateStereoChecked(bool FullUpdate = true)
        {
            // Lights the stereo toggle and sets CurrentStereoMode to true, sending the change when
            // FullUpdate is true. A 50 ms animation scales the button from 1.0 to 1.25. The same
            // animation is then retargeted from ScaleX to ScaleY and the storyboard begun again.
            Storyboard storyBoard = new Storyboard();

            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleStereo.RenderTransform = ScaleTrans;
            this.toggleStereo.Opacity = 1.0;
            FullItemUpdate = FullUpdate;

            // With the default FillBehavior, the animated value holds at 1.25 after the animation
            // ends. The button stays enlarged until an unchecked method assigns a fresh
            // ScaleTransform.
            DoubleAnimation dblAnim = new DoubleAnimation();
            dblAnim.Duration = TimeSpan.FromMilliseconds(50);
            dblAnim.By = null;
            dblAnim.From = 1.0;
            dblAnim.To = 1.25;
            storyBoard.Children.Add(dblAnim);

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(dblAnim, this.toggleStereo);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(dblAnim, this.toggleStereo);
            storyBoard.Begin();
            this.toggleStereo.Opacity = 1.0;

            // Set last so the setter sees the FullItemUpdate value chosen above.
            CurrentStereoMode = true;
        }

        /// <summary>
        /// Activates the Matrix when Checked.
        /// </summary>
        private void ActivateMatrixChecked(bool FullUpdate)
        {
            // Makes matrix the only lit control-mode toggle. It clears aux and group IsChecked,
            // which can raise their Unchecked events, sets MatrixSelected, enlarges the matrix
            // button as the stereo method does and dims the other two to 0.7. Setting
            // CurrentBusControlMode is left to the caller.
            FullItemUpdate = FullUpdate;
            this.toggleAux.IsChecked = false;
            this.toggleGroup.IsChecked = false;
            MatrixSelected = true;

            Storyboard storyBoard = new Storyboard();

            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleMatrix.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleMatrix.RenderTransform = ScaleTrans;
            this.toggleMatrix.Opacity = 1.0;

            DoubleAnimation dblAnim = new DoubleAnimation();
            dblAnim.Duration = TimeSpan.FromMilliseconds(50);
            dblAnim.By = null;
            dblAnim.From = 1.0;
            dblAnim.To = 1.25;
            storyBoard.Children.Add(dblAnim);

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(dblAnim, this.toggleMatrix);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(dblAnim, this.toggleMatrix);
            storyBoard.Begin();

            // One fresh 1.0 transform is shared by both dimmed buttons, removing any enlarged
            // scale they held.
            ScaleTransform ScaleTrans2 = new ScaleTransform(1.0, 1.0);
            this.toggleAux.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleAux.RenderTransform = ScaleTrans2;
            this.toggleAux.Opacity = 0.7;

            this.toggleGroup.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleGroup.RenderTransform = ScaleTrans2;
            this.toggleGroup.Opacity = 0.7;
        }

        /// <summary>
        /// Activates the Group when Checked.
        /// </summary>
        private void ActivateGroupChecked(bool FullUpdate)
        {
            // Same steps as ActivateMatrixChecked, with group lit and aux and matrix cleared and
            // dimmed.
            FullItemUpdate = FullUpdate;
            this.toggleAux.IsChecked = false;
            this.toggleMatrix.IsChecked = false;

            GroupSelected = true;

            Storyboard storyBoard = new Storyboard();

            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleGroup.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleGroup.RenderTransform = ScaleTrans;
            this.toggleGroup.Opacity = 1;

            DoubleAnimation dblAnim = new DoubleAnimation();
            dblAnim.Duration = TimeSpan.FromMilliseconds(50);
            dblAnim.By = null;
            dblAnim.From = 1.0;
            dblAnim.To = 1.25;
            storyBoard.Children.Add(dblAnim);

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(dblAnim, this.toggleGroup );
            storyBoard.Begin();

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(dblAnim, this.toggleGroup);
            storyBoard.Begin();

            ScaleTransform ScaleTrans2 = new ScaleTransform(1.0, 1.0);
            this.toggleAux.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleAux.RenderTransform = ScaleTrans2;
            this.toggleAux.Opacity = 0.7;

            this.toggleMatrix.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleMatrix.RenderTransform = ScaleTrans2;
            this.toggleMatrix.Opacity = 0.7;
        }

        /// <summary>
        /// Activates the Aux when Checked.
        /// </summary>
        private void ActivateAuxChecked(bool FullUpdate)
        {
            // Same steps as ActivateMatrixChecked, with aux lit and group and matrix cleared and
            // dimmed.
            FullItemUpdate = FullUpdate;
            this.toggleGroup.IsChecked = false;
            this.toggleMatrix.IsChecked = false;

            AuxSelected = true;

            Storyboard storyBoard = new Storyboard();

            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleAux.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleAux.RenderTransform = ScaleTrans;
            this.toggleAux.Opacity = 1.0; ;

            DoubleAnimation dblAnim = new DoubleAnimation();
            dblAnim.Duration = TimeSpan.FromMilliseconds(50);
            dblAnim.By = null;
            dblAnim.From = 1.0;
            dblAnim.To = 1.25;
            storyBoard.Children.Add(dblAnim);

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(dblAnim, this.toggleAux);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(dblAnim, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(dblAnim, this.toggleAux);
            storyBoard.Begin();

            ScaleTransform ScaleTrans2 = new ScaleTransform(1.0, 1.0);
            this.toggleGroup.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleGroup.RenderTransform = ScaleTrans2;
            this.toggleGroup.Opacity = 0.7;

            this.toggleMatrix.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleMatrix.RenderTransform = ScaleTrans2;
            this.toggleMatrix.Opacity = 0.7;
        }

        /// <summary>
        /// Activates the Aux Unchecked.
        /// </summary>
        private void ActivateAuxUnchecked()
        {
            // Clears the aux toggle and flag and restores its dimmed, unscaled look. When group
            // and matrix are off too, CurrentBusControlMode becomes -1, which sends nothing and
            // resets SameSettingsCount.
            this.toggleAux.IsChecked = false;
            AuxSelected = false;
            toggleAux.Opacity = 0.7;
            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleAux.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleAux.RenderTransform = ScaleTrans;

            if ((!AuxSelected) && (!GroupSelected) && (!MatrixSelected))
            {
                CurrentBusControlMode = -1;
            }
        }

        /// <summary>
        /// Activate the Group Control Mode Unchecked..
        /// </summary>
        private void ActivateGroupUnchecked()
        {
            // Same as ActivateAuxUnchecked, for the group toggle.
            this.toggleGroup.IsChecked = false;
            GroupSelected = false;

            toggleGroup.Opacity = 0.7;
            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleGroup.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleGroup.RenderTransform = ScaleTrans;
            if ((!AuxSelected) && (!GroupSelected) && (!MatrixSelected))
            {
                CurrentBusControlMode = -1;
            }
        }

        /// <summary>
        /// Activates the Matrix Control Mode Unchecked.
        /// </summary>
        private void ActivateMatrixUnchecked()
        {
            // Same as ActivateAuxUnchecked, for the matrix toggle.
            this.toggleMatrix.IsChecked = false;
            MatrixSelected = false;

            toggleMatrix.Opacity = 0.7;
            ScaleTransform ScaleTrans = new ScaleTransform(1.0, 1.0);
            this.toggleMatrix.RenderTransformOrigin = new Point(0.5, 0.5);
            this.toggleMatrix.RenderTransform = ScaleTrans;
            if ((!AuxSelected) && (!GroupSelected) && (!MatrixSelected))
            {
                CurrentBusControlMode = -1;
            }
        }

        /// <summary>
        /// Gets or sets the CurrentBusControlMode.
        /// </summary>
        private int CurrentBusControlMode
        {
            get
            {
                return currentBusControlMode;
            }
            set
            {
                // While a bus is selected, a mode of 0 or more is sent through UpdateBus(1) when
                // FullItemUpdate is true. SameSettingsCount limits repeated copying: a changed
                // mode sets it to 1, and OnPreviewMouseDown adds 1 each time it copies settings
                // onto another bus. At 2 or more, the next such assignment deselects the bus
                // instead of sending. A negative value or no selection resets the count to 0.
                if (currentBusControlMode != value)
                    busmodeswitch = true;
                else
                    busmodeswitch = false;

                currentBusControlMode = value;
                // Trace: with the count at 0, choosing aux on bus 3 sends it and sets the count to
                // 1. Clicking bus 5 copies the settings there and makes the count 2. The next
                // assignment of 0 or more while bus 5 is selected takes the else branch, deselects
                // bus 5 and resets the panel.
                if ((SelectedBusControl != null) && (SelectedBusControl.IsSelected) && (currentBusControlMode >= 0))
                {
                    if (SameSettingsCount <= 1)
                    {
                        if (FullItemUpdate)
                            UpdateBus(1);

                        if (busmodeswitch)
                        {
                            SameSettingsCount = 1;
                        }
                    }
                    else
                    {
                        SelectedBusControl.IsSelected = false;
                        SameSettingsCount = 0;
                        // The literal values 0, 1 and 2 choose which two toggles to clear: 0
                        // clears group and matrix, 1 clears aux and matrix, 2 clears aux and
                        // group.
                        if (currentBusControlMode == 0)
                        {
                            this.toggleGroup.IsChecked = false;
                            this.toggleMatrix.IsChecked = false;
                        }
                        else if (currentBusControlMode == 1)
                        {
                            this.toggleAux.IsChecked = false;
                            this.toggleMatrix.IsChecked = false;
                        }
                        else if (currentBusControlMode == 2)
                        {
                            this.toggleAux.IsChecked = false;
                            this.toggleGroup.IsChecked = false;
                        }
                        this.toggleStereo.IsChecked = false;
                        CurrentPrePostMode = -1;
                        txtBusName.Text = "Bus Name";
                    }
                }
                else
                {
                    SameSettingsCount = 0;
                }
            }
        }

        #endregion

        /// <summary>
        /// The SetListSource.
        /// </summary>
        /// <param name="xmlSource">
        /// The file source value.
        /// </param>
        public void SetListSource(string xmlSource)
        {
            // Loads the XML file into sourceShow and records it as FileSource. A missing file
            // changes nothing, and FileSource keeps its previous value. A load error is logged as
            // critical and leaves sourceShow as it was. Because sourceShow is static, every open
            // window sees the new document.
            Debug.Assert(!string.IsNullOrEmpty(xmlSource), "xmlSource is null or empty.");

            try
            {
                if (File.Exists(xmlSource))
                {
                    BusesSetupWndIW.sourceShow = XDocument.Load(xmlSource);
                    FileSource = xmlSource;
                }
            }
            catch (Exception exc)
            {
                Logger.Write(string.Format("Exception {0}", exc), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
        }

        /// <summary>
        /// Gets or sets the DeleteMode.
        /// </summary>
        public bool DeleteMode
        {
            get
            {
                return this.deleteMode;
            }

            set
            {
                // DeleteMode and EditMode exclude each other and share the indicator and border.
                // Edit mode wins the display, then delete mode; with neither on, "Setup Mode"
                // shows.
                this.deleteMode = value;
                this.NotifyUpdate(STR_DeleteMode);

                if (this.EditMode)
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Gold;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.Gold;
                    this.ModeIndicator.Content = "Edit Mode";
                }
                else if (this.deleteMode)
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Red;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.Red;
                    this.ModeIndicator.Content = "Delete Mode";
                }
                else
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.White;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Content = "Setup Mode";
                }

                if (this.deleteMode)
                {
                    // Turning edit mode off first lets that setter run its enabling block. The
                    // disabling that follows comes last, so add, folder, back and edit end up
                    // disabled and dimmed to 0.4.
                    this.EditMode = false;
                    this.akAdd.IsEnabled = false;
                    this.akAddFolder.IsEnabled = false;
                    this.akBackBtn.IsEnabled = false;
                    this.btnEditMode.IsEnabled = false;
                    this.akAdd.Opacity = 0.4;
                    this.akAddFolder.Opacity = 0.4;
                    this.akBackBtn.Opacity = 0.4;
                    this.btnEditMode.Opacity = 0.4;
                }
                else if (!this.deleteMode && !this.EditMode)
                {
                    // Only when neither mode is on are the buttons enabled again.
                    this.akAdd.IsEnabled = true;
                    this.akAddFolder.IsEnabled = true;
                    this.akBackBtn.IsEnabled = true;
                    this.btnEditMode.IsEnabled = true;
                    this.akAdd.Opacity = 1;
                    this.akAddFolder.Opacity = 1;
                    this.akBackBtn.Opacity = 1;

                    this.btnEditMode.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// The NotifyUpdate method.
        /// </summary>
        /// <param name="fieldName">
        /// The string fieldName value.
        /// </param>
        private void NotifyUpdate(string fieldName)
        {
            // Sends PropertyChanged for the given name when anyone is subscribed; the assert
            // rejects a null or empty name.
            Debug.Assert(!string.IsNullOrEmpty(fieldName), "fieldName is null or empty.");

            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Gets or sets the EditMode.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return this.editMode;
            }

            set
            {
                this.editMode = value;
                this.NotifyUpdate(STR_EditMode);

                // Entering edit mode hides Apply and disables the delete, add, folder and back
                // buttons at 0.4 opacity.
                if (this.editMode)
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Gold;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.Gold;
                    this.ModeIndicator.Content = "Edit Mode";
                }
                else if (this.DeleteMode)
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Red;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.Red;
                    this.ModeIndicator.Content = "Delete Mode";
                }
                else
                {
                    this.DictionaryList.BorderBrush = System.Windows.Media.Brushes.Transparent;
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = System.Windows.Media.Brushes.White;
                    this.ModeIndicator.Content = "Setup Mode";
                }

                if (this.editMode)
                {
                    // DeleteMode is cleared first. Its setter sees EditMode true, shows "Edit
                    // Mode" and skips its enabling block, so the disabling below stands.
                    this.DeleteMode = false;
                    btnApply.Visibility = Visibility.Hidden;
                    btnDeleteMode.IsEnabled = false;
                    this.btnDeleteMode.Opacity = 0.4;
                    this.akAdd.IsEnabled = false;
                    this.akAddFolder.IsEnabled = false;
                    this.akBackBtn.IsEnabled = false;
                    this.akAdd.Opacity = 0.4;
                    this.akAddFolder.Opacity = 0.4;
                    this.akBackBtn.Opacity = 0.4;
                }
                else if (!this.DeleteMode && !this.editMode)
                {
                    this.akAdd.IsEnabled = true;
                    this.akAddFolder.IsEnabled = true;
                    this.akBackBtn.IsEnabled = true;
                    this.akAdd.Opacity = 1;
                    this.akAddFolder.Opacity = 1;
                    this.akBackBtn.Opacity = 1;
                    btnApply.Visibility = Visibility.Hidden;
                }

                // Leaving edit mode always re-enables delete, add, folder and back. When this runs
                // from the DeleteMode setter, that setter disables them again afterwards, so
                // delete mode still ends with them off.
                if (!this.editMode)
                {
                    this.btnApply.Visibility = Visibility.Hidden;
                    this.btnDeleteMode.IsEnabled = true;
                    this.btnDeleteMode.Opacity = 1;
                    this.akAdd.IsEnabled = true;
                    this.akAddFolder.IsEnabled = true;
                    this.akBackBtn.IsEnabled = true;
                    this.akAdd.Opacity = 1;
                    this.akAddFolder.Opacity = 1;
                    this.akBackBtn.Opacity = 1;
                }
            }
        }

        /// <summary>
        /// The bus the panel edits. It can be non-null while IsSelected is false, for example after
        /// ResetCurrentControl or a deselect by number, so callers check both before sending
        /// anything.
        /// </summary>
        private BusControl SelectedBusControl
        {
            get;
            set;
        }

        /// <summary>
        /// Renames the selected bus with the touch keyboard. The keyboard's Next and Last buttons
        /// walk to the following or previous visible bus and rename each in turn. A plain OK
        /// renames the current bus and stops, and a cancel stops without renaming. The loop runs at
        /// most MaxOutputChannels rounds, and any exception is logged.
        /// </summary>
        private void OnClickedRename(object sender, RoutedEventArgs e)
        {

            try
            {
                bool breaker = true;
                BusControl FirstKeyBCtoRename = null;
                BusListList.Clear();
                int BusRemoved = 0;
                // Builds BusListList. A bus is skipped when WidthMode is 1 (Convert.ToByte(true))
                // and its Tag minus one is odd, which means its number is even. For pair 3/4, bus
                // 4 gives 3 and is skipped, while bus 3 gives 2 and stays. BusRemoved counts the
                // skips.
                foreach (object o in BusView.Items)
                {

                    // If a container has not been generated, BC is null and the next member access
                    // throws into the catch below.
                    BusControl BC = (BusControl)BusView.ItemContainerGenerator.ContainerFromItem(o);

                    //We do not want to adjust the names of ODD bus numbers for Stereo Busses, check...

                    if (BC.WidthMode == System.Convert.ToByte(true) && IsOdd(Convert.ToInt32(BC.Tag) - 1))//This removes odd busses from the List
                    {
                        BusRemoved += 1;
                    }
                    else
                    {
                        BusListList.Add(BC);
                    }
                }

                int BusBarsToRename = BaseObject.MaxOutputChannels;

                do
                {
                    // We open keyboard and show recent opened name (from selected BusControl)
                    // Name is changed in the BusesSetup and "next" BusControl is selected.
                    // Once all processed or closed keyboard the loop is broken.

                    if (SelectedBusControl != null)
                    {
                        if (SelectedBusControl.IsSelected)
                        {
                            if (BusesSetupControl != null)
                            {
                                // "{DisconnectedItem}" is the text WPF gives an item whose
                                // container has been disconnected; renaming stops there.
                                if (SelectedBusControl.TitleLeft.Text.Contains("{DisconnectedItem}"))
                                {
                                    return;
                                }

                                // A name must start with a non-whitespace character and may then
                                // hold letters, decimal digits, whitespace and punctuation.
                                string AllowedCharacters = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$";


                                // A keyboard left from the previous round is reused with the
                                // current title as its text; only the first round creates one.
                                if (KeyB == null)
                                {
                                    KeyB = TouchKeyboard.GetTouchKeyboard(0, "Rename", SelectedBusControl.TitleLeft.Text, 15, AllowedCharacters, "", true);
                                }
                                else
                                {
                                    KeyB.Text = SelectedBusControl.TitleLeft.Text;
                                }
                                KeyB.ShowArrows = true;
                                KeyB.Left = (this.Left + this.Width / 2) - KeyB.Width / 2;
                                KeyB.Top = (this.Top + (this.Height / 2)) - (KeyB.Height / 2);
                                // On a main screen the switch publishes 5 before the keyboard
                                // opens and 6 after it closes. On the sidecar screen nothing is
                                // published. The code reads Result right after ShowKbd returns.
                                if(!IsOnSideCarScreen)
                                {
                                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                                    {
                                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 5;
                                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                                    }
                                    KeyB.ShowKbd(this);
                                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                                    {
                                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 6;
                                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                                    }
                                }
                                else
                                {
                                    KeyB.ShowKbd(this);
                                }

                                if (KeyB.Result)
                                {
                                    // Next: KeyB.Next is reset so the following round reads a
                                    // fresh press. The scan finds the selected bus; on the entry
                                    // after it, the current bus is renamed and the selection moves
                                    // there, and the loop goes on from that bus.
                                    if (KeyB.Next)
                                    {
                                        Console.WriteLine("KeyB.Next");
                                        KeyB.Next = false;

                                        bool unfound = false;
                                        foreach (BusControl b in BusListList)
                                        {
                                            if (unfound == true)
                                            {
                                                OnClickedRenameExtracted(FirstKeyBCtoRename, b);
                                                break;
                                            }

                                            if (b == SelectedBusControl)
                                            {
                                                Console.WriteLine("Found");
                                                // BusListList holds MaxOutputChannels - BusRemoved
                                                // entries, so this index is its last one; with 64
                                                // channels and two stereo pairs it is 61. On the
                                                // last bus, Next only renames in place and the loop
                                                // ends.
                                                if (BusListList[BaseObject.MaxOutputChannels - 1 - BusRemoved] == b)
                                                {
                                                    OnClickedRenameExtracted(b, b);
                                                    break;
                                                }
                                                else
                                                {
                                                    FirstKeyBCtoRename = b;
                                                    unfound = true;
                                                    continue;
                                                }


                                            }
                                        }
                                        // unfound stays false when the last bus was renamed in
                                        // place or the selected bus was not in the list. In both
                                        // cases the keyboard is dropped and the loop stops.
                                        if (unfound == false)
                                        {
                                            KeyB.Next = false;
                                            KeyB.Last = false;
                                            breaker = false;
                                            KeyB = null;

                                        }
                                    }
                                    else if (KeyB.Last)
                                    {
                                        Console.WriteLine("KeyB.Last");
                                        KeyB.Last = false;
                                        // Last: the list is reversed so the same forward scan
                                        // finds the previous bus, and it is reversed back before
                                        // each break. After reversal the last index holds the
                                        // first bus in display order, so Last on that bus renames
                                        // it in place and ends.
                                        BusListList.Reverse();
                                        bool unfound = false;
                                        foreach (BusControl b in BusListList)
                                        {
                                            if (unfound == true)
                                            {
                                                //Send the previous bus control (onto the next bus below it) to adjust name accordingly
                                                OnClickedRenameExtracted(FirstKeyBCtoRename, b);
                                                BusListList.Reverse();
                                                break;
                                            }

                                            if (b == SelectedBusControl)
                                            {
                                                unfound = true;
                                                //In case LAST is pressed on the last bus control of the list...
                                                if(BusListList[BaseObject.MaxOutputChannels - 1 - BusRemoved] == b)
                                                {
                                                    OnClickedRenameExtracted(b, b);
                                                    BusListList.Reverse();
                                                    unfound = false;
                                                    break;
                                                }
                                                else
                                                FirstKeyBCtoRename = b;
                                            }
                                        }
                                        if (unfound == false)
                                        {
                                            KeyB.Next= false;
                                            KeyB.Last = false;
                                            breaker = false;
                                            KeyB = null;

                                        }
                                    }
                                    else
                                    {
                                        // Plain OK renames the current bus with the typed text,
                                        // shows it in the name box and ends the loop.
                                        breaker = false;

                                        int BusInd = Convert.ToInt32(SelectedBusControl.Tag);
                                        string BusName = KeyB.Text;
                                        bool odd = IsOdd(BusInd);

                                        this.BusesSetupControl.SetBusName(BusInd, odd, BusName);
                                        txtBusName.Text = BusName;
                                    }
                                }
                                else
                                {
                                    // Cancel clears the flags, drops the keyboard and ends the
                                    // loop without renaming.
                                    KeyB.Next = false;
                                    KeyB.Last = false;
                                    breaker = false;
                                    KeyB = null;
                                }
                            }
                        }
                    }
                    // The round counter caps the walk: with 64 channels, at most 64 keyboard
                    // rounds run even if Next is pressed every time.
                    BusBarsToRename--;
                    if (BusBarsToRename == 0)
                    {
                        breaker = false;
                    }
                } while (breaker == true);


            
            }
            catch (Exception exc)
            {
                Logger.Write(string.Format(exc.ToString()), "General", 0, 0, TraceEventType.Critical);
            }
        }

        /// <summary>
        /// Renames the selected bus with the keyboard text and moves the selection to the next bus.
        /// </summary>
        /// <param name="Bus"></param>
        /// <param name="NextBus"></param>
        private void OnClickedRenameExtracted(BusControl Bus, BusControl NextBus)//Bus The one now to adjust name to, the NextBus is the one to change the displayed name to for the BusSetupWnd view.
        {
            // Always renames SelectedBusControl with the keyboard text; Bus is only compared with
            // NextBus. When they differ, the selection moves to NextBus and the name box shows its
            // title, so the next keyboard round starts from it.
            int BusInd = Convert.ToInt32(SelectedBusControl.Tag);
            string BusName = KeyB.Text;
            bool odd = IsOdd(BusInd);

            this.BusesSetupControl.SetBusName(BusInd, odd, BusName); 

            if (Bus == NextBus)
            {
                txtBusName.Text = BusName;
            }
            else
            {
                txtBusName.Text = NextBus.TitletextLeft;
                SelectedBusControl.IsSelected = false;
                NextBus.IsSelected = true;
                SelectedBusControl = NextBus;
            }
        }  

        /// <summary>
        /// Called when AUX is Unchecked.
        /// </summary>
        private void OnAuxUnchecked(object sender, RoutedEventArgs e)
        {
            this.ActivateAuxUnchecked();
        }

        /// <summary>
        /// Called when AUX is checked.
        /// </summary>
        private void OnAuxChecked(object sender, RoutedEventArgs e)
        {
            // ActivateAuxChecked(true) sets FullItemUpdate before the assignment, so the mode
            // setter sends aux to a selected bus.
            this.ActivateAuxChecked(true);
            CurrentBusControlMode = (int)From.AUX;
        }


        /// <summary>
        /// Called when GROUP is Checked.
        /// </summary>
        private void OnGroupChecked(object sender, RoutedEventArgs e)
        {
            // As for aux: FullItemUpdate is set before the assignment, so the mode setter sends
            // group.
            this.ActivateGroupChecked(true);
            CurrentBusControlMode = (int)From.GROUP;
        }

        /// <summary>
        /// Called when GROUP is Unchecked.
        /// </summary>
        private void OnGroupUnchecked(object sender, RoutedEventArgs e)
        {
            this.ActivateGroupUnchecked();
        }

        /// <summary>
        /// Called when MATRIX is Checked.
        /// </summary>
        private void OnMatrixChecked(object sender, RoutedEventArgs e)
        {


            // As for aux: FullItemUpdate is set before the assignment, so the mode setter sends
            // matrix.
            this.ActivateMatrixChecked(true);
            CurrentBusControlMode = (int)From.MATRIX;

        }

        /// <summary>
        /// Called when MATRIX is Unchecked.
        /// </summary>
        private void OnMatrixUnchecked(object sender, RoutedEventArgs e)
        {
            this.ActivateMatrixUnchecked();
        }

        /// <summary>
        /// Stereo toggles set FullItemUpdate to true, so a selected bus gets the change through
        /// UpdateBus(0).
        /// </summary>
        private void OnStereoChecked(object sender, RoutedEventArgs e)
        {
            this.ActivateStereoChecked(true);
        }

        private void OnStereoUnchecked(object sender, RoutedEventArgs e)
        {
            this.ActivateStereoUnchecked(true);
        }

        public bool PostCheck_Value
        {
            get { return (bool)GetValue(PostChecked_Property); }
            set { SetValue(PostChecked_Property, value); }
        }

        public bool PreEQCheck_Value
        {
            get { return (bool)GetValue(PreEQChecked_Property); }
            set { SetValue(PreEQChecked_Property, value); }
        }

        public bool PostEQCheck_Value
        {
            get { return (bool)GetValue(PostEQChecked_Property); }
            set { SetValue(PostEQChecked_Property, value); }
        }

        public bool PreFadPostMute_Value
        {
            get { return (bool)GetValue(PreFadPostMute_Property); }
            set { SetValue(PreFadPostMute_Property, value); }
        }

        private void btnPostEQ_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl.IsSelected && (BusesSetupControl != null))
                {
                    // The mode is set first because its setter clears all four tap flags and sends
                    // the mode; only then is the matching flag set true. Nothing happens without a
                    // selected bus and a BusesSetupControl.
                    CurrentPrePostMode = 3;
                    PostEQCheck_Value = true;
                }
            }
        }

        private void btnPostFader_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl.IsSelected && (BusesSetupControl != null))
                {
                    // Same order as the post-EQ handler, with mode 1 and the post-fader flag.
                    CurrentPrePostMode = 1;
                    PostCheck_Value = true;
                }
            }
        }

        private void btnPrePostMute_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl.IsSelected && (BusesSetupControl != null))
                {
                    // Same order as the post-EQ handler, with mode 4 and the PreFadPostMute flag.
                    CurrentPrePostMode = 4;
                    PreFadPostMute_Value = true;
                }
            }
        }

        private void btnPreEQ_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl.IsSelected && (BusesSetupControl != null))
                {
                    // Same order as the post-EQ handler, with mode 2 and the pre-EQ flag.
                    CurrentPrePostMode = 2;
                    PreEQCheck_Value = true;
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Event called when The KeyList Context Menu is Opening.
        /// </summary>
        /// <param name="sender">
        /// Sender An object.
        /// </param>
        /// <param name="e">
        /// Event Arguments A ContextMenuEventArgs.
        /// </param>
        private void DictBtn_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// Event called when The KeyList Preview Mouse Down.
        /// </summary>
        /// <param name="sender">
        /// Sender An object.
        /// </param>
        /// <param name="e">
        /// Event Arguments A MouseButtonEventArgs.
        /// </param>
        private void DictBtn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Get the path with removed last node.
        /// </summary>
        /// <param name="xPath">
        /// The xPath value.
        /// </param>
        /// <returns>
        /// A string containing the path.
        /// </returns>
        private static string RemoveLastNode(string xPath)
        {
            // Drops the last '/' segment of a path. For "/KeyEntry/KeyNameList/Key/Drums" the
            // split gives "", KeyEntry, KeyNameList, Key, Drums. Each segment before the second to
            // last is added with a trailing slash ("/", "/KeyEntry/", "/KeyEntry/KeyNameList/"),
            // and the second to last is added bare, giving "/KeyEntry/KeyNameList/Key". A path
            // without '/' returns an empty string.
            Debug.Assert(!string.IsNullOrEmpty(xPath), "xPath is null or empty.");

            string[] path = xPath.Split('/');
            string rpath = string.Empty;

            for (int i = 0; i < path.Length - 1; i++)
            {
                if (i == path.Length - 2)
                {
                    rpath += path[i];
                }
                else
                {
                    rpath = string.Format(STR_Format, rpath, path[i]);
                }
            }

            return rpath;
        }

        /// <summary>
        /// The UpOneLevel method.
        /// </summary>
        private void UpOneLevel()
        {
            // Moves up one folder unless xPath is already the root path. The provider gets the
            // trimmed path. If that path holds the disconnected-item text, the list goes back to
            // the root and the breadcrumb is left unchanged.
            if (this.xPath != null)
                if (!this.xPath.ToString().Equals(STR_KeyEntryKeyNameListKey))
                {
                    string pathstr = RemoveLastNode(this.xPath.ToString());
                    this.xPath.Length = 0;
                    this.xPath.Append(pathstr);
                    ShowKeys.XPath = this.xPath.ToString();
                    if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                    {
                        this.xPath.Length = 0;
                        this.xPath.Append(STR_KeyEntryKeyNameListKey);
                        ShowKeys.XPath = this.xPath.ToString();
                        this.KeyList.DataContext = ShowKeys;

                        ShowKeys.Refresh();
                        Logger.Write("AK Disconnected Item in XPath in UpOnelevel BusesSetupWnd");
                        return;
                    }
                    ShowKeys.Refresh();
                    // Builds the breadcrumb. For "/KeyEntry/KeyNameList/Key/Drums/Snare" the root
                    // prefix is removed, '/' becomes " > " and '_' becomes a space, giving " >
                    // Drums > Snare". The second replace removes the root chain if it is still
                    // there in its " > " form.
                    this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                    this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);

                    // An empty label means the root, so the back border collapses and the list
                    // widens to 1832. Otherwise the back button shows the last breadcrumb part
                    // ("Snare" in the example), and the list narrows to 1680.
                    if (PathLabel.Content.ToString() == string.Empty)
                    {
                        brdrBack.Visibility = Visibility.Collapsed;
                        akBackBtn.Content = "";
                        KeyList.Width = 1832;
                        scollViewer.Width = 1832;
                    }
                    else
                    {
                        brdrBack.Visibility = Visibility.Visible;
                        string mainLvlGrp = this.PathLabel.Content.ToString();
                        string[] mainGrp = mainLvlGrp.Split('>');
                        akBackBtn.Content = mainGrp[mainGrp.Length - 1].Trim();
                        KeyList.Width = 1680;
                        scollViewer.Width = 1680;
                    }
                }

            // Scrolls back to the first item and redraws the edge hints from the last known scroll
            // values.
            if (KeyList.Items.Count > 0) KeyList.ScrollIntoView(KeyList.Items.GetItemAt(0));
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
            KeyList.UpdateLayout();
        }

        /// <summary>
        /// Event called when the BackBtn is clicked.
        /// </summary>
        /// <param name="sender">
        /// The Sender.
        /// </param>
        /// <param name="e">
        /// The Event Arguments.
        /// </param>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            // A path holding the disconnected-item text goes back to the root instead of being
            // trimmed.
            if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
            {
                this.xPath.Length = 0;
                this.xPath.Append(STR_KeyEntryKeyNameListKey);
                ShowKeys.XPath = this.xPath.ToString();
                this.KeyList.DataContext = ShowKeys;

                ShowKeys.Refresh();
                Logger.Write("AK Disconnected Item in XPath in BackBtn_Click Buses 1");
            }
            else
                UpOneLevel();
        }
        /// <summary>
        /// Shows the left and right scroll hints. Content narrower than the list hides both. With
        /// 3000 wide content and an 1832 list, offset 0 (at most 120) shows only the right hint.
        /// Offset 1100 leaves 3000 - 1832 - 1100 = 68 to the end, under 120, so only the left hint
        /// shows. Offset 500 leaves 668, so both show.
        /// </summary>
        private void ListBoxEdgeScrollIndicatorsUpdate(double totalwidthval, double totaloffsetval)
        {
            double TotalWidthOfItems = totalwidthval;
            double OffsetToEnd = TotalWidthOfItems - KeyList.Width - totaloffsetval;
            if (totalwidthval < KeyList.Width)
            {
                ellipseLeft.Visibility = Visibility.Hidden;
                ellipseRight.Visibility = Visibility.Hidden;
            }
            else
            {
                if (totaloffsetval <= 120)
                {
                    ellipseLeft.Visibility = Visibility.Hidden;
                    ellipseRight.Visibility = Visibility.Visible;
                }
                else if (OffsetToEnd < 120)
                {
                    ellipseLeft.Visibility = Visibility.Visible;
                    ellipseRight.Visibility = Visibility.Hidden;
                }
                else
                {
                    ellipseLeft.Visibility = Visibility.Visible;
                    ellipseRight.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Stores the scroll values for later redraws, then updates the hints.
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            TotalWidth = e.ExtentWidth;
            TotalOffset = e.HorizontalOffset;
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
        }

        /// <summary>
        /// Set by the owner. CloseBusesSettingsWnd publishes 0 through the switch only when this is
        /// true and the window is not on the sidecar screen.
        /// </summary>
        public bool IsOnLeftScreen { get; set; }

        /// <summary>
        /// When true, keyboards open without publishing 5 and 6 through the switch, and closing
        /// publishes nothing.
        /// </summary>
        public bool IsOnSideCarScreen { get; set; }

        /// <summary>
        /// Receives 5 before and 6 after each keyboard opened on a main screen, and 0 when the
        /// window closes on the left main screen.
        /// </summary>
        public StateVarsSwitch StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard { get; set; }

        /// <summary>
        /// The ClickAdd method.
        /// </summary>
        /// <param name="sender">
        /// The sender value.
        /// </param>
        /// <param name="e">
        /// The event value.
        /// </param>
        private void ClickAdd(object sender, RoutedEventArgs e)
        {
            // Adds a text entry to the current folder. The method goes back to the root on
            // disconnected-item text, asks for a name and rejects a case-insensitive duplicate
            // among the Text entries here. It then takes the BUS.LOCK file, inserts the element,
            // saves, and redraws the breadcrumb and the list.
            try
            {
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in XPath in ClickAdd Buses 1");
                    return;
                }
                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAdd Buses 1");
                    return;
                }
                string key = string.Empty;
                string editkey = string.Empty;

                // A name must start with a letter that is none of the listed characters, then may
                // hold letters, digits, whitespace, '-', '.', '(' and ')'.
                KeyB = TouchKeyboard.GetTouchKeyboard(0, "Add item", "", 15, @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                KeyB.Left = (this.Left + this.Width / 2) - KeyB.Width / 2;
                KeyB.Top= (this.Top + (this.Height / 2)) - (KeyB.Height/2);
                if (!IsOnSideCarScreen)
                {
                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                    {
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 5;
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                    }
                    KeyB.ShowKbd(this);
                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                    {
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 6;
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                    }
                }
                else
                {
                    KeyB.ShowKbd(this);
                }
                // Cancel drops the keyboard and leaves the document untouched.
                if (KeyB.Result)
                {
                    key = KeyB.Text;
                    KeyB = null;
                }
                else
                {
                    KeyB = null;
                    return;
                }
                editkey = key;
                // Every element at the current path must have Name and Type attributes; a missing
                // one throws, and the outer catch logs it.
                int count = sourceShow.XPathSelectElements(xPath.ToString()).ToList().Count;
                if (count > 0)
                {
                    foreach (var elem in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                    {
                        var name = elem.Attribute(STR_Name).Value;
                        var type = elem.Attribute(STR_Type).Value;

                        if (type == STR_Text && name.ToLower() == editkey.ToLower())
                        {
                            SharedUserControls.MessageBoxWnd msg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                            msg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, name, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                            msg.Left = System.Windows.SystemParameters.PrimaryScreenWidth / 2 - msg.Width / 2;
                            // Left is assigned twice; the second value, centred on this window, is
                            // the one that holds.
                            msg.Left = (this.Left + this.Width / 2) - msg.Width / 2;
                            msg.Top = (this.Top + (this.Height / 2)) - (msg.Height / 2);
                            msg.Topmost = true;
                            msg.ShowDialog();
                            return;
                        }
                    }
                }

                // A BUS.LOCK file in the user settings folder marks an edit in progress. If it
                // exists, the add is refused. Otherwise it is created empty and closed at once by
                // the using block, and deleted after the save or when the save throws.
                String UserFile = UserSettingsFolder.UserSettingsPath + "\\BUS.LOCK";
                if (File.Exists(UserFile))

                {
                    SharedUserControls.MessageBoxWnd sendMsg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                    sendMsg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, "Not allowed", "File is in use", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);

                    sendMsg.ShowDialog();
                    return;
                }
                else
                {

                    using (File.Create(UserFile)) //LOCKit!
                    {
                    }
                }
                // A new entry is an element named after the last path segment. In folder Drums
                // (path ".../Key/Drums") it becomes a Drums element with Type Text, placed after
                // the last existing one.
                string[] path = xPath.ToString().Split('/');

                XElement element = new XElement(path[path.Length - 1],
                            new XAttribute(STR_Name, editkey),
                            new XAttribute(STR_Type, STR_Text));

                if (sourceShow.XPathSelectElements(xPath.ToString()).ToList().Any())
                {
                    sourceShow.XPathSelectElements(xPath.ToString()).ToList().Last().AddAfterSelf(element);
                }
                else
                {
                    // With no entries yet, xPath is trimmed to the parent level, and the first
                    // element there is replaced. The replacement is a folder element named after
                    // the parent segment; its Name is the current segment and it holds the new
                    // entry. xPath is restored afterwards.
                    string XPathT = xPath.ToString();
                    String pathstr = RemoveLastNode(xPath.ToString());
                    this.xPath.Length = 0;
                    this.xPath.Append(pathstr);
                    foreach (XElement elem in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                    {
                        XElement Addfirstitem = new XElement(path[path.Length - 2],
                            new XAttribute(STR_Name, path[path.Length - 1]),
                            new XAttribute(STR_Type, STR_Folder),
                                new XElement(path[path.Length - 1],
                                new XAttribute(STR_Name, editkey),
                                new XAttribute(STR_Type, STR_Text)));

                        sourceShow.XPathSelectElements(xPath.ToString()).ToList().First().AddAfterSelf(Addfirstitem);
                        elem.Remove();
                        break;
                    }
                    this.xPath.Length = 0;
                    this.xPath.Append(XPathT);
                }
                // A failed save deletes the lock and rethrows to the outer catch, which logs the
                // error and dumps the stack.
                try
                {
                    this.SaveBusUserSettings(FileSource);
                }
                catch
                {
                    File.Delete(UserFile); //UNlock
                    throw;
                }
                // The provider is pointed at the unchanged current path and refreshed, so the list
                // rereads the saved file.
                this.ShowKeys.XPath = this.xPath.ToString();
                this.ShowKeys.Refresh();

                this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);

                if (PathLabel.Content.ToString() == string.Empty)
                {
                    brdrBack.Visibility = Visibility.Collapsed;
                    akBackBtn.Content = "";
                    KeyList.Width = 1832;
                    scollViewer.Width = 1832;
                }
                else
                {
                    brdrBack.Visibility = Visibility.Visible;
                    string mainLvlGrp = PathLabel.Content.ToString();
                    string[] mainGrp = mainLvlGrp.Split('>');
                    akBackBtn.Content = mainGrp[mainGrp.Length - 1].Trim();
                    KeyList.Width = 1680;
                    scollViewer.Width = 1680;
                }

                ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
                File.Delete(UserFile); //UNlock
            }
            catch (Exception exc)
            {
                Logger.Write(exc.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// The ClickAddFolder method.
        /// </summary>
        /// <param name="sender">
        /// The sender value.
        /// </param>
        /// <param name="e">
        /// The event value.
        /// </param>
        private void ClickAddFolder(object sender, RoutedEventArgs e)
        {
            // Creates a folder at the current level. A folder is an element named after the
            // level's last segment, with the typed name (spaces turned into '_') as its Name and
            // Type Folder. Its contents are later stored as child elements named after that Name.
            try
            {
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in XPath in ClickAddFolder Buses 1");
                    return;
                }
                Type t = sender.GetType();
                // A sender of WPF's internal NamedObject type is handled like the
                // disconnected-item case and sends the list back to the root.
                if (t.FullName.Equals("MS.Internal.NamedObject"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAddFolder Buses 1");
                    return;
                }
                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAddFolder Buses 2");
                    return;
                }

                string newfolder = string.Empty;
                string editkey = string.Empty;

                // Same name rule as ClickAdd: a leading letter that is none of the listed
                // characters, then letters, digits, whitespace, '-', '.', '(' and ')'.
                string AllowedCharacters = @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$";

                KeyB = TouchKeyboard.GetTouchKeyboard(0, "New folder", "", 15, AllowedCharacters, "", false);
                KeyB.Left = (this.Left + this.Width / 2) - KeyB.Width / 2;
                KeyB.Top = (this.Top + (this.Height / 2)) - (KeyB.Height / 2);
                if (!IsOnSideCarScreen)
                {
                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                    {
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 5;
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                    }
                    KeyB.ShowKbd(this);
                    if (StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard != null)
                    {
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 6;
                        StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                    }
                }
                else
                {
                    KeyB.ShowKbd(this);
                }
                if (KeyB.Result)
                {
                    newfolder = KeyB.Text;
                    KeyB = null;
                }
                else
                {
                    KeyB = null;
                    return;
                }
                // Spaces become '_' because the name is also used as an element name when the
                // folder gets contents.
                editkey = newfolder.Replace(' ', '_');
                // Appending "/Add" and then removing the last node leaves xPath as it was;
                // "/KeyEntry/KeyNameList/Key" comes back unchanged.
                this.xPath.Append("/Add");
                string pathstr = RemoveLastNode(this.xPath.ToString());
                this.xPath.Length = 0;
                this.xPath.Append(pathstr);

                string[] cxpath = this.xPath.ToString().Split('/');
                XName name = cxpath[cxpath.Length - 1];
                string childElementName = cxpath[cxpath.Length - 1];
                // The last path segment must not be the disconnected-item text, since it becomes
                // the new element's name.
                if (childElementName.Equals("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAddFolder Buses 3");
                    return;
                }
                if (editkey.Equals("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAddFolder Buses 4");
                    return;
                }
                XAttribute folderText = new XAttribute(STR_Name, editkey);
                XAttribute folderTypes = new XAttribute(STR_Type, STR_Folder);
                XElement element = new XElement(name, folderText, folderTypes);

                // The duplicate check is case-insensitive and only against folders, so a folder
                // may share a name with a text entry.
                foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                {
                    String name2 = elem.Attribute(STR_Name).Value;
                    String type = elem.Attribute(STR_Type).Value;
                    if (type == STR_Folder && name2.ToLower() == editkey.ToLower())
                    {
                        SharedUserControls.MessageBoxWnd msg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                        msg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, editkey, "Folder already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                        msg.Left = System.Windows.SystemParameters.PrimaryScreenWidth / 2 - msg.Width / 2;
                        msg.Left = (this.Left + this.Width / 2) - msg.Width / 2;
                        msg.Top = (this.Top + (this.Height / 2)) - (msg.Height / 2);
                        msg.Topmost = true;
                        msg.ShowDialog();
                        return;
                    }
                }
                // Same lock protocol as ClickAdd: refuse when BUS.LOCK exists, otherwise create
                // it, and delete it after the save or on a failed save.
                String UserFile = UserSettingsFolder.UserSettingsPath + "\\BUS.LOCK";
                if (File.Exists(UserFile))

                {
                    SharedUserControls.MessageBoxWnd sendMsg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                    sendMsg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, "Not allowed", "File is in use", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                    sendMsg.ShowDialog();
                    return;
                }
                else
                {
                    using (File.Create(UserFile)) //LOCKit!
                    {
                    }
                }
                string[] path = this.xPath.ToString().Split('/');

                // When siblings exist, the folder goes before the first one. Folders therefore
                // come ahead of text entries, which ClickAdd appends at the end.
                if (sourceShow.XPathSelectElements(this.xPath.ToString()).Count() > 0)
                {
                    sourceShow.XPathSelectElements(this.xPath.ToString()).ToList().First().AddBeforeSelf(element);
                }
                else
                {
                    string Path = this.xPath.ToString();
                    pathstr = RemoveLastNode(this.xPath.ToString());
                    this.xPath.Length = 0;
                    this.xPath.Append(pathstr);
                    // At the root level with no Key elements, the first KeyNameList element is
                    // replaced by a new one that holds only the folder.
                    if (this.xPath.ToString() == "/KeyEntry/KeyNameList")
                    {
                        foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                        {
                            XElement elementfirst = new XElement(path[path.Length - 2],
                                new XElement(path[path.Length - 1],
                                new XAttribute(STR_Name, editkey),
                                new XAttribute(STR_Type, STR_Folder)));
                            sourceShow.XPathSelectElements(this.xPath.ToString()).ToList().First().AddAfterSelf(elementfirst);
                            elem.Remove();
                            break;
                        }
                    }
                    else
                    {
                        // Inside an empty folder, the first element at the parent level is
                        // replaced by a folder element of the parent name. It keeps that element's
                        // Name and holds a copy of the new folder.
                        foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                        {
                            XElement elementthird = new XElement(
                                    new XElement(
                                        path[path.Length - 1],
                                       new XAttribute(STR_Name, editkey),
                                       new XAttribute(STR_Type, STR_Folder)));
                            String CurrentName = elem.Attribute(STR_Name).Value.ToString();
                            XElement elementsecond = new XElement(path[path.Length - 2],
                                new XAttribute(STR_Name, CurrentName),
                                new XAttribute(STR_Type, STR_Folder),
                                elementthird);
                            sourceShow.XPathSelectElements(this.xPath.ToString()).ToList().First().AddAfterSelf(elementsecond);
                            elem.Remove();
                            break;
                        }
                    }
                    this.xPath.Length = 0;
                    this.xPath.Append(Path);

                }
                try
                {
                    this.SaveBusUserSettings(FileSource);
                }
                catch
                {
                    File.Delete(UserFile); //UNlock
                    throw;
                }
                this.ShowKeys.XPath = this.xPath.ToString();
                // The restored path is checked again. On disconnected-item text the list goes back
                // to the root, and the lock is released before returning.
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in XPath in ClickAddFolder BusesSetup A1");
                    File.Delete(UserFile); //UNlock
                    return;
                }

                this.ShowKeys.Refresh();
                this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);

                if (PathLabel.Content.ToString() == string.Empty)
                {
                    brdrBack.Visibility = Visibility.Collapsed;
                    akBackBtn.Content = "";
                    KeyList.Width = 1832;
                    scollViewer.Width = 1832;
                }
                else
                {
                    brdrBack.Visibility = Visibility.Visible;
                    string mainLvlGrp = PathLabel.Content.ToString();
                    string[] mainGrp = mainLvlGrp.Split('>');
                    akBackBtn.Content = mainGrp[mainGrp.Length - 1].Trim();
                    KeyList.Width = 1680;
                    scollViewer.Width = 1680;
                }
                File.Delete(UserFile); //UNlock
            }
            catch (Exception exc)
            {
                Logger.Write(exc.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }
        #endregion

        #region Edit/Delete mode methods

        /// <summary>
        /// on Edit_Click of the button.
        /// </summary>
        /// <param name="sender">
        /// Sender An object.
        /// </param>
        /// <param name="e">
        /// Event Arguments An EventArgs.
        /// </param>
        private void Btn_EditMode(object sender, RoutedEventArgs e)
        {
            // Toggles through the property, so its setter updates the indicator and the buttons.
            this.EditMode = !this.editMode;
        }

        /// <summary>
        /// on Apply_Click of the button.
        /// </summary>
        /// <param name="sender">
        /// Sender An object which triggered the event.
        /// </param>
        /// <param name="e">
        /// Event Arguments An RoutedEventArgs.
        /// </param>
        private void Btn_Apply(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Toggles the delete mode. While the delete mode is active, pressing
        /// a dictionary button removes that entry. To deactivate the delete mode
        /// just press this button again.
        /// </summary>
        /// <param name="sender">
        /// The sender value.
        /// </param>
        /// <param name="e">
        /// The event values.
        /// </param>
        private void BackBtn_DeleteMode(object sender, RoutedEventArgs e)
        {
            // Toggles through the property, so its setter updates the indicator and the buttons
            // and turns edit mode off.
            this.DeleteMode = !this.DeleteMode;
        }

        /// <summary>
        /// Gets or sets the Folderstyle.
        /// </summary>
        public static Style Folderstyle
        {
            // Static, so shared by all windows. Each constructor overwrites it from the window's
            // resources, and the setter asserts the value is non-null.
            get
            {
                return BusesSetupWndIW.folderstyle;
            }

            set
            {
                Debug.Assert(value != null, "value is null.");
                BusesSetupWndIW.folderstyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the SourceShow.
        /// </summary>
        public static XDocument SourceShow
        {
            // Static document shared by all windows; assigning it replaces what SetListSource
            // loaded, but does not change FileSource or the provider's source.
            get
            {
                return BusesSetupWndIW.sourceShow;
            }

            set
            {
                Debug.Assert(value != null, "value is null.");
                BusesSetupWndIW.sourceShow = value;
            }
        }

        /// <summary>
        /// Gets or sets the Touchstyle.
        /// </summary>
        public static Style Touchstyle
        {
            // Static, so shared by all windows. OnDictionaryClick compares button styles with it
            // by reference.
            get
            {
                return BusesSetupWndIW.touchstyle;
            }

            set
            {
                Debug.Assert(value != null, "value is null.");
                BusesSetupWndIW.touchstyle = value;
            }
        }

        /// <summary>
        /// The delegate for when a dictionary button is clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender control object.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void OnDictionaryClick(object sender, RoutedEventArgs e)
        {
            // Handles a tap on a dictionary button; the cast requires Tag to be an XmlAttribute,
            // and the value "Add" is ignored. Text entries (touchstyle) are deleted, renamed or
            // applied as the selected bus's name, depending on the mode. Folders (folderstyle) are
            // deleted, renamed or opened. The breadcrumb and back button are redrawn at the end
            // for every path through the method.
            Debug.Assert(sender != null, "sender is null.");
            Debug.Assert(sender is Button, "sender is not a Button.");
            if (((XmlAttribute)((Button)sender).Tag).Value == STR_Add)
            {
            }
            else
            {
                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    this.xPath.Length = 0;
                    this.xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = this.xPath.ToString();
                    this.KeyList.DataContext = ShowKeys;

                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in OnDictionaryClick Buses 1");
                    return;
                }
                // The two style tests are separate ifs. A button with neither style gets only the
                // breadcrumb redraw.
                Style style = ((Button)sender).Style;
                if (style == touchstyle)
                {
                    // Delete mode removes the first Text element at the current path whose Name
                    // equals the button text, then saves the file.
                    if (this.DeleteMode)
                    {
                        foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                        {
                            string name = elem.Attribute(STR_Name).Value;
                            string type = elem.Attribute(STR_Type).Value;
                            if (name == ((Button)sender).Content.ToString() && type == STR_Text)
                            {
                                elem.Remove();
                                this.SaveBusUserSettings(FileSource);
                                break;
                            }
                        }

                        this.ShowKeys.Refresh();
                    }
                    else if (this.EditMode)
                    {
                        // Edit mode renames the entry. The new name is compared case-insensitively
                        // with every entry of the same type here, including the entry itself, so
                        // typing its current name again shows "Item already exists".
                        string editcontent = ((Button)sender).Content.ToString();
                        string key = string.Empty;
                        KeyB = TouchKeyboard.GetTouchKeyboard(0, "Rename", editcontent, 15, @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                        KeyB.Left = (this.Left + this.Width / 2) - KeyB.Width / 2;
                        KeyB.Top = (this.Top + (this.Height / 2)) - (KeyB.Height/2);
                        // Unlike the add handlers, this keyboard opens without publishing through
                        // the switch.
                        KeyB.ShowKbd(this);
                        if (KeyB.Result)
                        {
                            key = KeyB.Text;
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                var name = elem.Attribute(STR_Name).Value;
                                var type = elem.Attribute(STR_Type).Value;
                                if (name == ((Button)sender).Content.ToString() && type == STR_Text)
                                {
                                    this.xel_ToEdit = elem;
                                    break;
                                }
                            }
                            if (this.xel_ToEdit == null)
                            {
                                KeyB = null;
                                return;
                            }
                            string elementtype = xel_ToEdit.Attribute(STR_Type).Value;
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                var name = elem.Attribute(STR_Name).Value;
                                var type = elem.Attribute(STR_Type).Value;
                                if (elementtype == type && key.ToLower() == name.ToLower())
                                {
                                    SharedUserControls.MessageBoxWnd msg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                                    msg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, name, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                                    msg.Left = System.Windows.SystemParameters.PrimaryScreenWidth / 2 - msg.Width / 2;
                                    msg.Left = (this.Left + this.Width / 2) - msg.Width / 2;
                                    msg.Top = (this.Top + (this.Height / 2)) - (msg.Height / 2);
                                    msg.Topmost = true;
                                    KeyB = null;
                                    msg.ShowDialog();
                                    return;
                                }
                            }
                            // The match is by reference to the element found above. The file is
                            // saved and the list refreshed after the rename.
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                if (elem == xel_ToEdit)
                                {
                                    elem.SetAttributeValue("Name", key);
                                    SaveBusUserSettings(FileSource);
                                    this.ShowKeys.Refresh();
                                }
                            }
                            KeyB = null;
                        }
                        else
                        {
                            KeyB = null;
                            return;
                        }
                    }
                    else
                    {
                        // Normal mode applies the entry text as the selected bus's name and shows
                        // it in the name box.
                        if (SelectedBusControl != null)
                        {
                            if (SelectedBusControl.IsSelected)
                            {
                                int busIndex = Convert.ToInt32(SelectedBusControl.Tag);
                                bool odd = IsOdd(busIndex);
                                string busName = ((Button)sender).Content.ToString();

                                this.BusesSetupControl.SetBusName(busIndex, odd, busName);
                                txtBusName.Text = busName;
                            }
                        }
                    }
                }

                if (style == folderstyle)
                {
                    // Removing a folder element removes its child elements with it, then the file
                    // is saved.
                    if (this.DeleteMode)
                    {
                        foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                        {
                            string name = elem.Attribute(STR_Name).Value;
                            string type = elem.Attribute(STR_Type).Value;

                            if (name == ((Button)sender).Content.ToString() && type == STR_Folder)
                            {
                                elem.Remove();
                                this.SaveBusUserSettings(FileSource);
                                break;
                            }
                        }

                        this.ShowKeys.Refresh();
                    }
                    else if (this.EditMode)
                    {
                        // Folder rename changes the Name attribute and renames the child elements,
                        // found at xPath plus the old name, to the new one, so the contents stay
                        // reachable. For Drums renamed to Perc, the Drums children under ".../Key"
                        // become Perc elements.
                        string editcontent = ((Button)sender).Content.ToString();
                        string editkey = string.Empty;
                        KeyB = TouchKeyboard.GetTouchKeyboard(0, "Rename", editcontent, 15, @"^((?=\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\p{L}\p{N}\s\-\.\(\)]*$", "", false);
                        KeyB.ShowKbd(this);
                        if (KeyB.Result)
                        {
                            // keyb is the field behind KeyB, so this is the keyboard just shown.
                            string tostring = keyb.Text;
                            editkey = tostring.Replace(' ', '_');
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                var name = elem.Attribute(STR_Name).Value;
                                var type = elem.Attribute(STR_Type).Value;
                                if (name == ((Button)sender).Content.ToString() && type == STR_Folder)
                                {
                                    this.xel_ToEdit = elem;
                                    break;
                                }
                            }
                            if (xel_ToEdit == null) return;
                            string elementtype = xel_ToEdit.Attribute(STR_Type).Value;
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                var name = elem.Attribute(STR_Name).Value;
                                var type = elem.Attribute(STR_Type).Value;
                                if (elementtype == type && editkey.ToLower() == name.ToLower())
                                {
                                    SharedUserControls.MessageBoxWnd msg = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)BaseObject.eGroupWindow.Empty_Group);
                                    msg.MessageBoxWind((int)WindowPopup.eMessageBoxResult.Ok, name, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.Warning, false);
                                    msg.Left = System.Windows.SystemParameters.PrimaryScreenWidth / 2 - msg.Width / 2;
                                    msg.Left = (this.Left + this.Width / 2) - msg.Width / 2;
                                    msg.Top = (this.Top + (this.Height / 2)) - (msg.Height / 2);
                                    KeyB = null;
                                    msg.Topmost = true;
                                    msg.ShowDialog();
                                    return;
                                }
                            }
                            foreach (XElement elem in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                            {
                                if (elem == this.xel_ToEdit)
                                {
                                    elem.SetAttributeValue("Name", editkey);
                                    // The XPath selects by element name, not by the Name
                                    // attribute, so the old name still finds the children after
                                    // the attribute has changed.
                                    this.xPath.Append("/" + ((Button)sender).Content);
                                    foreach (XElement elemlist in sourceShow.XPathSelectElements(this.xPath.ToString()).ToList())
                                    {
                                        elemlist.Name = editkey;
                                    }
                                    SaveBusUserSettings(FileSource);
                                    // xPath is trimmed back after the child rename, so the view
                                    // stays at the current level.
                                    string pathstr = RemoveLastNode(this.xPath.ToString());
                                    this.xPath.Length = 0;
                                    this.xPath.Append(pathstr);
                                    ShowKeys.XPath = this.xPath.ToString();
                                    if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                                    {
                                        this.xPath.Length = 0;
                                        this.xPath.Append(STR_KeyEntryKeyNameListKey);
                                        ShowKeys.XPath = this.xPath.ToString();
                                        this.KeyList.DataContext = ShowKeys;

                                        ShowKeys.Refresh();
                                        Logger.Write("AK Disconnected Item in XPath in OnDictionaryClick BusesSetupWnd A2");
                                        KeyB = null;
                                        return;
                                    }
                                    this.ShowKeys.Refresh();
                                    this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                                    this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);

                                    if (PathLabel.Content.ToString() == string.Empty)
                                    {
                                        brdrBack.Visibility = Visibility.Collapsed;
                                        akBackBtn.Content = "";
                                        KeyList.Width = 1832;
                                        scollViewer.Width = 1832;
                                    }
                                    else
                                    {
                                        brdrBack.Visibility = Visibility.Visible;
                                        string mainLvlGrp = PathLabel.Content.ToString();
                                        string[] mainGrp = mainLvlGrp.Split('>');
                                        akBackBtn.Content = mainGrp[mainGrp.Length - 1].Trim();
                                        KeyList.Width = 1680;
                                        scollViewer.Width = 1680;
                                    }
                                }
                            }
                            KeyB = null;
                        }
                        else
                        {
                            KeyB = null;
                            return;
                        }
                    }
                    else
                    {
                        // Opening a folder appends its name to xPath and rebinds the list to the
                        // new path.
                        this.xPath.Append("/" + ((Button)sender).Content);
                        ShowKeys.XPath = this.xPath.ToString();
                        if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                        {
                            this.xPath.Length = 0;
                            this.xPath.Append(STR_KeyEntryKeyNameListKey);
                            ShowKeys.XPath = this.xPath.ToString();
                            this.KeyList.DataContext = ShowKeys;

                            ShowKeys.Refresh();
                            Logger.Write("AK Disconnected Item in XPath in OnDictionaryClick BusesSetupWnd A3");
                            return;
                        }
                        this.KeyList.DataContext = this.ShowKeys;

                        this.ShowKeys.Refresh();
                        this.KeyList.DataContext = this.ShowKeys;

                        // A newly opened folder starts at the first item, so the stored offset is
                        // reset for the edge hints.
                        TotalOffset = 0;
                        if (KeyList.Items.Count > 0) KeyList.ScrollIntoView(KeyList.Items.GetItemAt(0));
                    }
                }
            }

            // Recomputed on every path, as in UpOneLevel, so the breadcrumb and back button follow
            // any change of xPath above.
            this.PathLabel.Content = this.xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
            this.PathLabel.Content = this.PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
            if (PathLabel.Content.ToString() == string.Empty)
            {
                brdrBack.Visibility = Visibility.Collapsed;
                akBackBtn.Content = "";
                KeyList.Width = 1832;
                scollViewer.Width = 1832;
            }
            else
            {
                brdrBack.Visibility = Visibility.Visible;
                string mainLvlGrp = PathLabel.Content.ToString();
                string[] mainGrp = mainLvlGrp.Split('>');
                akBackBtn.Content = mainGrp[mainGrp.Length - 1].Trim();
                KeyList.Width = 1680;
                scollViewer.Width = 1680;
            }
            // Holds the UI thread for 50 ms before returning.
            System.Threading.Thread.Sleep(50);
        }

        #endregion

        /// <summary>
        /// Hides the window by jumping to -5 and animating Top to -3000 over 0.2 s; the window
        /// stays open. Edit and delete modes are turned off, and the selection and modes are reset.
        /// </summary>
        public void CloseBusesSettingsWnd()
        {
            Top = -5;
            DoubleAnimation topAni = new DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
            this.BeginAnimation(Window.TopProperty, topAni);

            EditMode = false;
            DeleteMode = false;

            if (SelectedBusControl != null)
                SelectedBusControl.IsSelected = false;
            // SelectedBusControl is cleared before the mode resets below, so none of the setters
            // send anything.
            SelectedBusControl = null;
            CurrentBusControlMode = -2;
            CurrentPrePostMode = -1;
            CurrentStereoMode = false;

            // A keyboard still open is closed.
            if (KeyB != null)
            {
                KeyB.CloseKeyboard(false);
            }
            if (!IsOnSideCarScreen)
            { 
                // On the left main screen the switch receives 0. This branch calls it without a
                // null check, so the owner must have set it.
                if (IsOnLeftScreen)
                {
                    StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 0;
                    StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                }
            }
        }
        /// <summary>
        /// Closes the parent window on done...
        /// </summary>
        /// <param name="sender">
        /// The sender value.
        /// </param>
        /// <param name="e">
        /// The event value.
        /// </param>
        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            CloseBusesSettingsWnd();
        }

        #region btnSelect_MouseDown

        /// <summary>
        /// Event called when the mouse button is down on a bus control;
        /// the bus control is selected or deselected.
        /// </summary>
        /// <param name="sender">
        /// The sender value.
        /// </param>
        /// <param name="e">
        /// The event value.
        /// </param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Click selection. FullItemUpdate starts true and is set false where the click only
            // redisplays a bus: the first selection and reselecting a deselected bus. Clicking the
            // selected bus deselects it, clears the toggles and forgets it.
            FullItemUpdate = true;
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl == (BusControl)sender)
                {
                    if (SelectedBusControl.IsSelected)
                    {
                        SelectedBusControl.IsSelected = false;
                        ActivateAuxUnchecked();
                        ActivateGroupUnchecked();
                        ActivateMatrixUnchecked();
                        this.toggleStereo.IsChecked = false;
                        CurrentBusControlMode = -2;
                        this.ActivateStereoUnchecked(false);

                        txtBusName.Text = "Bus Name";

                        SelectedBusControl = null;
                    }
                    else
                    {
                        SelectedBusControl.IsSelected = true;
                        FullItemUpdate = false;
                    }
                }
                else
                {
                    SelectedBusControl.IsSelected = false;
                    SelectedBusControl = sender as BusControl;
                    SelectedBusControl.IsSelected = true;
                }
            }
            else
            {
                SelectedBusControl = sender as BusControl;
                SelectedBusControl.IsSelected = true;
                FullItemUpdate = false;
            }

            // With no control mode active, the toggles are synced from the clicked bus's stereo
            // width and ModeLeft. When the click switched from another bus, FullItemUpdate is
            // true, so the bus's own mode is sent back to it.
            if (CurrentBusControlMode < 0)
            {
                if (SelectedBusControl != null)
                {
                    if (SelectedBusControl.IsSelected)
                    {
                        if (CurrentStereoMode || SelectedBusControl.WidthMode > 0)
                        {
                            ActivateStereoChecked(FullItemUpdate);
                        }
                        else
                        {
                            ActivateStereoUnchecked(FullItemUpdate);
                        }

                        if (SelectedBusControl.ModeLeft == (int)From.AUX)
                        {
                            ActivateAuxChecked(FullItemUpdate);
                            CurrentBusControlMode = (int)From.AUX;
                        }
                        else
                        {
                            if (SelectedBusControl.ModeLeft == (int)From.GROUP)
                            {
                                ActivateGroupChecked(FullItemUpdate);
                                CurrentBusControlMode = (int)From.GROUP;
                            }
                            else
                            {
                                if (SelectedBusControl.ModeLeft == (int)From.MATRIX)
                                {
                                    ActivateMatrixChecked(FullItemUpdate);
                                    CurrentBusControlMode = (int)From.MATRIX;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With a mode already active, the panel's stereo and control mode are copied onto
                // the newly selected bus through UpdateBus(3), and SameSettingsCount counts the
                // copy.
                if (SelectedBusControl != null)
                {
                    if (SelectedBusControl.IsSelected)
                    {
                        UpdateBus(3);
                        SameSettingsCount++;
                    }
                }
            }

            // The name box follows the selection, showing the bus's name or the "Bus Name"
            // placeholder.
            if (SelectedBusControl != null)
            {
                if (SelectedBusControl.IsSelected)
                {
                    txtBusName.Text = SelectedBusControl.BusNameLeft;
                }
                else
                {
                    txtBusName.Text = "Bus Name";
                }
            }
        }
        #endregion

        private void KeyList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }

        /// <summary>
        /// Writes sourceShow to UserFile, then copies that file under the same file name into the
        /// folder held by BusesSetupControl's UserSettingsPath state var, overwriting any copy
        /// there. It needs BusesSetupControl and that map entry to be present.
        /// </summary>
        private void SaveBusUserSettings(String UserFile)
        {
            BusesSetupWndIW.sourceShow.Save(UserFile);

            StateVars TempSv;
            BusesSetupControl.SvMap.TryGetValue(BusCommonObj.BusesSvIds.UserSettingsPath, out TempSv);
            string userSettingsPath = ((StateVarsString)TempSv).Data;
            string username = Path.Combine(userSettingsPath, Path.GetFileName(UserFile));
            File.Copy(UserFile, username, true);
        }
    }
}
