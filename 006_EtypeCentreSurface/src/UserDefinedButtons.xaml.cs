/*
 * Lets the user assign an action to each of sixteen centre-surface user buttons, shown as two sets
 * of eight, by keeping each button's text and colour in step with a string state variable in the
 * device manager's SvMap. Factory makes the single window, then UpdateButtonFlip and
 * ButtonSetSelectExtracted read which set is active and call UpdateUserButtons for each button to
 * turn its stored string into a label and colour. Touching a button stores it in
 * OptionButtonChanging and opens the selection overlay; SelectUserOption, LayerSelect_Pressed and
 * LoadGoToBox then write the chosen string back and notify subscribers. Layers come from XML files
 * or the main menu's layer page, and a stored number of 23 or more means a layer number plus 23.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using System.ServiceModel.Configuration;
using System.Xml.Linq;
using Galritra.Objects;
using Galritra.Objects.SwitchDrv;
using EcoIndependentWindows;
using EtypeSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using LorroFen;
using Galritra.Objects.StateVariablesIds;

namespace Etype_CentreSurface
{
	public partial class UserDefinedButtonsWindow : Window
	{
		/// <summary>
		/// Cached layer descriptions that UpdateButtontoLayer searches by layer number;
		/// CreateLayerList and CreateLayerPage refill it.
		/// </summary>
		private List<LayerLibItem> layertolist = new List<LayerLibItem>();
		/// <summary>
		/// Placeholder texts, indexed by mute group from zero, that the constructor replaces with
		/// the names held in the MuteGrp name state variables.
		/// </summary>
		private string[] MuteNames = new string[] { "M1", "M2", "M3", "M4", "M5", "M6", "M7", "M8" };
		/// <summary>
		/// Filled in group order by the constructor, so index n is mute group n and matches
		/// MuteNames[n].
		/// </summary>
		private List<RadioButton> MuteButtons = new List<RadioButton>();
		/// <summary>
		/// Filled in order, so index n holds UserButton(n+1); UpdateMuteNames searches it for
		/// buttons showing an old mute name.
		/// </summary>
		private List<UserLayerControl> UserButtons = new List<UserLayerControl>();

		/// <summary>
		/// Backs PageName under the name "PageName"; no default is given, so the value stays null
		/// until a user button is touched.
		/// </summary>
		public static readonly DependencyProperty NameString_Property = DependencyProperty.Register("PageName", typeof(String), typeof(UserDefinedButtonsWindow));

		/// <summary>
		/// Single shared window that Factory creates on its first call and reuses on every later
		/// call.
		/// </summary>
		private static UserDefinedButtonsWindow instance;
		CentreSurfaceDm myCdm = null;
		/// <summary>
		/// The user button whose option is being chosen; set in UserButton_MouseDown and read by
		/// SelectUserOption and LayerSelect_Pressed, so one of those must not run before a button
		/// has been touched.
		/// </summary>
		UserLayerControl OptionButtonChanging;
		GoToSetup GoToPage;

		/// <summary>
		/// Only the first call's screenNumber and cdm build the window; later calls just activate
		/// it and, when the given cdm has a main menu, reload the layer list and redraw whichever
		/// button set CentreScreenKeypressData selects.
		/// </summary>
		public static UserDefinedButtonsWindow Factory(int screenNumber, CentreSurfaceDm cdm)
		{
			if (instance == null) instance = new UserDefinedButtonsWindow(screenNumber, cdm);
			instance.Activate();
            
            if (cdm.MainMenu != null)
            {
	            instance.CreateLayerList();
	            // Runs after CreateLayerList so that layer-coded buttons can find their names and
	            // colours in layertolist.
	            instance.UpdateButtonFlip(StateVariableIDs.CentreSurfaceDeviceIDs.CentreScreenKeypressData);
            }

            return instance;
		}

		/// <summary>
		/// Sizes the window to the central screen, pushes the content below the notification bar,
		/// and registers the window with the device manager's list of central windows.
		/// </summary>
		private UserDefinedButtonsWindow(Int32 ScreenNumber, CentreSurfaceDm cdm)
		{
			InitializeComponent();
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = System.Windows.WindowStyle.None;
			ResizeMode = System.Windows.ResizeMode.NoResize;
			this.myCdm = cdm;
			this.myCdm.CentralWindows.Add(this);

			MuteButtons.Add(this.btnUserSelect_Mute1);
			MuteButtons.Add(this.btnUserSelect_Mute2);
			MuteButtons.Add(this.btnUserSelect_Mute3);
			MuteButtons.Add(this.btnUserSelect_Mute4);
			MuteButtons.Add(this.btnUserSelect_Mute5);
			MuteButtons.Add(this.btnUserSelect_Mute6);
			MuteButtons.Add(this.btnUserSelect_Mute7);
			MuteButtons.Add(this.btnUserSelect_Mute8);

			UserButtons.Add(this.UserButton1);
            UserButtons.Add(this.UserButton2);
            UserButtons.Add(this.UserButton3);
            UserButtons.Add(this.UserButton4);
            UserButtons.Add(this.UserButton5);
            UserButtons.Add(this.UserButton6);
            UserButtons.Add(this.UserButton7);
            UserButtons.Add(this.UserButton8);
            UserButtons.Add(this.UserButton9);
			UserButtons.Add(this.UserButton10);
			UserButtons.Add(this.UserButton11);
			UserButtons.Add(this.UserButton12);
			UserButtons.Add(this.UserButton13);
			UserButtons.Add(this.UserButton14);
			UserButtons.Add(this.UserButton15);
			UserButtons.Add(this.UserButton16);

            // Reads the eight mute-group names from consecutive state variable ids starting at
            // MuteGrp1Name; for example, the id MuteGrp1Name + 2 gives MuteNumber 2, which fills
            // MuteNames[2] and the third mute button.
            StateVars outData;
            ushort DeviceId = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.MuteGrp1Name;
			int MuteNumber = 0;
			foreach (RadioButton button in MuteButtons)
			{
				myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)DeviceId, out outData);
				MuteNumber = DeviceId - (int)StateVariableIDs.CentreSurfaceDeviceIDs.MuteGrp1Name;
				string MuteName = ((StateVarsString)outData).Data;
				MuteNames[MuteNumber] = MuteName;
				((TextBlock)button.Content).Text = MuteNames[MuteNumber];
				DeviceId++;
			}

			// Opens on the Misc tab, with the mute and layer panels hidden.
			MuteGrid.Visibility = Visibility.Hidden;
			MiscGrid.Visibility = Visibility.Visible;
			LayerScroller.Visibility = Visibility.Hidden;
			Misc.IsChecked = true;

		}
			
		
		private void MuteGroup_Click(object sender, RoutedEventArgs e)
		{
		}

		private void UpdateSelected(object sender, PropertyChangedEventArgs e)
		{
		}

		public String PageName
		{
			get { return (String)GetValue(NameString_Property); }
			set { SetValue(NameString_Property, value); }
		}

		/// <summary>
		/// Redraws one user button from its state variable, whose id minus UserDefinedButton1 gives
		/// the zero-based button index (0 to 15). The string holds an option name, an option name
		/// followed by a comma and GoTo data, or a number; any exception, such as a number that
		/// cannot be parsed, is logged and the button is left unchanged.
		/// </summary>
		public void UpdateUserButtons(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
		{
			try
			{
				ushort i = (ushort)(SVID - (int)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1);
				ushort DeviceId = 3; // top button is the third option
				String gotodata = "";

				// Indexes 8 to 15 belong to the second set and 0 to 7 to the first, so only
				// buttons in the set on display are redrawn.
				if (i > 7 && Button1.IsChecked == true) return;   // stop updates if on the wrong button pressed
				if (i < 8 && Button2.IsChecked == true) return;

				StateVars outData;
				myCdm.SvMap.TryGetValue(SVID, out outData);
				string ButtonName = ((StateVarsString)outData).Data;

                // A string such as "name,target" is split so that the name selects the option and
                // the part after the first comma becomes a label suffix through GoToNameButton.
                if (ButtonName.Contains("GoTo"))
                {
                    String[] spltArray = ButtonName.Split(new char[] { ',' });
                    ButtonName = spltArray[0];
                    gotodata = spltArray[1];
                }

                // When the name is not a known option the string is treated as a number; for
                // example "25" is 23 or more and so shows layer 2, while a number under 23 leaves
                // the button as it is.
                dynamic OptionNumber = UserOptionDataObj.GetSvidFromName(ButtonName);
                if (OptionNumber == null)
                {
	                int intoption = Convert.ToUInt16(ButtonName);
	                if (intoption >= 23) UpdateButtontoLayer(i, (byte)intoption);	// layer
	                return;
                }

                string PushButtonText = UserOptionDataObj.GetButtonNameFromSvid(OptionNumber);
                Color PushButtonColour = UserOptionDataObj.GetColorFromSvid(OptionNumber);
                SwitchColours[] scDrvs = UserOptionDataObj.GetSwitchDrvColorFromSvid(OptionNumber);
                // Options 0 to 7 are the mute groups, so the button shows that group's current
                // name in place of the option's default text.
                if (OptionNumber < (ushort)8)      // if its a mute button
                {
                	PushButtonText = MuteNames[Convert.ToUInt16(OptionNumber)];	
                	DeviceId += (ushort)Convert.ToUInt16(OptionNumber);
                }

                // Buttons are found by their XAML name; index 9, for example, gives
                // "UserButton10".
                object b = this.FindName("UserButton" + (i+1).ToString());
                ((UserLayerControl)b).NameValue = PushButtonText + GoToNameButton(gotodata);
                ((UserLayerControl)b).BackgroundColour = PushButtonColour;
            }
			catch (Exception ex) { Logger.Write(String.Format(ex.ToString()), ClassSettings.Default.ProcessName); }
		}

        /// <summary>
        /// Finds the first cached layer whose Number equals optionum minus 23 and copies its name
        /// and colour onto the button; if none matches, the button is not changed.
        /// </summary>
        private void UpdateButtontoLayer(int button, byte optionum)
        {
            int layernum = optionum - 23;       // this is the number of the layer

            // Builds the list from the layer files on demand when nothing is cached yet.
            if (layertolist.Count < 1)
            {
                CreateLayerList();
            }

            foreach (LayerLibItem item in layertolist)
            {
                if (item.Number == layernum)
                {
                    try
                    {
                        String PushButtonText = item.Name;
                        int colournumber = (int)item.Colour;
                        // The colour number is an index into
                        // BaseObject.CustomLayerColourOrderColor, so it must lie within that
                        // table.
                        SwitchColours[] scDrvs = new SwitchColours[] { BaseObject.CustomLayerColourOrderSwitch[colournumber], BaseObject.CustomLayerColourOrderSwitch[colournumber] };

                        object buttonobject = this.FindName("UserButton" + (button + 1).ToString());
                        ((UserLayerControl)buttonobject).NameValue = PushButtonText;
                        ((UserLayerControl)buttonobject).BackgroundColour = BaseObject.CustomLayerColourOrderColor[colournumber];
                    }
                    catch (Exception ex) { Logger.Write(string.Format(ex.ToString()), ClassSettings.Default.ProcessName); }
                    return;
                }
            }
        }

		/// <summary>
		/// Marks every key event handled so that it goes no further.
		/// </summary>
		private void DumpKey(object sender, KeyEventArgs e)
		{
			e.Handled = true;
			Key keypress = e.Key;
		}

        /// <summary>
        /// Starts editing the touched button: its Tag (the one-based button number) names the page,
        /// console type and the presence of Waves decide which options are visible, and the
        /// selection overlay is shown.
        /// </summary>
        private void UserButton_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // this is the sender somehow so that i can change the name and colour in question
            OptionButtonChanging = (UserLayerControl)sender;
            PageName = "Setup User Button " + OptionButtonChanging.GetValue(FrameworkElement.TagProperty);

            if (myCdm.ConsoleType == 8 || myCdm.ConsoleType == 3)     // if its a cdc then dont display line inputs
            {
                ToggleOption(false);
            }
            // Console types 3 and 0 hide options 3B and 4B through IsCDC8.
            Boolean priscdc8 = (myCdm.ConsoleType == 3 || myCdm.ConsoleType == 0) ? true : false;
            IsCDC8(priscdc8);

            Boolean priswaves = myCdm.MainMenu.WavesSoundgridControl.TestForWaves();
            WavesExists(priswaves);
            SelectPages.Visibility = Visibility.Visible;

            // Reloads the layer list from disk when the Layers tab is already open.
            if (Layers.IsChecked == true) CreateLayerList();
        }

		/// <summary>
		/// Sets the pressed look while a finger or mouse is down; UserButton_PreviewMouseUp clears
		/// it again.
		/// </summary>
		private void UserButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			((UserLayerControl)sender).ButtonPressValue = true;
		}

		private void UserButton_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			((UserLayerControl)sender).ButtonPressValue = false;
		}

		/// <summary>
		/// Switches among the Mutes, Misc and Layers panels by the sender's Tag; choosing Layers
		/// also rebuilds the layer buttons.
		/// </summary>
		private void WindowSelect(object sender, RoutedEventArgs e)
		{
			if (((RadioButton)sender).Tag.ToString() == "Mutes")
			{
				MuteGrid.Visibility = Visibility.Visible;
				MiscGrid.Visibility = Visibility.Hidden;
                LayerScroller.Visibility = Visibility.Hidden;
            }
            if (((RadioButton)sender).Tag.ToString() == "Misc")
            {
                MuteGrid.Visibility = Visibility.Hidden;
                MiscGrid.Visibility = Visibility.Visible;
                LayerScroller.Visibility = Visibility.Hidden;
            }
            if (((RadioButton)sender).Tag.ToString() == "Layers")
            {
                MuteGrid.Visibility = Visibility.Hidden;
                MiscGrid.Visibility = Visibility.Hidden;
                LayerScroller.Visibility = Visibility.Visible;
                CreateLayerPage();
            }
        }

        /// <summary>
        /// Rebuilds the layer buttons from scratch, taking the layers from the main menu's layer
        /// page when it exists and from the files on disk when it does not.
        /// </summary>
        public void CreateLayerPage()
        {
            LayerButtonPanel.Children.Clear();

            if (myCdm.MainMenu.UserLayerPage == null) CreateLayerList();
            else layertolist = new List<LayerLibItem>(myCdm.MainMenu.UserLayerPage.LayersList);

            foreach (LayerLibItem item in layertolist)
            {
                // Tag keeps the layer number so that LayerSelect_Pressed can store it; TypeValue
                // shows only the first letter of the layer type's name.
                UserLayerControl newButton = new UserLayerControl()
                {
                    NameValue = item.Name,
                    TypeValue = Convert.ToString(item.Type.ToString().First()),
                    BackgroundColour = BaseObject.CustomLayerColourOrderColor[(int)item.Colour],
                    ColourNum = (int)item.Colour,
                    ModeValue = Convert.ToInt16(item.Active),
                    Margin = new Thickness(10, 5, 5, 5),
                    Width = 120,
                    Height = 80,
                    Tag = item.Number
                };
                newButton.MouseDown += new MouseButtonEventHandler(LayerSelect_Pressed);
                LayerButtonPanel.Children.Add(newButton);
            }
        }

        /// <summary>
        /// Parses each file in the user layer folder as XML and takes Name, Type, Colour, Active
        /// and Number from its root attributes; a file that fails to parse or lacks one of these
        /// attributes throws here, because nothing in this method catches it.
        /// </summary>
        private void CreateLayerList()
        {
            layertolist.Clear();
            IEnumerable<String> Layer_Files = System.IO.Directory.EnumerateFiles(EcoProp.GalritraUserDefinedLayers);
            String LayerText = String.Empty;
            XDocument doc;

            foreach (String item in Layer_Files)
            {
                using (StreamReader sr = new StreamReader(item))
                {
                    // The whole file is read before parsing so that the reader is closed by the
                    // time XDocument.Parse runs.
                    LayerText = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }
                doc = XDocument.Parse(LayerText);

                LayerLibItem newlist = new LayerLibItem()
                {
                    Name = doc.Root.Attribute("Name").Value,
                    Type = (LayerLibItem.LayerType)Convert.ToInt16(doc.Root.Attribute("Type").Value),
                    Colour = Convert.ToInt16(doc.Root.Attribute("Colour").Value),
                    Active = Convert.ToBoolean(doc.Root.Attribute("Active").Value),
                    Number = Convert.ToInt16(doc.Root.Attribute("Number").Value)
                };
                // Because of short-circuit evaluation, UserLayerPage is read only for Master
                // layers. Those are left out only when the layer page exists and clears
                // ControlTypeAllowed; with no layer page they are listed, as it starts true.
                if (newlist.Type != LayerLibItem.LayerType.COM_LAYER || myCdm.MainMenu.UserLayerPage?.ControlTypeAllowed != false)
                {
                    layertolist.Add(newlist);
                }
            }
        }
        /// <summary>
        /// The radio button's Tag holds the option name, or for GoTo options the name and data,
        /// which is stored as the button's value.
        /// </summary>
        private void UserSelect_Press(object sender, RoutedEventArgs e)
        {
            string PushButtonText = (string)((RadioButton)sender).Tag;
            SelectUserOption(PushButtonText);
        }

        /// <summary>
        /// Applies an option to OptionButtonChanging and stores the full string, GoTo data
        /// included, in that button's state variable, whose id is UserDefinedButton1 plus the Tag
        /// minus one; Tag 3, for example, writes UserDefinedButton3 and then notifies subscribers.
        /// </summary>
        private void SelectUserOption(string sendername)
        {
            ushort DeviceId = 3; // top button is the third option
            String buttonstring = sendername;
            String buttonname = buttonstring;
            String gotodata = "";

            if (sendername.Contains("GoTo"))
            {
                String[] spltArray = sendername.Split(new char[] { ',' });
                buttonname = spltArray[0];
                gotodata = spltArray[1];
            }

            dynamic OptionNumber = UserOptionDataObj.GetSvidFromName(buttonname);
            String PushButtonText = UserOptionDataObj.GetButtonNameFromSvid(OptionNumber);
            Color PushButtonColour = UserOptionDataObj.GetColorFromSvid(OptionNumber);
            SwitchColours[] scDrvs = UserOptionDataObj.GetSwitchDrvColorFromSvid(OptionNumber);

            if (OptionNumber < (ushort)8)      // if its a mute button
            {
                String numonly = new string(sendername.ToArray().Where(c => Char.IsDigit(c)).ToArray());
                DeviceId = (ushort)(3 + Convert.ToUInt16(numonly));
                if (DeviceId > 10) DeviceId -= (ushort)BaseObject.MaxMuteGrps;				// hack becuase muting structure is setup differently
            }

            // Mute options show the mute group's current name and not the generic option text.
            if (OptionNumber < (ushort)8)      // if its a mute button
            {
                PushButtonText = MuteNames[Convert.ToUInt16(OptionNumber)];
            }

            OptionButtonChanging.NameValue = PushButtonText + GoToNameButton(gotodata);
            OptionButtonChanging.BackgroundColour = PushButtonColour;

            StateVars outData;
            myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)((ushort)((ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1 + (Convert.ToUInt16(OptionButtonChanging.GetValue(FrameworkElement.TagProperty)) - 1))), out outData);
            ((StateVarsString)outData).Data = buttonstring;
            ((StateVars)(StateVarsString)outData).NotifySubscriber();
            SelectPages.Visibility = Visibility.Hidden;

            // For index 2 (Tag 3), the index is below MaxMuteGrps, so the same string also goes to
            // index 10, which is UserDefinedButton11; for index 11 the other branch writes index
            // 3, which is UserDefinedButton4.
            if (OptionNumber == (ushort)19)      // this option is mirrored onto the same button of the other set
            {
                ushort ButtonIndex = (ushort)(Convert.ToUInt16(OptionButtonChanging.GetValue(FrameworkElement.TagProperty)) - 1);
                if (ButtonIndex < BaseObject.MaxMuteGrps)
                {
                    myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)((ushort)((ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1 + (ushort)(ButtonIndex + 8))), out outData);
                    ((StateVarsString)outData).Data = buttonstring;
                    ((StateVars)(StateVarsString)outData).NotifySubscriber();
                    return;
                }
                myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)((ushort)((ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1 + (ushort)(ButtonIndex - 8))), out outData);
                ((StateVarsString)outData).Data = buttonstring;
                ((StateVars)(StateVarsString)outData).NotifySubscriber();
            }
        }

        /// <summary>
        /// Turns the part after the comma into a label suffix, testing LCR, Mon, Chan and Bus in
        /// that order. Channel digits gain one, so "Chan5" shows "Chan 6"; bus digits lose two, so
        /// "Bus4" shows "Bus 2". Empty input returns empty, so nothing is appended.
        /// </summary>
        private String GoToNameButton(String GotoData)
        {
            if (GotoData != "")     // do goto part
            {
                if (GotoData.Contains("LCR")) GotoData = "LCR";	// its the LCR Bus
                else{
                    if (GotoData.Contains("Mon")) GotoData = "Monitors";	// its the Monitors
                    else{
                        if (GotoData.Contains("Chan")){   // its a channel
                            // All digits in the text are joined, so "Chan12" reads as 12; text
                            // with no digits makes Convert.ToInt16 throw.
                            String numonly = new string(GotoData.ToArray().Where(c => Char.IsDigit(c)).ToArray());
                            int num = Convert.ToInt16(numonly) + 1;
                            GotoData = "Chan " + Convert.ToString(num);
                        }else{
                            if (GotoData.Contains("Bus")){   // its a bus
                                String numonly = new string(GotoData.ToArray().Where(c => Char.IsDigit(c)).ToArray());
                                int num = (Convert.ToInt16(numonly) - 2);
                                GotoData = "Bus " + Convert.ToString(num);
                            }
                        }
                    }
                }
            }
            return GotoData;
        }

        /// <summary>
        /// Assigns the touched layer to OptionButtonChanging and stores its layer number plus 23 as
        /// text; layer 2, for example, is stored as "25", which UpdateUserButtons later reads back
        /// as that layer.
        /// </summary>
        private void LayerSelect_Pressed(object sender, RoutedEventArgs e)
        {
            UserLayerControl item = (UserLayerControl)sender;
            String PushButtonText = item.NameValue;

            int colournumber = (int)item.ColourNum;
            SwitchColours[] scDrvs = new SwitchColours[] { BaseObject.CustomLayerColourOrderSwitch[colournumber], BaseObject.CustomLayerColourOrderSwitch[colournumber] };

            OptionButtonChanging.NameValue = PushButtonText;
            OptionButtonChanging.BackgroundColour = item.BackgroundColour;

            StateVars outData;
            myCdm.SvMap.TryGetValue((StateVariableIDs.CentreSurfaceDeviceIDs)((ushort)((ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1 + (Convert.ToUInt16(OptionButtonChanging.GetValue(FrameworkElement.TagProperty)) - 1))), out outData);
            ((StateVarsString)outData).Data = ((byte)((Convert.ToByte(item.Tag)) + 23)).ToString();
            ((StateVars)(StateVarsString)outData).NotifySubscriber();
            SelectPages.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows or hides option 2B; UserButton_MouseDown passes false for console types 8 and 3.
        /// </summary>
        public void ToggleOption(Boolean MyVisibility)
        {
            if (MyVisibility) btnUserSelect_2B.Visibility = Visibility.Visible;
            else btnUserSelect_2B.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Options 1C and 2C are visible only when the Waves SoundGrid test finds Waves.
        /// </summary>
        public void WavesExists(Boolean Exists)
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
        /// True hides options 3B and 4B, and false shows them.
        /// </summary>
        public void IsCDC8(Boolean IsCDC8)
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
        /// Closes the selection overlay without changing the button being edited.
        /// </summary>
        private void BackFromSelection(object sender, RoutedEventArgs e)
        {
            SelectPages.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Applies a new name for one mute group. The buttons showing the old name are collected
        /// before MuteNames is overwritten, because afterwards the old text could no longer be
        /// matched; only buttons whose text equals the old name exactly, with no GoTo suffix, are
        /// renamed.
        /// </summary>
        public void UpdateMuteNames(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
        {
            StateVars outData;
            myCdm.SvMap.TryGetValue(SVID, out outData);
            int MuteNumber = SVID - StateVariableIDs.CentreSurfaceDeviceIDs.MuteGrp1Name;
            string MuteName = ((StateVarsString)outData).Data;

			List<UserLayerControl> listofeffectedbuttons = UserButtons.FindAll(x => x.NameValue == MuteNames[MuteNumber]);
            MuteNames[MuteNumber] = MuteName;
            ((TextBlock)MuteButtons[MuteNumber].Content).Text = MuteName;
            foreach (UserLayerControl i in listofeffectedbuttons)    // update buttons
            {
                i.NameValue = MuteName;
            }
        }

        /// <summary>
        /// The radio Tag (0 for the first set, otherwise the second) is written to
        /// CentreScreenKeypressData and subscribers are notified before the visible buttons are
        /// redrawn.
        /// </summary>
        private void ButtonSetSelect(object sender, RoutedEventArgs e)
        {
            int buttonset = Convert.ToInt16(((RadioButton)sender).Tag);
            StateVars outData;
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreScreenKeypressData, out outData);
            ((StateVarsSwitch)outData).Data = (byte)buttonset;
            ((StateVars)(StateVarsSwitch)outData).NotifySubscriber();

            ButtonSetSelectExtracted(buttonset);
        }

        /// <summary>
        /// Shows the panel for the chosen set and redraws BaseObject.MaxMuteGrps consecutive
        /// buttons, starting at UserDefinedButton1 for set 0 and at UserDefinedButton9 for any
        /// other value.
        /// </summary>
        private void ButtonSetSelectExtracted(int buttonset)
        {
            ushort DeviceId = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton1;
            if (buttonset == 0)
            {
                Panel1.Visibility = Visibility.Visible;
                Panel2.Visibility = Visibility.Collapsed;
            }
            else
            {
                Panel1.Visibility = Visibility.Collapsed;
                Panel2.Visibility = Visibility.Visible;
                DeviceId = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.UserDefinedButton9;
            }

            for (int i = 0; i < BaseObject.MaxMuteGrps; i++)  // for each mute grp 
            {
                StateVariableIDs.CentreSurfaceDeviceIDs svid = (StateVariableIDs.CentreSurfaceDeviceIDs)((ushort)(DeviceId + i));
                UpdateUserButtons(svid);
            }
        }
        /// <summary>
        /// Sets the matching radio button before redrawing, because UpdateUserButtons skips buttons
        /// that are not in the checked set.
        /// </summary>
        public void UpdateButtonFlip(StateVariableIDs.CentreSurfaceDeviceIDs SVID)
        {
            StateVars outData;
            myCdm.SvMap.TryGetValue(SVID, out outData);
            if (((StateVarsSwitch)outData).Data == 0)
            {
                Button1.IsChecked = true;
            }
            else
            {
                Button2.IsChecked = true;
            }
            ButtonSetSelectExtracted(((StateVarsSwitch)outData).Data);
        }

        /// <summary>
        /// Tag 0 shows the first Misc page; any other value shows the second.
        /// </summary>
        private void MiscPageChange(object sender, RoutedEventArgs e)
        {
            if (Convert.ToInt16(((RadioButton)sender).Tag) == 0)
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
		/// Shows the GoTo setup as a modal dialog; a non-empty result is joined to the name of
		/// option 22 with a comma and applied like any other option choice.
		/// </summary>
		private void LoadGoToBox(object sender, RoutedEventArgs e)
		{
			GoToPage = GoToSetup.Factory((DeviceManager)myCdm, App.ScreenIndex, App.CentralTop, App.CentralLeft);
            GoToPage.ShowDialog();

            if ( GoToPage.Result != "") {
                String GotoData = (string)UserOptionDataObj.GetNameFromSvid((ushort)22);
				SelectUserOption(GotoData + "," + GoToPage.Result);
			}
		}
	}
}
