/*
 * Lets the user assign functions to a grid of user-defined buttons. The constructor builds one
 * glow border per button and places them in pairs of area grids. It also builds a palette of radio
 * buttons, including one per custom layer read from XML files on disk. Clicking a palette button
 * stores it in SelectedOption and highlights it; clicking a border then draws the chosen function
 * in that box and passes it to ButtonSetupControl. Set radio buttons switch which page of boxes is
 * visible on each side, and Done slides the window away and signals the button object through its
 * state map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using Galritra.Objects;
using LorroFen;
using System.IO;
using System.Xml.Linq;
using SharedUserControls;
using System.Windows.Media.Animation;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Interaction logic for UserDefinedButtonWnd.xaml
    /// </summary>
    public partial class UserDefinedButtonWnd
    {
        /// <summary>
        /// Receives every assignment through UpdateUserOption, and its SvMap supplies the state
        /// variables that are notified on set changes and on Done.
        /// </summary>
        public UserButtonObjW ButtonSetupControl { get; set; }
        public DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// A new dialog is created each time a GoTo option is pressed; its Result is empty when
        /// nothing was chosen.
        /// </summary>
        private GoToSetup GoToPage;

        /// <summary>
        /// Custom layers loaded by CreateLayerList, looked up by Number when a tag at or above
        /// SV_ID_USR_BT_CSTCOM is decoded.
        /// </summary>
        private List<LayerLibItem> layertolist = new List<LayerLibItem>();

        List<Border> LeftArea1 = new List<Border>();
        List<Border> LeftArea2 = new List<Border>();
        List<Border> LeftArea3 = new List<Border>();
        List<Border> LeftArea4 = new List<Border>();
        List<Border> RightArea1 = new List<Border>();
        List<Border> RightArea2 = new List<Border>();
        List<Border> RightArea3 = new List<Border>();
        List<Border> RightArea4 = new List<Border>();
        /// <summary>
        /// Order matters: the constructor fills pairs at Section and Section+1, so the first ten
        /// buttons go to the Right1 grids, then Left1, Right2 and Left2.
        /// </summary>
        List<Grid> AreaList = new List<Grid>();

        /// <summary>
        /// Filled in button order, so the index equals the button number used by
        /// UpdateUserOptionBoxes.
        /// </summary>
        List<Border> AllBorders = new List<Border>();

        /// <summary>
        /// Indexed by SetUpMuteNames, whose cast requires each button's Content to be a TextBlock.
        /// </summary>
        List<RadioButton> MuteButtons = new List<RadioButton>();
        List<Border> UserBorders = new List<Border>();

        /// <summary>
        /// Left1numVis and Left2numVis are always set as a pair by UpdateSet, so one is Visible and
        /// the other Hidden.
        /// </summary>
        public static readonly DependencyProperty Left1numVis_Property =
            DependencyProperty.Register("Left1numVis",
            typeof(Visibility), typeof(UserDefinedButtonWnd));

        public Visibility Left1numVis
        {
            get { return (Visibility)GetValue(Left1numVis_Property); }
            set { SetValue(Left1numVis_Property, value); }
        }

        public static readonly DependencyProperty Left2numVis_Property =
            DependencyProperty.Register("Left2numVis",
            typeof(Visibility), typeof(UserDefinedButtonWnd));

        public Visibility Left2numVis
        {
            get { return (Visibility)GetValue(Left2numVis_Property); }
            set { SetValue(Left2numVis_Property, value); }
        }

        public static readonly DependencyProperty Right1numVis_Property =
            DependencyProperty.Register("Right1numVis",
            typeof(Visibility), typeof(UserDefinedButtonWnd));

        public Visibility Right1numVis
        {
            get { return (Visibility)GetValue(Right1numVis_Property); }
            set { SetValue(Right1numVis_Property, value); }
        }

        public static readonly DependencyProperty Right2numVis_Property =
            DependencyProperty.Register("Right2numVis",
            typeof(Visibility), typeof(UserDefinedButtonWnd));

        public Visibility Right2numVis
        {
            get { return (Visibility)GetValue(Right2numVis_Property); }
            set { SetValue(Right2numVis_Property, value); }
        }

        /// <summary>
        /// Red while a Dummy (delete) option is selected, yellow for any other selection, null when
        /// the selection is cleared or used.
        /// </summary>
        public static readonly DependencyProperty ButtonBorder_Property =
            DependencyProperty.Register("ButtonBorder",
            typeof(Brush), typeof(UserDefinedButtonWnd));

        public Brush ButtonBorder
        {
            get { return (Brush)GetValue(ButtonBorder_Property); }
            set { SetValue(ButtonBorder_Property, value); }
        }

        /// <summary>
        /// Holds "Delete" for a Dummy option, or "Select for " plus the option's display name and
        /// any GoTo target.
        /// </summary>
        public static readonly DependencyProperty selectstring_Property =
            DependencyProperty.Register("selectstring",
            typeof(string), typeof(UserDefinedButtonWnd));

        public string selectstring
        {
            get { return (string)GetValue(selectstring_Property); }
            set { SetValue(selectstring_Property, value); }
        }

        /// <summary>
        /// The order matters: the areas are emptied and the layer list loaded before the borders
        /// are built.
        /// </summary>
        public UserDefinedButtonWnd(DeviceManager cDm, UserButtonObjW BtLayer)
        {
            InitializeComponent();

            ButtonSetupControl = BtLayer;

            MyDeviceManager = cDm;

            // On this console type the view is pushed down by the notification bar height.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.eDALRIVIK_T2v3P)
            {
                MainView.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }

            MuteButtons.Add(btnUserSelect_Mute1);
            MuteButtons.Add(btnUserSelect_Mute2);
            MuteButtons.Add(btnUserSelect_Mute3);
            MuteButtons.Add(btnUserSelect_Mute4);
            MuteButtons.Add(btnUserSelect_Mute5);
            MuteButtons.Add(btnUserSelect_Mute6);
            MuteButtons.Add(btnUserSelect_Mute7);
            MuteButtons.Add(btnUserSelect_Mute8);

            Left1numVis = Visibility.Visible;
            Left2numVis = Visibility.Hidden;

            Right1numVis = Visibility.Visible;
            Right2numVis = Visibility.Hidden;

            AreaList.Add(ButtonAreaRight1L);
            AreaList.Add(ButtonAreaRight1R);
            AreaList.Add(ButtonAreaLeft1L);
            AreaList.Add(ButtonAreaLeft1R);
            AreaList.Add(ButtonAreaRight2L);
            AreaList.Add(ButtonAreaRight2R);
            AreaList.Add(ButtonAreaLeft2L);
            AreaList.Add(ButtonAreaLeft2R);

            // All areas start hidden; UpdateSet decides which of them are shown.
            foreach (Grid x in AreaList)
            {
                x.Children.Clear(); x.Visibility = Visibility.Hidden;
            }

            // Loads layertolist, which UpdateUserOptionBoxes and UserSelect_Press need to resolve
            // custom-layer tags.
            CreateLayerPage();

            // Even counts go to the left grid of the pair and odd counts to the right one on the
            // same row, then Row advances. Example: Count 0 goes to AreaList[0] row 0, Count 1 to
            // AreaList[1] row 0, and Row becomes 1.
            int Row = 0;
            int Section = 0;

            for (int Count = 0; Count < BaseObject.MaxUserButtons; Count++)
            {
                Border NewBorder = new Border
                {
                    BorderBrush = Brushes.White,
                    BorderThickness = new Thickness(3),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Width = 130,
                    VerticalAlignment = VerticalAlignment.Center,
                    Height = 100,
                    Tag = Count,
                    Name = "Border"+Count.ToString(),
                    Style = FindResource("GlowBorder") as Style
                };

               

                Grid.SetRow(NewBorder, Row);

                // Every border takes the pending selection when released.
                NewBorder.MouseUp += new MouseButtonEventHandler(Border_MouseUp);

                if (IsOdd(Count))
                {
                    AreaList[Section + 1].Children.Add(NewBorder);
                    Row++;
                }
                else
                {
                    AreaList[Section].Children.Add(NewBorder);
                    
                }

                // Five rows per grid: after Count 9 places its box in row 4, Row reaches 5 and
                // wraps to 0.
                if (Row == 5) Row = 0;

                // After ten buttons (five rows of two), move on to the next pair of grids.
                if (Count == 9 || Count == 19 || Count == 29)
                {
                    Section= Section + 2;                   
                }

                // Index in AllBorders equals Count.
                AllBorders.Add(NewBorder);
                
            }
        }

        private void btnResetButtons_Click(object sender, RoutedEventArgs e)
        {
            // Reset only runs when the dialog returns OK.
            MessageBoxWnd MsgBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            MsgBox.MessageBoxWind(0, "Reset", "Are you sure you want to reset buttons?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Question);

            MsgBox.ShowDialog();
            if (MsgBox.Result == MessageBoxResult.OK)
            {

                // DefaultStartupCDC5 needs at least MaxUserButtons entries. Both the
                // on-screen box and ButtonSetupControl are updated for each button.
                for (int Count = 0; Count < BaseObject.MaxUserButtons; Count++)
                {
                    // The border is looked up by the "Border" plus number name given in the
                    // constructor.
                    Border ButtonBo = (Border)this.FindName("Border" + Count.ToString());

                    // A missing border ends the whole reset, leaving later buttons unchanged.
                    if (ButtonBo == null) return;

                    // DefaultStartupCDC5 needs an entry for each button index.
                    UpdateUserOptionBoxes(Count, UserOptionDataObj.DefaultStartupCDC5[Count]);

                    ButtonSetupControl.UpdateUserOption(Count, UserOptionDataObj.DefaultStartupCDC5[Count]);
                    // Any pending selection is cancelled so a later border click cannot reassign a
                    // box.
                    if (SelectedOption != null)
                    {
                        SelectedOption.BorderBrush = null;
                        SelectedOption = null;
                    }
                    ButtonBorder = null;
                   

                }
            }
        }

        /// <summary>
        /// Builds a palette button in the same group, size and style as the layer buttons made by
        /// CreateLayerPage.
        /// </summary>
        private RadioButton MakeRadioButton(string ButtonName, string ButtonTag, Color ButtonColour)
        {
            var TempRB = new RadioButton
            {

                Background = new SolidColorBrush(ButtonColour),
                Margin = new Thickness(5),
                Width = 125,
                Height = 82,
                GroupName = "UserSelectGroup",
                Tag = ButtonTag,
                BorderBrush = null,
                Style = FindResource("BusStyleRadioThickBorder") as Style,
                Content = ButtonName,
                FontSize = 16

            };

            return TempRB;


        }

       

        /// <summary>
        /// The palette button waiting for a border click; null when none is pending.
        /// </summary>
        private RadioButton SelectedOption;
        /// <summary>
        /// A "name,target" string used as the option tag instead of the button's own Tag when a
        /// GoTo option is assigned.
        /// </summary>
        private string GoToOptionTag = "";

        /// <summary>
        /// Pressing the selected button again deselects it; pressing another one moves the
        /// highlight to it.
        /// </summary>
        private void UserSelect_Press(object sender, RoutedEventArgs e)
        {
            if (SelectedOption != null)
            {
                SelectedOption.BorderBrush = null;
                ButtonBorder = null;
                if (SelectedOption == (RadioButton)sender)
                {
                    SelectedOption = null;
                    return;
                }
               
            }
            string Reselect = "";
            // A GoTo option first asks for a target; if the dialog returns an empty result the
            // press is ignored.
            if (((string)((RadioButton)sender).Tag).Contains("GoTo"))
            {
                GoToPage = GoToSetup.Factory(MyDeviceManager, 0,0,0);
                GoToPage.ShowDialog();
                if(GoToPage.Result != "")
                {
                    string SvName = UserOptionDataObj.GetNameFromSvid((ushort)Enumerators.ESvId.SV_ID_USR_BT_GOT);
                    GoToOptionTag = SvName + "," + GoToPage.Result ;
                    Reselect = GoToPage.Result;
                }
                else
                {
                    return;
                }
                
            }

            SelectedOption = (RadioButton)sender;

            // A Dummy option selects the delete mode and is marked red.
            if(SelectedOption.Tag.ToString().Contains("Dummy"))
            {
                SelectedOption.BorderBrush = Brushes.Red;
                selectstring = "Delete";
                ButtonBorder = Brushes.Red;
            }
            else
            {
                // A null result means the tag is not a known name but a number: a layer Number
                // offset by SV_ID_USR_BT_CSTCOM. Example: a tag of CSTCOM+3 finds the layer whose
                // Number is 3.
                var TempRef = UserOptionDataObj.GetSvidFromName((string)SelectedOption.Tag);
                if (TempRef == null)
                {
                    int Customnumber = Convert.ToUInt16(SelectedOption.Tag) - (ushort)Enumerators.ESvId.SV_ID_USR_BT_CSTCOM;

                    LayerLibItem Layer = layertolist.Find(x => x.Number == Customnumber);

                    TempRef = Layer.Name;

                }
                else
                {
                    TempRef = Galritra.Objects.UserOptionDataObj.GetButtonNameFromSvid(TempRef);
                }
                SelectedOption.BorderBrush = Brushes.Yellow;
                // Reselect is empty unless a GoTo target was just chosen, so GoToNameButton then
                // adds nothing.
                selectstring = "Select for " + TempRef + GoToNameButton(Reselect); 
                ButtonBorder = Brushes.Yellow;
            }


        }

        /// <summary>
        /// Removes the highlight but keeps SelectedOption, so a later border click still assigns
        /// it.
        /// </summary>
        public void clearSelectedButton() {
            if (SelectedOption != null) {
                SelectedOption.BorderBrush = null;
                ButtonBorder = null;
            }
        }

        /// <summary>
        /// The button Tag is the set index; added to SV_ID_USR_BT_SETPG it selects the matching
        /// state variable, which is notified before the page is switched.
        /// </summary>
        private void ButtonSetSelect(object sender, RoutedEventArgs e)
        {
            ButtonSetupControl.SvMap.TryGetValue((UserButtonObjW.ButtonSvIds)(ushort)(Enumerators.ESvId.SV_ID_USR_BT_SETPG + Convert.ToInt16(((RadioButton)sender).Tag)), out var SV);

            SV.NotifySubscriber();
            UpdateSet(Convert.ToInt16(((RadioButton)sender).Tag));
        }

        /// <summary>
        /// Sets 0 and 1 switch the left side between its two pages and sets 2 and 3 the right side;
        /// each case leaves the other side as it was. Any other value shows page 1 on both sides.
        /// </summary>
        public void UpdateSet(int Set)
        {

            switch (Set)
            {
                case 0:

                    Left1numVis = Visibility.Visible;
                    Left2numVis = Visibility.Hidden;

                    ButtonAreaLeft1L.Visibility = Visibility.Visible;
                    ButtonAreaLeft1R.Visibility = Visibility.Visible;
                    ButtonAreaLeft2L.Visibility = Visibility.Hidden;
                    ButtonAreaLeft2R.Visibility = Visibility.Hidden;

                    // Checks the matching set radio so it agrees when UpdateSet is called from
                    // outside.
                    Left1.IsChecked = true;

                    break;

                case 1:

                    Left1numVis = Visibility.Hidden;
                    Left2numVis = Visibility.Visible;

                    ButtonAreaLeft1L.Visibility = Visibility.Hidden;
                    ButtonAreaLeft1R.Visibility = Visibility.Hidden;
                    ButtonAreaLeft2L.Visibility = Visibility.Visible;
                    ButtonAreaLeft2R.Visibility = Visibility.Visible;

                    Left2.IsChecked = true;

                    break;

                case 2:

                    Right1numVis = Visibility.Visible;
                    Right2numVis = Visibility.Hidden;

                    ButtonAreaRight1L.Visibility = Visibility.Visible;
                    ButtonAreaRight1R.Visibility = Visibility.Visible;
                    ButtonAreaRight2L.Visibility = Visibility.Hidden;
                    ButtonAreaRight2R.Visibility = Visibility.Hidden;

                    Right1.IsChecked = true;

                    break;

                case 3:

                    Right1numVis = Visibility.Hidden;
                    Right2numVis = Visibility.Visible;

                    ButtonAreaRight1L.Visibility = Visibility.Hidden;
                    ButtonAreaRight1R.Visibility = Visibility.Hidden;
                    ButtonAreaRight2L.Visibility = Visibility.Visible;
                    ButtonAreaRight2R.Visibility = Visibility.Visible;

                    Right2.IsChecked = true;

                    break;


                // The default case does not change any radio button's IsChecked.
                default:
                    Left1numVis = Visibility.Visible;
                    Left2numVis = Visibility.Hidden;

                    Right1numVis = Visibility.Visible;
                    Right2numVis = Visibility.Hidden;

                    ButtonAreaRight1L.Visibility = Visibility.Visible;
                    ButtonAreaRight1R.Visibility = Visibility.Visible;
                    ButtonAreaLeft1L.Visibility = Visibility.Visible;
                    ButtonAreaLeft1R.Visibility = Visibility.Visible;

                    ButtonAreaRight2L.Visibility = Visibility.Hidden;
                    ButtonAreaRight2R.Visibility = Visibility.Hidden;
                    ButtonAreaLeft2L.Visibility = Visibility.Hidden;
                    ButtonAreaLeft2R.Visibility = Visibility.Hidden;
                    break;
            }

        }

        /// <summary>
        /// Does nothing unless an option is pending; otherwise it assigns it and clears the
        /// selection.
        /// </summary>
        private void Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (SelectedOption != null)
            {
                string NewOptionTag = (string)SelectedOption.Tag;
                if (((string)SelectedOption.Tag).Contains("GoTo"))
                {
                    NewOptionTag = GoToOptionTag;
                }
                // The digits of the border name give its index, e.g. "Border12" gives 12.
                int BorderNum = Convert.ToInt16(new string(((Border)sender).Name.Where(char.IsDigit).ToArray()));
                UpdateUserOptionBoxes(BorderNum, NewOptionTag);
                ButtonSetupControl.UpdateUserOption(BorderNum, NewOptionTag);
                SelectedOption.BorderBrush = null;
                ButtonBorder = null;
                SelectedOption = null;
            }
        }

        /// <summary>
        /// Type is a known option name, a "name,target" GoTo string, or a number string for a
        /// custom layer. TypeValue shows the 1-based box number, so box 0 shows "1".
        /// </summary>
        public void UpdateUserOptionBoxes(int Box, string Type)
        {
            var TempUserButton = new UserLayerControl()
            {
                Height = 80,
                Width = 120
            };

            string ButtonName = Type;
            string Goto = "";

            // The text before the comma is the option name and the text after it is the GoTo
            // target.
            if (Type.Contains("GoTo"))
            {
                string[] BtString = Type.Split(',');
                ButtonName = BtString[0];
                Goto = BtString[1];

            }
            var TempRef = UserOptionDataObj.GetSvidFromName(ButtonName);
            if (TempRef == null)
            {
                // Convert.ToUInt16 throws FormatException if Type is neither a known name nor a
                // number.
                int Customnumber = Convert.ToUInt16(Type);
                // Custom layer token.

                if (Customnumber >= (ushort)Enumerators.ESvId.SV_ID_USR_BT_CSTCOM)
                {

                    Customnumber -= (ushort)Enumerators.ESvId.SV_ID_USR_BT_CSTCOM;

                    LayerLibItem Layer = layertolist.Find(x => x.Number == Customnumber);

                    // A layer number that no loaded layer matches leaves the box unchanged, as
                    // does a number below the offset.
                    if (Layer == null) return;

                    TempUserButton.TypeValue = (Box + 1).ToString();

                    TempUserButton.NameValue = Layer.Name;
                    // The layer's Colour is an index into CustomLayerColourOrderColor.
                    TempUserButton.BackgroundColour = BaseObject.CustomLayerColourOrderColor[Layer.Colour];
                }
                else
                {
                    return;
                }
            }
            else
            {

                

                TempUserButton.TypeValue = (Box+1).ToString();
                TempUserButton.NameValue = Galritra.Objects.UserOptionDataObj.GetButtonNameFromSvid(TempRef)+ GoToNameButton(Goto);
                TempUserButton.BackgroundColour = Galritra.Objects.UserOptionDataObj.GetColorFromSvid(TempRef);
            }
            // The box's old content is replaced by the new control.
            AllBorders[Box].Child = null;

            AllBorders[Box].Child = TempUserButton;
        }

        /// <summary>
        /// Turns a GoTo target into a short label; the checks run in order, so "LCR" wins over the
        /// others. "Chan" targets add 1 to their digits ("Chan5" gives "Chan 6") and "Bus" targets
        /// subtract 2 ("Bus4" gives "Bus 2"). Any other target is returned unchanged, and an empty
        /// string stays empty.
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
                    int CN = Convert.ToInt16(new string(GotoData.Where(char.IsDigit).ToArray()));
                    GotoData = "Chan " + Convert.ToString(CN + 1);
                }
                else if (GotoData.Contains("Bus"))
                {
                    int BN = Convert.ToInt16(new string(GotoData.Where(char.IsDigit).ToArray()));
                    GotoData = "Bus " + Convert.ToString(BN-2);
                }

            }

            return GotoData;
        }

        //--------------------------------
        // Layer page.

        private void CreateLayerList()
        {
            // Cleared first so repeated calls do not duplicate layers.
            layertolist.Clear();

            // Every file in the folder is parsed as XML. A missing root attribute throws on
            // .Value, and Active must parse as a boolean.
            IEnumerable<string> StringList = Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers); 
            string LineList = string.Empty;              

            foreach (string F in StringList)
            {
                using (StreamReader Sr = new StreamReader(F))
                {
                    LineList = Sr.ReadToEnd();
                    Sr.Close();
                    Sr.Dispose();
                }
                // Create a new layet to add to list from the xml file.
                 XDocument LayerXml = XDocument.Parse(LineList);
                

                    var TempItem = new LayerLibItem
                    {

                        Name = LayerXml.Root.Attribute("Name").Value,

                        Type = (LayerLibItem.LayerType)Convert.ToInt16(LayerXml.Root.Attribute("Type").Value),

                        Colour = (int)Convert.ToInt16(LayerXml.Root.Attribute("Colour").Value),

                        Active = Convert.ToBoolean((LayerXml.Root.Attribute("Active").Value)),

                        Number = (int)Convert.ToInt16(LayerXml.Root.Attribute("Number").Value)
                    };
                // Layers of type COM_LAYER are left out of the list and the palette.
                if (TempItem.Type != LayerLibItem.LayerType.COM_LAYER)
                    {
                        layertolist.Add(TempItem);
                    }

                
            }
        }


        /// <summary>
        /// Rebuilds the layer palette from disk, one radio button per loaded layer.
        /// </summary>
        public void CreateLayerPage()
        {
            LayerButtonPanel.Children.Clear();


            CreateLayerList();

            foreach (LayerLibItem Llt in layertolist)
            {
                var tbb = new TextBlock()
                {
                    TextWrapping =TextWrapping.Wrap ,
                    Text = Llt.Name,
                };
               

                // Tag is Number plus SV_ID_USR_BT_CSTCOM as a string; UserSelect_Press and
                // UpdateUserOptionBoxes subtract the offset to find the layer again.
                RadioButton BButton = new RadioButton
                {

                    Background = new SolidColorBrush(BaseObject.CustomLayerColourOrderColor[Llt.Colour]),
                    Margin = new Thickness(5),
                    Width = 125,
                    Height = 82,
                    GroupName = "UserSelectGroup",
                    Tag = (Llt.Number + (ushort)Enumerators.ESvId.SV_ID_USR_BT_CSTCOM).ToString() ,
                    BorderBrush = null,
                    Style = FindResource("BusStyleRadioThickBorder") as Style,
                    Content = tbb,

                    FontSize = 16
                    

                };
                BButton.Click += new RoutedEventHandler(UserSelect_Press);
                LayerButtonPanel.Children.Add(BButton);
            }
        }
       
        //--------------------------------
        // User mute page.

        public void SetUpMuteNames(ushort MuteNum, string Name)
        {
            ((TextBlock)MuteButtons[MuteNum].Content).Text = Name;
        }

        /// <summary>
        /// The 0 and 1 cases agree with the modulo test. Negative odd values also give true, since
        /// -3 % 2 is -1.
        /// </summary>
        public bool IsOdd(int value)
        {
            switch (value)
            {
                case 1:
                    return true;
                case 0:
                    return false;
                default:
                    return value % 2 != 0;
            }
        } 

        //--------------------------------
        // Close the window


        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            // Slides the window from Top -5 to -3000 over 0.2 seconds.
            var PageAnimate = new DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(.2)));
            this.Top = -5;
            this.BeginAnimation(TopProperty, PageAnimate);
            // Sets the window state variable's Data to 0 and notifies its subscribers.
            ButtonSetupControl.SvMap.TryGetValue(UserButtonObjW.ButtonSvIds.SV_ID_USR_BT_WIN, out var SV);
            ((StateVarsSwitch)SV).Data = 0;
            SV.NotifySubscriber();


        }

    }
}
