/*
 * Code-behind for a WPF window that edits one effects unit, which has modulation, delay and reverb
 * sections. OnLoaded takes the unit and its three section objects from the shared surface data
 * model. Most handlers after that pass a control's change on to one of those objects: presets,
 * mode, tab, mute switches, tap tempo, global delay and the unit name. The mute and rename
 * handlers write a state variable from the unit's SvMap and then call NotifySubscriber so the new
 * value spreads. The window refuses to close; Done hides it through the unit's ShowFxWindow
 * instead.
 */
namespace Etype_MainSurface
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Galritra.Objects;
    using LorroFen;
    using Microsoft.Surface.Presentation.Controls;
    using System.Windows.Markup;
    using SharedUserControls;
    using System;

    /// <summary>
    /// Interaction logic for FxUnitExtendedWnd.xaml
    /// </summary>
    public partial class FxUnitExtendedWnd : Window
    {
        /// <summary>
        /// Assigned in OnLoaded from MainWindow.ClientThread, so it is null until the window has
        /// loaded.
        /// </summary>
        private MainSurfaceDm sDm;
        /// <summary>
        /// The unit shown in the window, set in OnLoaded; handlers that run before Loaded would
        /// find it null.
        /// </summary>
        private SingleFxUnitSurfaceObj FxUnit;
        private SingleFxModulationSurfaceObj ModSection;
        private SingleFxReverbSurfaceObj RevSection;
        private SingleFxDelaySurfaceObj DelSection;
        /// <summary>
        /// Default window height used to centre the settings dialog in OnbtnSettingsLibClick.
        /// </summary>
        private int FxUnixHeight = 1080;
        public int CurrentFxUnixHeight
        {
            get { return FxUnixHeight; }
            set { FxUnixHeight = value; }
        }

        /// <summary>
        /// Default window width, used with the height to centre the settings dialog.
        /// </summary>
        private int FxUnixWidth = 1920;
        public int CurrentFxUnixWidth
        {
            get { return FxUnixWidth; }
            set { FxUnixWidth = value; }
        }
        /// <summary>
        /// Cleared by OnClickDoneLargeFx; no code in this class sets it to true.
        /// </summary>
        public bool IsShown = false;

        public FxUnitExtendedWnd()
        {
            InitializeComponent();
            FxUnitCtrl.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Fx_SelectedChannelChanged);
            ConfigCtrl.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Fx_ConfigChanged);
            // FxUnit has not been assigned yet at this point, so the unit number starts at 0 until
            // Fx_SelectedChannelChanged updates it.
            FxUnitCtrl.FxUnitNumber = FxUnit != null ? (int)FxUnit.NewFxNumber : 0;
        }

        /// <summary>
        /// Runs on any property change of ConfigCtrl and passes its current configuration value to
        /// the unit, narrowed to ushort.
        /// </summary>
        private void Fx_ConfigChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FxUnit.SelectFxConfiguration((ushort)ConfigCtrl.FxUnit_Configuration_Value);
        }

        private void Pan_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }




        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The cast requires the client thread's data model to be a MainSurfaceDm, or it throws
            // here.
            sDm = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;

            // on selected fx window changed
            FxUnit = sDm.SingleFXUnit;
            ModSection = sDm.SingleFXModulation;
            DelSection = sDm.SingleFXDelay;
            RevSection = sDm.SingleFXReverb;

            btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

            // Opacity 0 alone still lets the canvas catch touches, so hit testing is switched off
            // as well; FxConfig_Click and CloseConfig flip both together.
            ConfigCanvas.Opacity = 0;
            ConfigCanvas.IsHitTestVisible = false;
        }

        private void Disconnect(object sender, RoutedEventArgs e)
        {
            FxUnit.disconnectToAudio();
        }

        private void Connect(object sender, RoutedEventArgs e)
        {
            // The assignment set is created before ConnectToAudio runs.
            FxUnit.CreateAssignementSetForFxUnit("FxUnit_01");
            FxUnit.ConnectToAudio();
        }


        /// <summary>
        /// Runs on any property change of FxUnitCtrl, whatever its name, and copies the unit's
        /// current number back into the control.
        /// </summary>
        public void Fx_SelectedChannelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FxUnitCtrl.FxUnitNumber = (int)FxUnit.NewFxNumber;

            System.Console.WriteLine(String.Format("Fx_SelectedChannelChanged {0}", e.PropertyName));
        }

        public void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            SettingsLibVM vm = SettingsLibVM.Factory(sDm, SettingsLibItem.Types.MultiFxItem);
            // Centres a 500 by 570 dialog: with the default 1920 by 1080 size this gives offsets
            // (1920 - 500) / 2 = 710 and (1080 - 570) / 2 = 255.
            vm.MyOffsetX = (this.FxUnitExtendedWndCtl.FxUnixWidth - 500) / 2;
            vm.MyOffsetY = (this.FxUnitExtendedWndCtl.FxUnixHeight - 570) / 2;
            vm.CurrentChannelNo = this.FxUnit.NewFxNumber;
            vm.CurrentChannelType = SettingsLibManager.ChannelType.FxReturn;
            vm.ShowSettingsDialog();
        }

        private void OnClickDoneLargeFx(object sender, RoutedEventArgs e)
        {
            // Closes the settings library before hiding, so it does not stay open without its
            // window.
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem, null);
            IsShown = false;
            this.FxUnit.ShowFxWindow(false);
        }

        public void UpdateFxUnitConfig(int num)
        {
        }

        private void SelectedMode(object sender, SelectionChangedEventArgs e)
        {
            // s is the string form of the selected item; the cover checks below test the whole
            // string, and the split only picks the tab.
            string s = string.Format(@"{0}", ((ComboBox)sender).SelectedItem);
            string[] seperator = { "and", "to", " ", "Only", "OFF", "Parallel", "Serial", "Mono" };
            // For example "Modulation to Delay" splits on the spaces and "to" into ["Modulation",
            // "Delay"], and empty pieces are dropped.
            string[] sectionNames = s.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

            if (FxUnit != null)
            {
                // A cover is shown over each section whose name does not appear in the mode text,
                // and hidden over each section whose name does.
                if (!s.Contains("Modulation"))
                {
                    ModCover.Visibility = Visibility.Visible;
                }
                else
                {
                    ModCover.Visibility = Visibility.Hidden;
                }

                if (!s.Contains("Delay"))
                {
                    DelayCover.Visibility = Visibility.Visible;
                }
                else
                {
                    DelayCover.Visibility = Visibility.Hidden;
                }

                if (!s.Contains("Reverb"))
                {
                    ReverbCover.Visibility = Visibility.Visible;
                }
                else
                {
                    ReverbCover.Visibility = Visibility.Hidden;
                }


                // The tab comes from the second section name: in the example above "Delay" selects
                // tab 1. A single-name mode leaves the tab unchanged.
                if (sectionNames.Length > 1)
                {
                    if (sectionNames[1] == "Modulation")
                    {
                        this.FXTabControl.SelectedIndex = 0;
                    }
                    else
                    {
                        if (sectionNames[1] == "Delay")
                        {
                            this.FXTabControl.SelectedIndex = 1;
                        }
                        else
                        {
                            if (sectionNames[1] == "Reverb")
                            {
                                this.FXTabControl.SelectedIndex = 2;
                            }
                        }
                    }
                }
            }
        }


        private void FXTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Console.WriteLine(String.Format("Selected FX {0}", ((TabControl)sender).SelectedItem));
            // Selection changes can fire while the XAML is still being built, before OnLoaded
            // assigns FxUnit; this guard avoids the null unit then.
            if (!IsLoaded)
            {
                return;
            }
            FxUnit.AddFxHardware(((TabControl)sender).SelectedIndex);
        }

        private void DelaySelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            // The Selected Item property is of type object and needs to be cast.
            System.Console.WriteLine(String.Format("Selected Item {0} [{1}]", myComboBox.SelectedIndex, ((ComboBoxItem)myComboBox.SelectedItem).Content));
            // Requires the combo box items to be ComboBoxItem instances; the index and the content
            // text are both passed to the delay section.
            DelSection.UpdatePreset(myComboBox.SelectedIndex, string.Format(@"{0}", ((ComboBoxItem)myComboBox.SelectedItem).Content));
        }

        private void ModSelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            // The Selected Item property is of type object and needs to be cast.
            System.Console.WriteLine(String.Format("Selected Item {0} [{1}]", myComboBox.SelectedIndex, ((ComboBoxItem)myComboBox.SelectedItem).Content));
            // Same as the delay handler, but aimed at the modulation section.
            ModSection.UpdatePreset(myComboBox.SelectedIndex, string.Format(@"{0}", ((ComboBoxItem)myComboBox.SelectedItem).Content));
        }

        private void ReverbSelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            //The Selected Item property is of type object and needs to be cast.
            System.Console.WriteLine(String.Format("Selected Item {0} [{1}]", myComboBox.SelectedIndex, ((ComboBoxItem)myComboBox.SelectedItem).Content));
            // Same as the delay handler, but aimed at the reverb section.
            RevSection.UpdatePreset(myComboBox.SelectedIndex, string.Format(@"{0}", ((ComboBoxItem)myComboBox.SelectedItem).Content));
        }

        private void TapTempo_MouseDown(object sender, RoutedEventArgs e)
        {
            DelSection.TapTempo();
        }

        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            // Unit numbers stay within 0 to 15; at 15 the right arrow does nothing.
            if (this.FxUnit.NewFxNumber < 15)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem, null);
                // The += changes NewFxNumber on the unit first, and UpdateFxWindow then gets the
                // new value, e.g. 3 becomes 4.
                this.FxUnit.UpdateFxWindow(this.FxUnit.NewFxNumber += 1);
            }
        }

        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            if (this.FxUnit.NewFxNumber > 0)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem, null);
                // The mirror of OnOneRight: at 0 nothing happens, otherwise the number drops by
                // one before UpdateFxWindow gets it.
                this.FxUnit.UpdateFxWindow(this.FxUnit.NewFxNumber -= 1);
            }
        }

        private void ModMute_Click(object sender, RoutedEventArgs e)
        {
            StateVars myStatevar;
            // The cast below assumes the entry exists and is a StateVarsSwitch.
            FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.ModMute, out myStatevar);

            // Data 1 becomes 0, and any other value becomes 1; NotifySubscriber then sends the new
            // state on.
            if (((StateVarsSwitch)myStatevar).Data == 1)
            {
                ((StateVarsSwitch)myStatevar).Data = 0;
            }
            else
            {
                ((StateVarsSwitch)myStatevar).Data = 1;
            }
            ((StateVars)(StateVarsSwitch)myStatevar).NotifySubscriber();
        }

        private void DelMute_Click(object sender, RoutedEventArgs e)
        {
            StateVars myStatevar;
            FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.DelMute, out myStatevar);

            // Toggles like ModMute_Click: 1 becomes 0, and any other value becomes 1.
            if (((StateVarsSwitch)myStatevar).Data == 1)
            {
                ((StateVarsSwitch)myStatevar).Data = 0;
            }
            else
            {
                ((StateVarsSwitch)myStatevar).Data = 1;
            }
            ((StateVars)(StateVarsSwitch)myStatevar).NotifySubscriber();
        }

        private void RevMute_Click(object sender, RoutedEventArgs e)
        {
            StateVars myStatevar;
            FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.RevMute, out myStatevar);

            // Tested the other way round from the other two mutes: 0 becomes 1, and any other
            // value becomes 0.
            if (((StateVarsSwitch)myStatevar).Data == 0)
            {
                ((StateVarsSwitch)myStatevar).Data = 1;
            }
            else
            {
                ((StateVarsSwitch)myStatevar).Data = 0;
            }
            ((StateVars)(StateVarsSwitch)myStatevar).NotifySubscriber();
        }

        private void FxClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(@String.Format("Trying to Close Windows {0}", this.Name));
            // Every close request is cancelled after being logged, so the window is hidden only
            // through OnClickDoneLargeFx.
            e.Cancel = true;
        }

        private void FxLoaded(object sender, RoutedEventArgs e)
        {
            Activate();
            // Setting Topmost on and then off brings the window to the front without leaving it
            // pinned above other windows.
            Topmost = true;
            Topmost = false;
            this.Focus();
        }

        private void WindowMoved(object sender, EventArgs e)
        {
            // Same bring-to-front sequence as FxLoaded, run each time the window moves.
            Activate();
            Topmost = true;
            Topmost = false;
            this.Focus();
        }

        private void FxConfig_Click(object sender, RoutedEventArgs e)
        {
            // Together with turning hit testing back on, this makes the configuration overlay
            // visible and touchable.
            ConfigCanvas.Opacity = 100;
            ConfigCanvas.IsHitTestVisible = true;
        }

        private void PressConfig(object sender, RoutedEventArgs e)
        {
        }

        private void FxConfig_Initialized(object sender, RoutedEventArgs e)
        {
            // The button background is a live VisualBrush of ConfigCtrl, so it reflects that
            // control's current look.
            System.Windows.Media.VisualBrush tempBrush = new System.Windows.Media.VisualBrush(ConfigCtrl);
            tempBrush.Stretch = System.Windows.Media.Stretch.Uniform;
            // The Viewbox is in relative units by default: it shows the area starting 15% across
            // and 30% down, 65% wide and 20% high.
            tempBrush.Viewbox = new System.Windows.Rect(0.15, 0.3, 0.65, 0.2);
            tempBrush.AlignmentX = System.Windows.Media.AlignmentX.Center;
            tempBrush.AlignmentY = System.Windows.Media.AlignmentY.Center;
            FxConfig.Background = tempBrush;
        }

        private void CloseConfig(object sender, RoutedEventArgs e)
        {
            ConfigCanvas.Opacity = 0;
            ConfigCanvas.IsHitTestVisible = false;
        }

        private void GlobalDelay_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the cast throws if the toggle is in its indeterminate
            // state.
            DelSection.GlobalDelay = (bool)((System.Windows.Controls.Primitives.ToggleButton)sender).IsChecked;
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking every key as handled stops key presses from going any further; the key read
            // below is not used.
            e.Handled = true;
            Key key = e.Key;
        }

        private void FxUnitExtendedWndCtl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any left press in the window closes the settings library; Handled stays false so the
            // press still reaches its target.
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem, null);
            e.Handled = false;
        }

        private void SelectPreset_Reverb_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            StateVars myStatevar;
            RevSection.SvMap.TryGetValue(SingleFxReverbSurfaceObj.SingleFXReverbSurfaceSvIds.FxReverbPresetNumber, out myStatevar);
            // Before the list opens, the selection is synced with the reverb preset state; a
            // different index raises SelectionChanged.
            myComboBox.SelectedIndex = (int)((StateVarsSwitch)myStatevar).Data;
        }

        private void SelectPreset_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            StateVars myStatevar;
            DelSection.SvMap.TryGetValue(SingleFxDelaySurfaceObj.SingleFXDelaySurfaceSvIds.FxDelayPresetNumber, out myStatevar);
            // Syncs the combo box with the delay preset number in the same way.
            myComboBox.SelectedIndex = (int)((StateVarsSwitch)myStatevar).Data;
        }

        private void SelectPreset_Copy_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox myComboBox = (ComboBox)sender;
            StateVars myStatevar;
            // Syncs the combo box with the modulation preset number in the same way.
            ModSection.SvMap.TryGetValue(SingleFxModulationSurfaceObj.SingleFXModulationSurfaceSvIds.FxModulationPresetNumber, out myStatevar);
            myComboBox.SelectedIndex = (int)((StateVarsSwitch)myStatevar).Data;
        }

        private void FxUnitCtrl_UnitNameDoubleClicked(object sender, EventArgs e)
        {
            StateVars itemCaption;
            FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.UnitName, out itemCaption);

            // The rename runs only when the UnitName entry exists and is a StateVarsString.
            if (itemCaption is StateVarsString myctrl)
            {
                // The pattern demands a letter first, excluding the listed Chinese numeral
                // characters, then any letters, digits, whitespace, hyphens, dots or brackets; an
                // empty name fails.
                var inputter = TouchKeyboard.GetTouchKeyboard(0, "Rename FX Unit", myctrl.Data, 20,
                    "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$",
                    "", false);
                inputter.ShowKbd(this);
                // Result is read right after ShowKbd returns; only a true result saves the text
                // and notifies subscribers.
                if (inputter.Result == true)
                {
                    myctrl.Data = inputter.Text;
                    myctrl.NotifySubscriber();
                }
            }
        }
    }
}
