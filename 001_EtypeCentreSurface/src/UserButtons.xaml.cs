/*
 * Provides a full-screen WPF window for assigning functions to sixteen on-screen user buttons,
 * shown eight at a time in two sets. Each button's assignment is stored as a string in a state
 * variable in the surface model's SvMap, starting at CustomScreenUserButton1. Writes come from the
 * SelectPages overlay, where the user picks a mute, misc, go-to or layer option. Reads go through
 * UpdateUserButtons, which turns a stored string back into a label and colour. Mute labels come
 * from separate mute-name state variables, and layers come from XML files or from the user layer
 * page. Factory keeps a single instance and refreshes it on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using StateVariableIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs;
using MelriRa.Properties;
using EcoIndependentWindows;
using System.Xml.Linq;
using LorroFen;
using SharedResources;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for UserDefinedButtons.xaml
    /// </summary>
    public partial class UserDefinedButtonsWindow : Window
    {
        /// <summary>
        /// Single window shared by every Factory call; the private constructor runs only the first
        /// time.
        /// </summary>
        private static UserDefinedButtonsWindow instance;
        private CentreSurfaceDm myCdm;
        /// <summary>
        /// User button currently being edited, set by UserButton_MouseDown. SelectUserOption and
        /// LayerSelect_Pressed read its Tag as a 1-based button number, so it must be set before
        /// they run.
        /// </summary>
        private UserLayerControl OptionButtonChanging;
        private GoToSetup GoToPage;
        /// <summary>
        /// Layers offered on the Layers tab, also used to resolve a stored layer number back to a
        /// name and colour.
        /// </summary>
        private List<LayerLibItem> layertolist;
        /// <summary>
        /// Current mute names indexed 0 to 7; the constructor replaces the placeholders with the
        /// state variable strings, and UpdateMuteNames keeps them current.
        /// </summary>
        private string[] MuteNames;
        private List<RadioButton> MuteButtons;
        private List<UserLayerControl> UserButtons;

        /// <summary>
        /// Backing store for PageName, which UserButton_MouseDown sets to the heading of the button
        /// being edited.
        /// </summary>
        public static readonly DependencyProperty NameString_Property = DependencyProperty.Register("PageName", typeof(string), typeof(UserDefinedButtonsWindow));

        /// <summary>
        /// Sizes the window to the central screen, places the content below the notification bar
        /// and registers the window in the model's CentralWindows. Buttons are added to the lists
        /// in numeric order, so a list index equals the mute or button number minus one.
        /// </summary>
        private UserDefinedButtonsWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            layertolist = new List<LayerLibItem>();
            MuteNames = new string[] { "M1", "M2", "M3", "M4", "M5", "M6", "M7", "M8" };
            MuteButtons = new List<RadioButton>();
            UserButtons = new List<UserLayerControl>();
            InitializeComponent();
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            this.myCdm = cdm;
            myCdm.CentralWindows.Add(this);
            MuteButtons.Add(btnUserSelect_Mute1);
            MuteButtons.Add(btnUserSelect_Mute2);
            MuteButtons.Add(btnUserSelect_Mute3);
            MuteButtons.Add(btnUserSelect_Mute4);
            MuteButtons.Add(btnUserSelect_Mute5);
            MuteButtons.Add(btnUserSelect_Mute6);
            MuteButtons.Add(btnUserSelect_Mute7);
            MuteButtons.Add(btnUserSelect_Mute8);

            UserButtons.Add(UserButton1);
            UserButtons.Add(UserButton2);
            UserButtons.Add(UserButton3);
            UserButtons.Add(UserButton4);
            UserButtons.Add(UserButton5);
            UserButtons.Add(UserButton6);
            UserButtons.Add(UserButton7);
            UserButtons.Add(UserButton8);
            UserButtons.Add(UserButton9);
            UserButtons.Add(UserButton10);
            UserButtons.Add(UserButton11);
            UserButtons.Add(UserButton12);
            UserButtons.Add(UserButton13);
            UserButtons.Add(UserButton14);
            UserButtons.Add(UserButton15);
            UserButtons.Add(UserButton16);

            /* get names from customise window for Mute Buttons */
            StateVars myStateVar;
            // Mute-name state variables are read as a consecutive run, so the button at list index
            // i takes CustomScreenUserMuteName1 + i; for the third button MuteNumber is 2.
            ushort MuteStartSvid = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserMuteName1;
            int MuteNumber = 0;
            foreach (RadioButton CustomName in MuteButtons)
            {
                // The lookup result is not checked, and the value is cast to a string state
                // variable on the next lines.
                myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)MuteStartSvid, out myStateVar);
                MuteNumber = MuteStartSvid - (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserMuteName1;
                string Data = ((StateVarsString)myStateVar).Data;
                MuteNames[MuteNumber] = Data;
                ((TextBlock)CustomName.Content).Text = MuteNames[MuteNumber];
                MuteStartSvid++;
            }

            /* Select Misc Buttons by default */
            MuteGrid.Visibility = Visibility.Hidden;
            // The overlay opens on the Misc tab by default.
            MiscGrid.Visibility = Visibility.Visible;
            LayerScroller.Visibility = Visibility.Hidden;
            Misc.IsChecked = true;

        }

        /// <summary>
        /// Creates the window once, then brings it forward on every call. The layer list and the
        /// visible button set are refreshed only when the main menu exists, because CreateLayerList
        /// and the layer lookups reach through MainMenu.
        /// </summary>
        public static UserDefinedButtonsWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new UserDefinedButtonsWindow(screenNumber, cdm);
            }
            instance.Activate();
            if (cdm.MainMenu != null)
            {
                instance.CreateLayerList();
                // Reads the stored set selection (0 or other) and redraws that set's eight
                // buttons.
                instance.UpdateButtonFlip(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButtonSetSelect);
            }
            return instance;
        }

        private void MuteGroup_Click(object sender, RoutedEventArgs e)
        {

        }

        private void UpdateSelected(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Heading text for the setup overlay, backed by NameString_Property.
        /// </summary>
        public string PageName
        {
            get { return (string)GetValue(NameString_Property); }
            set { SetValue(NameString_Property, value); }
        }
 
        /// <summary>
        /// Redraws one user button from its state variable. BtnToChange is the zero-based offset
        /// from CustomScreenUserButton1: 0 to 7 belong to set one, 8 to 15 to set two. A value that
        /// is a known option name gets that option's label and colour. Any other value is parsed as
        /// a layer number. Any exception is logged and the button is left as it was.
        /// </summary>
        public void UpdateUserButtons(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
        {
            try
            {
                ushort ButtonNumber = 3;
                ushort MuteNumber = 0;
                string SelectedOption = string.Empty;
                // Buttons of the set not on show are skipped. For example, SVID =
                // CustomScreenUserButton1 + 10 gives 10, and with Button1 checked nothing changes.
                ushort BtnToChange = (ushort)(SVID - StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton1);
                /* don't want to update the other buttons if the pages don't match */
                if ((BtnToChange > 7 && Button1.IsChecked == true) || (BtnToChange < 8 && Button2.IsChecked == true))
                {
                    return;
                }
                string GoToOption = "";
                StateVars myStateVar;
                myCdm.SvMap.TryGetValue(SVID, out myStateVar);
                string ButtonName = ((StateVarsString)myStateVar).Data;
                string SVIDSelected = ButtonName;
                // A go-to assignment is stored as "<option name>,<target>"; the name is looked up
                // and the target is turned into a label suffix.
                if (ButtonName.Contains("GoTo"))
                {
                    string[] myArray = ButtonName.Split(',');
                    SVIDSelected = myArray[0];
                    GoToOption = myArray[1];
                }
                // A null result means the string is not an option name, so it is treated as a
                // stored layer number.
                dynamic GetSVIDNumber = UserOptionDataObj.GetSvidFromName(SVIDSelected);
                /* Check if a layer */
                if (GetSVIDNumber == null)
                {
                    // A non-numeric string throws here and is logged by the catch below. Values
                    // below UserLayers0 leave the button untouched.
                    int LayerNum = Convert.ToUInt16(ButtonName);
                    if (LayerNum >= (int)StateVariableIDs.UserLayers0)
                    {
                        UpdateButtontoLayer(BtnToChange, (byte)LayerNum);
                    }
                    return;
                }
                SelectedOption = UserOptionDataObj.GetButtonNameFromSvid(GetSVIDNumber);
                Color CalculatedColour = UserOptionDataObj.GetColorFromSvid(GetSVIDNumber);
                SwitchDrv.SwitchColours[] CalculatedColor = UserOptionDataObj.GetSwitchDrvColorFromSvid(GetSVIDNumber);
                // Option ids below CustomScreenRecallMuteGroup are the mute options, and the id
                // indexes MuteNames directly, so id 2 shows MuteNames[2] rather than a fixed name.
                if (GetSVIDNumber < (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenRecallMuteGroup)
                {
                    SelectedOption = MuteNames[GetSVIDNumber];
                    ButtonNumber = (ushort)(ButtonNumber + GetSVIDNumber);
                }

                /* Now update the buttons */
                /* dynamically call the UserLayerControl button depending on the graphic */
                Object ButtonChanged = FindName("UserButton" + (BtnToChange + 1).ToString());
                ((UserLayerControl)ButtonChanged).NameValue = SelectedOption + GoToNameButton(GoToOption);
                ((UserLayerControl)ButtonChanged).BackgroundColour = CalculatedColour;

            }
            catch (Exception ee)
            {
                Logger.Write(string.Format(ee.ToString()), ClassSettings.Default.ProcessName);
            }
        }
        /// <summary>
        /// if a layer is selected
        /// </summary>
        /// 
        private void UpdateButtontoLayer(int button, byte optionum)
        {
            // Takes a zero-based button index and a stored value of UserLayers0 plus the layer
            // Number. For example, UserLayers0 + 3 matches the layer whose Number is 3.
            int LayerOption = optionum - (int)StateVariableIDs.UserLayers0;
            /* make sure the list is correct */
            if (layertolist.Count < 1)
            {
                // An empty list is rebuilt from the layer files before matching.
                CreateLayerList();
            }
            foreach (LayerLibItem Layer in layertolist)
            {
                // Only the first layer with that Number is used; if none matches, the button keeps
                // its old label.
                if (Layer.Number == LayerOption)
                {
                    try
                    {
                        string ButtonNameValue = Layer.Name;
                        ushort ButtonUpdate = (ushort)(3 + button);
                        int MyColour = Layer.Colour;
                        SwitchDrv.SwitchColours[] CalculatedColor = { BaseObject.CustomLayerColourOrderSwitch[MyColour], BaseObject.CustomLayerColourOrderSwitch[MyColour] };
                        Object ButtonChanged = FindName("UserButton" + (button + 1).ToString());
                        ((UserLayerControl)ButtonChanged).NameValue = ButtonNameValue;
                        ((UserLayerControl)ButtonChanged).BackgroundColour = BaseObject.CustomLayerColourOrderColor[MyColour];
                    }
                    catch (Exception ee)
                    {
                        Logger.Write(string.Format(ee.ToString()), ClassSettings.Default.ProcessName);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Marks every key event as handled, so the key goes no further along the routed event
        /// path.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }

        /// <summary>
        /// Starts editing a user button. It records which button is being edited and sets the
        /// heading. It then shows or hides options that depend on the console type and on whether
        /// Waves is found, opens the SelectPages overlay, and rebuilds the layer list if the Layers
        /// tab is the one showing.
        /// </summary>
        private void UserButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OptionButtonChanging = (UserLayerControl)sender;
            PageName = "Setup " + "User Button " + OptionButtonChanging.Tag;
            if (myCdm.ConsoleType == BaseObject.CONSOLE_CentreSurface14 || myCdm.ConsoleType == BaseObject.CONSOLE_CentreSurfaceCdc8)
            {
                // On both these console types option 2B is hidden.
                ToggleOption(false);
            }
            // Both CDC8 console types hide options 3B and 4B.
            IsCDC8((myCdm.ConsoleType == BaseObject.CONSOLE_CentreSurfaceCdc8 || myCdm.ConsoleType == BaseObject.CONSOLE_CDC8) ? true : false);
            WavesExists(myCdm.MainMenu.WavesSoundgridControl.TestForWaves());
            SelectPages.Visibility = Visibility.Visible;
            if (Layers.IsChecked == true)  /* ie update if we need to */
            {
                CreateLayerList();
            }
        }

        /// <summary>
        /// Sets the pressed look while the pointer is held on a user button; the matching mouse-up
        /// clears it.
        /// </summary>
        private void UserButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((UserLayerControl)sender).ButtonPressValue = true;
        }

        private void UserButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ((UserLayerControl)sender).ButtonPressValue = false;
        }

        /// <summary>
        /// Switches the overlay tab by the radio button's Tag. Each time the Layers tab is chosen,
        /// its buttons are rebuilt.
        /// </summary>
        private void WindowSelect(object sender, RoutedEventArgs e)
        {
            if (((RadioButton)sender).Tag.ToString() == "Mutes")
            {
                MuteGrid.Visibility = Visibility.Visible;
                MiscGrid.Visibility = Visibility.Hidden;
                LayerScroller.Visibility = Visibility.Hidden;
            }
            else if (((RadioButton)sender).Tag.ToString() == "Misc")
            {
                MuteGrid.Visibility = Visibility.Hidden;
                MiscGrid.Visibility = Visibility.Visible;
                LayerScroller.Visibility = Visibility.Hidden;
            }
            else if (((RadioButton)sender).Tag.ToString() == "Layers")
            {
                MuteGrid.Visibility = Visibility.Hidden;
                MiscGrid.Visibility = Visibility.Hidden;
                LayerScroller.Visibility = Visibility.Visible;
                CreateLayerPage();
            }
        }

        /// <summary>
        /// Fills the layer panel with one button per layer. Each button's Tag holds the layer
        /// Number, which LayerSelect_Pressed turns into the stored value.
        /// </summary>
        public void CreateLayerPage()
        {
            LayerButtonPanel.Children.Clear();
            if (myCdm.MainMenu.UserLayerPage == null)
            {
                CreateLayerList();
            }
            else
            {
                // When the layer page exists, a copy of its list is used instead of reading the
                // files again, so CreateLayerList's rebuild leaves the page's own list alone.
                layertolist = new List<LayerLibItem>(myCdm.MainMenu.UserLayerPage.LayersList);
            }

            foreach (LayerLibItem Layer in layertolist)
            {
                UserLayerControl buttonNew = new UserLayerControl()
                {
                    NameValue = Layer.Name,
                    TypeValue = Layer.Type.ToString().First().ToString(),
                    BackgroundColour = BaseObject.CustomLayerColourOrderColor[Layer.Colour],
                    ColourNum = Layer.Colour,
                    ModeValue = (int)(Convert.ToInt16(Layer.Active)),
                    Margin = new Thickness(10, 5, 5, 5),
                    Width = 120,
                    Height = 80,
                    Tag = Layer.Number,
                };
                buttonNew.MouseDown += LayerSelect_Pressed;
                LayerButtonPanel.Children.Add(buttonNew);
            }
        }

        /// <summary>
        /// Rebuilds the list from every file in the user layer directory. Each file must be XML
        /// whose root carries Name, Type, Colour, Active and Number attributes. A missing attribute
        /// or an unparsable value throws out of this method, since nothing here catches it. The
        /// list follows the order in which the files are enumerated.
        /// </summary>
        private void CreateLayerList()
        {
            layertolist.Clear();
            var LayerDataXML = System.IO.Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers);
            string xDoc = string.Empty;
            foreach (string FileName in LayerDataXML)
            {
                using (System.IO.StreamReader read = new System.IO.StreamReader(FileName))
                {
                    xDoc = read.ReadToEnd();
                    read.Close();
                    read.Dispose();
                }
                XDocument XMLDoc = XDocument.Parse(xDoc);
                LayerLibItem addLine = new LayerLibItem()
                {
                    Name = XMLDoc.Root.Attribute("Name").Value,
                    Type = (LayerLibItem.LayerType)Convert.ToInt16(XMLDoc.Root.Attribute("Type").Value),
                    Colour = Convert.ToInt16(XMLDoc.Root.Attribute("Colour").Value),
                    Active = Convert.ToBoolean(XMLDoc.Root.Attribute("Active").Value),
                    Number = Convert.ToInt16(XMLDoc.Root.Attribute("Number").Value),
                };
                /* control layers cannot be chosen unless there is a control surface attached; with no
                   layer page yet they are listed, as its ControlTypeAllowed starts true */
                if (!(addLine.Type == LayerLibItem.LayerType.COM_LAYER && myCdm.MainMenu.UserLayerPage?.ControlTypeAllowed == false))
                {
                    layertolist.Add(addLine);
                }
            }
        }

        /// <summary>
        /// Each option radio button carries its option name string in Tag.
        /// </summary>
        private void UserSelect_Press(object sender, RoutedEventArgs e)
        {
            string senderName = (string)((RadioButton)sender).Tag;
            SelectUserOption(senderName);
        }

        /// <summary>
        /// Applies an option to the button being edited. It sets the label and colour, then stores
        /// the raw option string, go-to part included, in CustomScreenUserButton1 + Tag - 1 so
        /// UpdateUserButtons can decode it later. For example, Tag "5" writes
        /// CustomScreenUserButton5.
        /// </summary>
        private void SelectUserOption(string sendername)
        {
            ushort ButtonNumber = 3;
            ushort MuteNumber = 0;
            string SelectedOption = sendername;
            string myResult = SelectedOption;
            string GoToOption = "";
            if (sendername.Contains("GoTo"))
            {
                string[] myArray = sendername.Split(',');
                myResult = myArray[0];
                GoToOption = myArray[1];
            }
            dynamic GetSVIDNumber = UserOptionDataObj.GetSvidFromName(myResult);
            SelectedOption = UserOptionDataObj.GetButtonNameFromSvid(GetSVIDNumber);
            Color CalculatedColour = UserOptionDataObj.GetColorFromSvid(GetSVIDNumber);
            SwitchDrv.SwitchColours[] CalculatedColor = UserOptionDataObj.GetSwitchDrvColorFromSvid(GetSVIDNumber);
            MuteNumber = (ushort)(3 + (Convert.ToUInt16(OptionButtonChanging.Tag) - 1));
            if (GetSVIDNumber < (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenRecallMuteGroup)
            {
                MuteNumber = Convert.ToUInt16(new string(sendername.Where(char.IsDigit).ToArray()));
                ButtonNumber = (ushort)(3 + MuteNumber);
                if (ButtonNumber > 10)
                {
                    ButtonNumber = (ushort)(ButtonNumber - BaseObject.MaxMuteGrps);
                }
                /* The name needs swapping with the mute name */
                SelectedOption = MuteNames[GetSVIDNumber];
            }
            // Uses the same label format as UpdateUserButtons, so a label rebuilt from the state
            // variable matches this one.
            OptionButtonChanging.NameValue = SelectedOption + GoToNameButton(GoToOption);
            OptionButtonChanging.BackgroundColour = CalculatedColour;
            StateVars myStateVar;
            myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton1 + (ushort)(Convert.ToUInt16(OptionButtonChanging.Tag) - 1)), out myStateVar);
            ((StateVarsString)myStateVar).Data = sendername;
            // Subscribers of the state variable learn of the new assignment here.
            myStateVar.NotifySubscriber();
            SelectPages.Visibility = Visibility.Hidden;
            // The show/hide option is also written to the button at the same position in the other
            // set. For example, Tag 3 gives LampNumber 2, and if that is below MaxMuteGrps it also
            // writes CustomScreenUserButton9 + 2. Tag 12 gives LampNumber 11, and if that is not
            // below MaxMuteGrps it writes CustomScreenUserButton1 + 3.
            if (GetSVIDNumber == (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenMuteGroupShowHide)
            {
                ushort LampNumber = (ushort)(Convert.ToUInt16(OptionButtonChanging.Tag) - 1);
                if (LampNumber < BaseObject.MaxMuteGrps)
                {
                    myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton9 + LampNumber), out myStateVar);
                    ((StateVarsString)myStateVar).Data = sendername;
                    myStateVar.NotifySubscriber();
                }
                else
                {
                    myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton1 + (ushort)(Convert.ToUInt16(OptionButtonChanging.Tag) - 1 - 8)), out myStateVar);
                    ((StateVarsString)myStateVar).Data = sendername;
                    myStateVar.NotifySubscriber();
                }
            }
        }

        /// <summary>
        /// Turns a go-to target into the label suffix, checking LCR, Mon, Chan and Bus in that
        /// order. Channel digits are raised by one and bus digits lowered by two, so "Chan4" gives
        /// "Chan 5" and "Bus5" gives "Bus 3". Other text is returned unchanged, and an empty string
        /// stays empty. A Chan or Bus target with no digits makes Convert throw.
        /// </summary>
        private string GoToNameButton(string GotoData)
        {
            if (GotoData != "")
            {
                if (GotoData.Contains("LCR"))
                {
                    GotoData = "LCR";
                }
                else if (GotoData.Contains("Mon"))
                {
                    GotoData = "Monitors";
                }
                else if (GotoData.Contains("Chan"))
                {
                    int ChanNo = Convert.ToInt16(new string(GotoData.Where(char.IsDigit).ToArray()));
                    GotoData = "Chan " + Convert.ToString(ChanNo + 1);
                }
                else if (GotoData.Contains("Bus"))
                {
                    int BusNo = Convert.ToInt16(new string(GotoData.Where(char.IsDigit).ToArray()));
                    GotoData = "Bus " + Convert.ToString(BusNo - 2);
                }
            }
            return GotoData;
        }

        /// <summary>
        /// Assigns a layer to the button being edited. It copies the layer button's name and colour
        /// and stores its Number plus UserLayers0 as a decimal string, the form UpdateUserButtons
        /// treats as a layer. For example, Tag 2 stores UserLayers0 + 2. The sum is cast to byte,
        /// so it wraps above 255.
        /// </summary>
        private void LayerSelect_Pressed(object sender, RoutedEventArgs e)
        {
            UserLayerControl Button = ((UserLayerControl)sender);
            string myOption = Button.NameValue;    /* the layer name */
            int ColourValue = Button.ColourNum;
            ushort ButtonUpdate = (ushort)(3 + (Convert.ToUInt16(OptionButtonChanging.Tag) - 1));
            SwitchDrv.SwitchColours[] CalculatedColor = { BaseObject.CustomLayerColourOrderSwitch[ColourValue], BaseObject.CustomLayerColourOrderSwitch[ColourValue] };
            OptionButtonChanging.NameValue = myOption;
            OptionButtonChanging.BackgroundColour = Button.BackgroundColour;
            StateVars myStateVar;
            myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton1 + (ushort)(Convert.ToUInt16(OptionButtonChanging.Tag) - 1)), out myStateVar);
            ((StateVarsString)myStateVar).Data = ((byte)(Convert.ToByte(Button.Tag) + (byte)StateVariableIDs.UserLayers0)).ToString();
            myStateVar.NotifySubscriber();
            SelectPages.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hidden keeps the layout space of option 2B, so the other option buttons do not move.
        /// </summary>
        public void ToggleOption(bool MyVisibility)
        {
            if (MyVisibility)
            {
                btnUserSelect_2B.Visibility = Visibility.Visible;
            }
            else
            {
                btnUserSelect_2B.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows the two Waves options only when Waves is reported present.
        /// </summary>
        public void WavesExists(bool Exists)
        {
            if (Exists)
            {
                btnUserSelect_1C.Visibility = Visibility.Visible;
                btnUserSelect_2C.Visibility = Visibility.Visible;
            }
            else
            {
                btnUserSelect_1C.Visibility = Visibility.Hidden;
                btnUserSelect_2C.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Hides options 3B and 4B on CDC8 consoles and shows them otherwise.
        /// </summary>
        public void IsCDC8(bool IsCDC8)
        {
            if (IsCDC8)
            {
                btnUserSelect_3B.Visibility = Visibility.Hidden;
                btnUserSelect_4B.Visibility = Visibility.Hidden;
            }
            else
            {
                btnUserSelect_3B.Visibility = Visibility.Visible;
                btnUserSelect_4B.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Closes the overlay and keeps the button's current assignment.
        /// </summary>
        private void BackFromSelection(object sender, RoutedEventArgs e)
        {
            SelectPages.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Applies a renamed mute. User buttons still showing the old name are found before
        /// MuteNames is overwritten, then they and the mute option button get the new name. For
        /// example, if "M3" becomes "Drums", every button labelled exactly "M3" becomes "Drums".
        /// </summary>
        public void UpdateMuteNames(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
        {
            StateVars myStateVar;
            myCdm.SvMap.TryGetValue(SVID, out myStateVar);
            int MuteNumber = SVID - StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserMuteName1;
            string Data = ((StateVarsString)myStateVar).Data;
            List<UserLayerControl> FoundItems = UserButtons.FindAll(x => x.NameValue == MuteNames[MuteNumber]);
            MuteNames[MuteNumber] = Data;
            /* now set the label on the mute buttons */
            ((TextBlock)MuteButtons[MuteNumber].Content).Text = Data;
            foreach (var Item in FoundItems)
            {
                Item.NameValue = Data;
            }
        }

        /// <summary>
        /// A Tag of 0 picks set one and anything else set two. The choice is stored in the switch
        /// state variable, subscribers are notified, and then the chosen set is shown.
        /// </summary>
        private void ButtonSetSelect(object sender, RoutedEventArgs e)
        {
            int Val = Convert.ToInt16(((RadioButton)sender).Tag);
            StateVars myStateVar;
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButtonSetSelect, out myStateVar);
            ((StateVarsSwitch)myStateVar).Data = (byte)Val;
            myStateVar.NotifySubscriber();
            ButtonSetSelectExtracted(Val);
        }

        /// <summary>
        /// Shows the chosen panel and redraws MaxMuteGrps consecutive buttons, starting from
        /// CustomScreenUserButton1 for set 0 or CustomScreenUserButton9 otherwise.
        /// </summary>
        private void ButtonSetSelectExtracted(int buttonset)
        {
            ushort MuteGrp = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton1;
            if (buttonset == 0)
            {
                Panel1.Visibility = Visibility.Visible;
                Panel2.Visibility = Visibility.Collapsed;
            }
            else
            {
                Panel1.Visibility = Visibility.Collapsed;
                Panel2.Visibility = Visibility.Visible;
                MuteGrp = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenUserButton9;
            }
            for (int i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                StateVariableIDs.CentreSurfaceDeviceIDs SVID = (StateVariableIDs.CentreSurfaceDeviceIDs)(MuteGrp + i);
                UpdateUserButtons(SVID);
            }
        }

        /// <summary>
        /// Brings the radio buttons and panels in line with the stored set selection.
        /// </summary>
        public void UpdateButtonFlip(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
        {
            StateVars myStateVar;
            myCdm.SvMap.TryGetValue(SVID, out myStateVar);
            if (((StateVarsSwitch)myStateVar).Data == 0)
            {
                // The radio button is checked before the redraw, because UpdateUserButtons skips
                // buttons of a set whose radio button is not checked.
                Button1.IsChecked = true;
            }
            else
            {
                Button2.IsChecked = true;
            }
            ButtonSetSelectExtracted(((StateVarsSwitch)myStateVar).Data);
        }

        /// <summary>
        /// A Tag of 0 shows the first misc page and anything else the second.
        /// </summary>
        private void MiscPageChange(object sender, RoutedEventArgs e)
        {
            int Val = Convert.ToInt16(((RadioButton)sender).Tag);
            if (Val == 0)
            {
                MiscPage1.Visibility = Visibility.Visible;
                MiscPage2.Visibility = Visibility.Collapsed;
            }
            else
            {
                MiscPage1.Visibility = Visibility.Collapsed;
                MiscPage2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Opens the go-to dialog modally. A non-empty result is joined to the go-to option name as
        /// "&lt;name&gt;,&lt;result&gt;" and applied like any other option.
        /// </summary>
        private void LoadGoToBox(object sender, RoutedEventArgs e)
        {
            GoToPage = GoToSetup.Factory(myCdm, App.ScreenIndex, App.CentralTop, App.CentralLeft);
            GoToPage.ShowDialog();
            if (GoToPage.Result != "")
            {
                string OptionToSend = UserOptionDataObj.GetNameFromSvid(((ushort)StateVariableIDs.CentreSurfaceDeviceIDs.CustomScreenGoTo));
                SelectUserOption(OptionToSend + "," + GoToPage.Result);
            }
        }

    }
}
