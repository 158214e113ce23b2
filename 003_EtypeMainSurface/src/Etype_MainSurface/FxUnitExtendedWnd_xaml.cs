/*
 * Code-behind for a window that edits one multi-effects unit of the surface, with modulation,
 * delay and reverb sections. OnLoaded takes the unit and its three section objects from the shared
 * surface data model, and most handlers then pass control events straight to them. This includes
 * preset picks, tap tempo, the configuration, tab changes, connect and disconnect, and the unit
 * number. Mute toggles and renaming work on state variables looked up in the unit's SvMap, then
 * call NotifySubscriber. Because closing is always cancelled, the window is hidden through the
 * unit object rather than destroyed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using MelriRa.GUIControls;
using LorroFen;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaktionslogik für FxUnitExtendedWnd.xaml
    /// </summary>
    public partial class FxUnitExtendedWnd : Window
    {
        /// <summary>
        /// Public wrappers over the size fields below. The settings dialog is centred with these
        /// values, so the defaults of 1920 by 1080 apply unless a caller sets them.
        /// </summary>
        public int CurrentFxUnixHeight { get => FxUnixHeight; set => FxUnixHeight = value; }
        public int CurrentFxUnixWidth { get => FxUnixWidth; set => FxUnixWidth = value; }
        private int FxUnixHeight = 1080;
        private int FxUnixWidth = 1920;
        /// <summary>
        /// Cleared by the Done handler and not set anywhere in this class.
        /// </summary>
        public bool IsShown;
        private MainSurfaceDm sDm;
        /// <summary>
        /// Null until OnLoaded runs. Handlers that read it unguarded assume the window has loaded.
        /// </summary>
        private SingleFxUnitSurfaceObj FxUnit;
        private SingleFxModulationSurfaceObj ModSection;
        private SingleFxReverbSurfaceObj RevSection;
        private SingleFxDelaySurfaceObj DelSection;

        public FxUnitExtendedWnd()
        {
            InitializeComponent();
            FxUnitCtrl.PropertyChanged += Fx_SelectedChannelChanged;
            ConfigCtrl.PropertyChanged += Fx_ConfigChanged;

            // FxUnit has not been assigned yet at this point, so this always sets 0. The real
            // number arrives through Fx_SelectedChannelChanged.
            FxUnitCtrl.FxUnitNumber =  (FxUnit!=null)? (int)FxUnit.NewFxNumber : 0;
        }

        private void Fx_ConfigChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the configuration control, whichever property it is, sends
            // the current configuration value to the unit, narrowed to ushort.
            FxUnit.SelectFxConfiguration((ushort)ConfigCtrl.FxUnit_Configuration_Value);
        }

        private void Pan_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The client thread's surface model is cast to MainSurfaceDm. The unit and all three
            // section objects are then cached from it for the handlers below.
            sDm = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;

            FxUnit = sDm.SingleFXUnit;
            ModSection = sDm.SingleFXModulation;
            DelSection = sDm.SingleFXDelay;
            RevSection = sDm.SingleFXReverb;

            btnOneLeft.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Left;
            btnOneRight.Arrow_Dir_Value = Microsoft.Expression.Media.ArrowOrientation.Right;

            // Zero opacity together with disabled hit testing hides the configuration overlay and
            // stops it from taking clicks until FxConfig_Click shows it.
            ConfigCanvas.Opacity = 0;
            ConfigCanvas.IsHitTestVisible = false;

            // Mouse.OverrideCursor applies to the whole application, so the pointer is hidden
            // everywhere while this window is loaded.
            Mouse.OverrideCursor = Cursors.None;
        }

        private void Disconnect(object sender, RoutedEventArgs e)
        {
            FxUnit.disconnectToAudio();
        }

        private void Connect(object sender, RoutedEventArgs e)
        {
            // The assignment set is created before the audio connection is made.
            FxUnit.CreateAssignementSetForFxUnit("FxUnit_01");
            FxUnit.ConnectToAudio();
        }

        public void Fx_SelectedChannelChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the unit control resets its displayed number to the unit's
            // NewFxNumber.
            FxUnitCtrl.FxUnitNumber = (int)FxUnit.NewFxNumber;
        }

        public void OnbtnSettingsLibClick(object sender, RoutedEventArgs e)
        {
            SettingsLibVM settingsLibViewModel = SettingsLibVM.Factory(sDm, SettingsLibItem.Types.MultiFxItem);

            // With the default 1920x1080 this gives offsets 710 and 255, which centres a 500 by
            // 570 dialog.
            settingsLibViewModel.MyOffsetX = (FxUnitExtendedWndCtl.FxUnixWidth - 500) / 2;
            settingsLibViewModel.MyOffsetY =(FxUnitExtendedWndCtl.FxUnixHeight - 570) / 2;
            settingsLibViewModel.CurrentChannelNo = FxUnit.NewFxNumber;
            settingsLibViewModel.CurrentChannelType = SettingsLibManager.ChannelType.FxReturn;
            settingsLibViewModel.ShowSettingsDialog();
        }

        private void OnClickDoneLargeFx(object sender, RoutedEventArgs e)
        {
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem);
            IsShown = false;
            FxUnit.ShowFxWindow(false);
        }

        public void UpdateFxUnitConfig(int num)
        {
           
        }

        private void SelectedMode(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is formatted to text. Every listed delimiter is then stripped from it,
            // so only the effect names stay as tokens. For example, the text "Modulation to Delay"
            // yields the tokens Modulation and Delay.
            string selection = String.Format("{0}", ((ComboBox)sender).SelectedItem);
            string[] delimiters = { "and", "to", " ", "Only", "OFF", "Parallel", "Serial", "Mono" };
           

            string[] substrings = selection.Split(delimiters,StringSplitOptions.RemoveEmptyEntries);

            // set covering rectangles
            if (FxUnit != null)
            {
                // These are case-sensitive substring tests. A section whose name does not appear
                // in the mode text is hidden behind its cover.
                if (!selection.Contains("Modulation"))
                    ModCover.Visibility = System.Windows.Visibility.Visible;
                else
                    ModCover.Visibility = Visibility.Hidden;

                if (!selection.Contains("Delay"))
                    DelayCover.Visibility = System.Windows.Visibility.Visible;
                else
                    DelayCover.Visibility = Visibility.Hidden;

                if (!selection.Contains("Reverb"))
                    ReverbCover.Visibility = System.Windows.Visibility.Visible;
                else
                    ReverbCover.Visibility = Visibility.Hidden;

                // actual mode
                if (substrings.Length > 1)
                switch (substrings[1])
                {
                    case  "Modulation": FXTabControl.SelectedIndex = 0; break;
                    case  "Delay": FXTabControl.SelectedIndex = 1; break;
                    case   "Reverb": FXTabControl.SelectedIndex = 2; break;
                }

            }
                
        }

        private void FXTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still initialising, before FxUnit
            // exists. Those early changes are ignored.
            if (!IsLoaded)
                return;

            FxUnit.AddFxHardware(((TabControl)sender).SelectedIndex);
        }

        private void DelaySelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox p = (ComboBox)sender;
            // The index and the item's Content, formatted as text, are both passed. The cast
            // assumes the items are ComboBoxItems.
            DelSection.UpdatePreset(p.SelectedIndex, String.Format("{0}", ((ComboBoxItem)p.SelectedItem).Content));

        }

        private void ModSelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox p = (ComboBox)sender;
            ModSection.UpdatePreset(p.SelectedIndex, String.Format("{0}", ((ComboBoxItem)p.SelectedItem).Content));

        }

        private void ReverbSelectedPreset(object sender, SelectionChangedEventArgs e)
        {
            ComboBox p = (ComboBox)sender;
            RevSection.UpdatePreset(p.SelectedIndex, String.Format("{0}", ((ComboBoxItem)p.SelectedItem).Content));

        }

        private void TapTempo_MouseDown(object sender, RoutedEventArgs e)
        {
            // Each click on the tap-tempo control passes one tap to the delay section.
            DelSection.TapTempo();
        }

        private void OnOneRight(object sender, MouseButtonEventArgs e)
        {
            // The unit number is kept within 0 to 15. Pre-increment passes the new number, so
            // pressing at 14 shows unit 15, and pressing at 15 does nothing.
            if (FxUnit.NewFxNumber < 15)
                {
                // Any open settings library is collapsed before the window switches to another
                // unit.
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem);

                FxUnit.UpdateFxWindow(++FxUnit.NewFxNumber);
            }
        }

        private void OnOneLeft(object sender, MouseButtonEventArgs e)
        {
            if (FxUnit.NewFxNumber > 0)
            {
                SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem);
                // Pre-decrement mirrors OnOneRight, so pressing at 0 does nothing.
                FxUnit.UpdateFxWindow(--FxUnit.NewFxNumber);
            } 
        }


        private void ModMute_Click(object sender, RoutedEventArgs e)
        {

            {
                StateVars s;
                // If the key is missing, s stays null and the cast access below throws
                // NullReferenceException.
                FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.SingleFxModulationModEnableSwitch, out s);
                // Only a value of exactly 1 turns the switch off. Any other value, for example 2,
                // becomes 1.
                if (((StateVarsSwitch)s).Data == 1)
                {
                    ((StateVarsSwitch)s).Data = 0;
                }
                else
                {
                    ((StateVarsSwitch)s).Data = 1;
                }
                ((StateVarsSwitch)s).NotifySubscriber();
            }
        }

        private void DelMute_Click(object sender, RoutedEventArgs e)
        {
            {
                StateVars s;
                FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.SingleFxDelayDelEnableSwitch, out s);
                if (((StateVarsSwitch)s).Data == 1)
                {
                    ((StateVarsSwitch)s).Data = 0;
                }
                else
                {
                    ((StateVarsSwitch)s).Data = 1;
                }
                ((StateVarsSwitch)s).NotifySubscriber();
            }
        }

        private void RevMute_Click(object sender, RoutedEventArgs e)
        {
            {
                StateVars s;
                FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.SingleFxReverbRevEnableSwitch, out s);
                // The test here is the reverse of the other two toggles. Only 0 turns the switch
                // on, and any nonzero value, for example 2, becomes 0.
                if (((StateVarsSwitch)s).Data == 0)
                {
                    ((StateVarsSwitch)s).Data = 1;
                }
                else
                {
                    ((StateVarsSwitch)s).Data = 0;
                }
                ((StateVarsSwitch)s).NotifySubscriber();
            }
        }

        private void FxClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Trying to Close Windows {0}", this.Name));
            // Every close request is logged and then cancelled, so the window object survives.
            // Hiding is done through ShowFxWindow in the Done handler.
            e.Cancel = true;
        }


        private void FxLoaded(object sender, RoutedEventArgs e)
        {
            this.Activate();
            // Setting Topmost on and then off brings the window to the front without leaving it
            // always on top.
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();
            
        }

        private void WindowMoved(object sender, EventArgs e)
        {
            // The same bring-to-front sequence runs after every move, so the window stays in front
            // after it has been dragged.
            this.Activate();
            this.Topmost = true;
            this.Topmost = false;
            this.Focus();
        }

        private void FxConfig_Click(object sender, RoutedEventArgs e)
        {
            ConfigCanvas.Opacity = 100;
            ConfigCanvas.IsHitTestVisible = true;
           
        }

        private void PressConfig(object sender, RoutedEventArgs e)
        {
           
        }

        private void FxConfig_Initialized(object sender, RoutedEventArgs e)
        {
            // A VisualBrush draws ConfigCtrl live as the background of the FxConfig button. The
            // preview therefore follows the control's current state.
            VisualBrush dynam= new VisualBrush(ConfigCtrl);
            dynam.Stretch = Stretch.Uniform;
            
            // The Viewbox uses fractions of ConfigCtrl's bounds. It shows the strip from 15% to
            // 80% across and from 30% to 50% down, scaled uniformly and centred.
            dynam.Viewbox = new Rect(0.15,0.30,0.65,0.2);
            dynam.AlignmentX = AlignmentX.Center;
            dynam.AlignmentY = AlignmentY.Center;
            FxConfig.Background = dynam;
        }


        private void CloseConfig(object sender, RoutedEventArgs e)
        {
            ConfigCanvas.Opacity = 0;
            ConfigCanvas.IsHitTestVisible = false;
        }

        private void GlobalDelay_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?. A three-state toggle left indeterminate gives null, and the
            // cast then throws InvalidOperationException.
            DelSection.GlobalDelay = (bool)(((System.Windows.Controls.Primitives.ToggleButton)sender).IsChecked);
        }

   


        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key event is marked handled, and no key is acted on here.
            e.Handled = true;
            switch (e.Key)
            {
                
            }
        }

        private void FxUnitExtendedWndCtl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This is a preview (tunnelling) handler, so any left press anywhere in the window
            // collapses the settings library first.
            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.MultiFxItem);
            e.Handled = false; // event will be passed only, for buttons defined to handle this
        }

        private void SelectPreset_Reverb_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            StateVars s;
            RevSection.SvMap.TryGetValue(SingleFxReverbSurfaceObj.SingleFXReverbSurfaceSvIds.SingleFxReverbrevplatformLibrary, out s);
            // Before the list opens, the selection is synced to the library index stored in the
            // reverb state variable.
            c.SelectedIndex = (int)((StateVarsSwitch)s).Data;
        }

        private void SelectPreset_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            StateVars s;
            DelSection.SvMap.TryGetValue(SingleFxDelaySurfaceObj.SingleFXDelaySurfaceSvIds.SingleFxDelaydelplatformLibrary, out s);
            c.SelectedIndex = (int)((StateVarsSwitch)s).Data;
        }

        private void SelectPreset_Copy_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox c = (ComboBox)sender;
            StateVars s;
            ModSection.SvMap.TryGetValue(SingleFxModulationSurfaceObj.SingleFXModulationSurfaceSvIds.SingleFxModplatformLibrary1, out s);
            c.SelectedIndex = (int)((StateVarsSwitch)s).Data;
        }

        private void FxUnitCtrl_UnitNameDoubleClicked(object sender, EventArgs e)
        {
            StateVars s;
            // Renaming only goes ahead when the name state variable is present and is a string
            // variable.
            FxUnit.SvMap.TryGetValue(SingleFxUnitSurfaceObj.SingleFxUnitSurfaceSvIds.SingleFxUnitNameName, out s);
            if (s is StateVarsString)
            {
                StateVarsString str = (StateVarsString)s;
                // The pattern requires the first character to be a letter that is not in the
                // listed set. The rest may be letters, digits, whitespace, hyphens, dots or
                // parentheses, so an empty name does not match.
                var tk = SharedUserControls.TouchKeyboard.GetTouchKeyboard(0, "Rename FX Unit", str.Data, 20, "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$", "", false);
                tk.ShowKbd(this);
                // Only a positive keyboard result writes the new name and notifies subscribers.
                // Otherwise the old name is kept.
                if (tk.Result)
                {
                    str.Data = tk.Text;
                    str.NotifySubscriber();
                }
            }
        }
    }
}
