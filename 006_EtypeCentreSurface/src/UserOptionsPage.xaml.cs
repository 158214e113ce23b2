/*
 * Shows a borderless, full-screen WPF window of option buttons on the central screen, with each
 * button tied to a switch state variable in the CentreSurfaceDm's SvMap. The window is created
 * once through Factory and kept in a static field. The constructor sizes and places the window,
 * adds it to the data model's CentralWindows list, chooses which buttons are visible from the
 * console type and whether Waves is present, and then calls updatePage. Most click handlers look
 * up a StateVarsSwitch by ID, change its Data and call NotifySubscriber. updatePage reads the same
 * variables back and shows each one as on (opacity 1.0) or off (0.5). The two Waves buttons
 * instead run a small state machine over IsWavesRunning and WavesFullScreen.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface
{
    /// <summary>
    ///     Summary description for UserOptionsPage.
    /// </summary>
    public partial class UserOptionsPage : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the single window. Factory creates it on the first call only, so later arguments
        /// are ignored.
        /// </summary>
        private static UserOptionsPage instance;
        /// <summary>
        /// Data model set once in the constructor. Every handler reads SvMap, MainMenu and the
        /// Waves user-option variables from it.
        /// </summary>
        private CentreSurfaceDm myCdm;
        /// <summary>
        /// Set to true when either Waves button starts Soundgrid, and back to false when a second
        /// press of the active mode hides it.
        /// </summary>
        public bool IsWavesRunning { get; set; }
        /// <summary>
        /// Only meaningful while IsWavesRunning is true: true means Waves is shown maximised, false
        /// means it is shown windowed.
        /// </summary>
        public bool WavesFullScreen { get; set; }

        /// <summary>
        ///     Private constructor.
        /// </summary>
        private UserOptionsPage(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // Must run first, because MetaContainer and all the btnRecallSafe controls are created
            // from the XAML here and would be null before this call.
            InitializeComponent();

            // Fixes the window to the central screen size. ResizeMode.NoResize below keeps it at
            // these values.
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;

            // The content area is shortened by the notification bar height and pushed down by the
            // same amount through its top margin. For example, with a screen height of 1080 and a
            // bar of 40, the container is 1040 high and starts at y = 40, so it ends exactly at
            // the screen bottom.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            // Extent the Window width  and height to the workarea of the choosen screen 
            Top = App.CentralTop;
            // The position comes from App, not from the ScreenNumber parameter, which the
            // constructor never reads.
            Left = App.CentralLeft;

            //Always show no window headers in this window
            WindowStyle = WindowStyle.None; // For Surface
            ResizeMode = ResizeMode.NoResize;

            // The window adds itself to CentralWindows only here, so Factory's single construction
            // means it appears in that list once.
            myCdm = cdm;
            myCdm.CentralWindows.Add(this);

            // Most of these buttons are always visible. Only 3B, 4B, 2B and the Waves pair 1C and
            // 2C depend on conditions below.
            btnRecallSafe_1A.Visibility = Visibility.Visible;
            btnRecallSafe_2A.Visibility = Visibility.Visible;
            btnRecallSafe_3A.Visibility = Visibility.Visible;
            btnRecallSafe_4A.Visibility = Visibility.Visible;
            btnRecallSafe_1B.Visibility = Visibility.Visible;
            btnRecallSafe_2B.Visibility = Visibility.Visible;

            // The oscillator button appears only on Pridetec_BottomSurface.
            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.Pridetec_BottomSurface)
                btnRecallSafe_3B.Visibility = Visibility.Hidden;
            else
                btnRecallSafe_3B.Visibility = Visibility.Visible;


            // 4B is hidden here without any condition, and the block below can only hide it again,
            // so this constructor never makes 4B visible.
            btnRecallSafe_1D.Visibility = Visibility.Visible;
            btnRecallSafe_4B.Visibility = Visibility.Hidden;
            btnRecallSafe_2D.Visibility = Visibility.Visible;
            btnRecallSafe_3D.Visibility = Visibility.Visible;
            btnRecallSafe_4D.Visibility = Visibility.Visible;

            // Hides 2B and 4B on a top surface, on a meter, or on a bottom surface whose data
            // model reports ConsoleType 3. For example, a bottom surface with ConsoleType 2 keeps
            // 2B visible.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Pridetec_TopSurface ||
                (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Pridetec_BottomSurface &&
                 myCdm.ConsoleType == 3) ||
                BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Pridetec_Meter)
            {
                btnRecallSafe_2B.Visibility = Visibility.Hidden;
                btnRecallSafe_4B.Visibility = Visibility.Hidden;
            }

            // Waves is tested only once, at construction. If it becomes available later, the 1C
            // and 2C buttons stay hidden for the life of the singleton.
            if (myCdm.MainMenu.WavesSoundgridControl.TestForWaves())
            {
                btnRecallSafe_1C.Visibility = Visibility.Visible;
                btnRecallSafe_2C.Visibility = Visibility.Visible;
            }
            else
            {
                btnRecallSafe_1C.Visibility = Visibility.Hidden;
                btnRecallSafe_2C.Visibility = Visibility.Hidden;
            }

            btnRecallSafe_3C.Visibility = Visibility.Visible;
            btnRecallSafe_4C.Visibility = Visibility.Visible;

            // Syncs every button's opacity, and the oscillator label, with the current
            // state-variable values before the window is first shown.
            updatePage();
        }

        /// <summary>
        ///     UserOptionsPage singletone
        /// </summary>
        /// <param name="screenNumber"></param>
        /// <param name="cdm"></param>
        /// <returns></returns>
        public static UserOptionsPage Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // Both screenNumber and cdm are used only when the instance is created. Calls after
            // that return the same window, still bound to the first data model.
            if (instance == null)
                instance = new UserOptionsPage(screenNumber, cdm);

            // Always activate the window even if it is visible
            // else it will popup uder the new active window. 
            instance.Activate();

            return instance;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name. With no subscribers the delegate is null and
        /// nothing happens.
        /// </summary>
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Flips MusicalVideoLocked: 1 becomes 0, and any other value, such as 0 or 2, becomes 1.
        /// The button opacity is not changed here and only follows the new value when updatePage
        /// runs again.
        /// </summary>
        private void btnRecallSafe_1A_Click(object sender, RoutedEventArgs e)
        {
            StateVars PanelLockSv;
            // The return value is not checked. The ID must be in SvMap and its entry must be a
            // StateVarsSwitch; otherwise the variable is null or the cast fails, and the lines
            // below throw.
            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_HA_RecallSafe_Control_MusicalVideoLocked,
                out PanelLockSv);

            if (((StateVarsSwitch) PanelLockSv).Data == 1)
                ((StateVarsSwitch) PanelLockSv).Data = 0;
            else
                ((StateVarsSwitch) PanelLockSv).Data = 1;
            // Notifies only after Data is written, so subscribers read the new value.
            PanelLockSv.NotifySubscriber();
        }

        /// <summary>
        /// Same flip-and-notify pattern as 1A, applied to the AudioForVideo switch.
        /// </summary>
        private void btnRecallSafe_2A_Click(object sender, RoutedEventArgs e)
        {
            StateVars PanelLockSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_HA_RecallSafe_Control_AudioForVideo,
                out PanelLockSv);

            if (((StateVarsSwitch) PanelLockSv).Data == 1)
                ((StateVarsSwitch) PanelLockSv).Data = 0;
            else
                ((StateVarsSwitch) PanelLockSv).Data = 1;
            PanelLockSv.NotifySubscriber();
        }

        /// <summary>
        /// Sets each button's opacity from its switch: any nonzero Data gives 1.0 and zero gives
        /// 0.5. Button names do not follow their state variables in order. For example, 3A shows
        /// PanelLock, 1B shows AuxDim and 1D shows UseFaders, so match the ID, not the button
        /// label, when changing a row.
        /// </summary>
        public void updatePage()
        {
            // One local is reused for every lookup. Each TryGetValue overwrites it, and each
            // lookup has the same requirement that the ID exists and holds a StateVarsSwitch.
            StateVars stateVar;

            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_HA_RecallSafe_Control_MusicalVideoLocked,
                out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_1A.Opacity = 1.0;
            else
                btnRecallSafe_1A.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_HA_RecallSafe_Control_AudioForVideo,
                out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_2A.Opacity = 1.0;
            else
                btnRecallSafe_2A.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_PanelLock, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_3A.Opacity = 1.0;
            else
                btnRecallSafe_3A.Opacity = 0.5;

            // The palm-rest fader LED switch drives 3D, and the click handler for it is
            // Click_FocusHightLights.
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Palm_Rests_Fader_LED, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_3D.Opacity = 1.0;
            else
                btnRecallSafe_3D.Opacity = 0.5;

            // Bus Focus On-and-Up drives 2D, toggled by Click_BusFocus_OnAndUp.
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_BusFocus_OnAndUp, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_2D.Opacity = 1.0;
            else
                btnRecallSafe_2D.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_AuxDim, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_1B.Opacity = 1.0;
            else
                btnRecallSafe_1B.Opacity = 0.5;


            // The hardware monitor source switch drives 4A, toggled by btnMonitorFollow_4A_Click.
            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_RecallSafe_Control_ManualDeviceListening_HardwareMonitorSource,
                out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_4A.Opacity = 1.0;
            else
                btnRecallSafe_4A.Opacity = 0.5;


            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_ManualMonitorFollow_Toggle,
                out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_4B.Opacity = 1.0;
            else
                btnRecallSafe_4B.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_RecallSafe_Control_ManualDeviceListening_ArtistReturnMute_Toggle,
                out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_2B.Opacity = 1.0;
            else
                btnRecallSafe_2B.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_AB_Compare, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_4C.Opacity = 1.0;
            else
                btnRecallSafe_4C.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Fader_Acceleration, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_3C.Opacity = 1.0;
            else
                btnRecallSafe_3C.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_UseFaders, out stateVar);

            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_1D.Opacity = 1.0;
            else
                btnRecallSafe_1D.Opacity = 0.5;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_DeviceListening_OscGenSourceSwitch,
                out stateVar);
            // The oscillator switch holds a source index, not just on or off. Any nonzero value
            // shows 3B at full opacity, and the switch picks the label.
            if (((StateVarsSwitch) stateVar).Data != 0)
            {
                btnRecallSafe_3B.Opacity = 1.0;
                // Values 1, 2 and 3 map to 100Hz, 1kHz and 10kHz. A nonzero value outside 1 to 3
                // matches no case, so 3B keeps whatever label it last had while still showing as
                // on.
                switch (((StateVarsSwitch) stateVar).Data)
                {
                    case 1:
                        btnRecallSafe_3B.Content = " Oscillator\n    100Hz";
                        break;
                    case 2:
                        btnRecallSafe_3B.Content = " Oscillator\n     1kHz";
                        break;
                    case 3:
                        btnRecallSafe_3B.Content = " Oscillator\n    10kHz";
                        break;
                }
            }
            else
            {
                // Zero is the off position, shown dimmed with the Off label.
                btnRecallSafe_3B.Opacity = 0.5;
                btnRecallSafe_3B.Content = " Oscillator\n     Off";
            }

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Autobackup, out stateVar);
            if (((StateVarsSwitch) stateVar).Data != 0)
                btnRecallSafe_4D.Opacity = 1.0;
            else
                btnRecallSafe_4D.Opacity = 0.5;
        }

        /// <summary>
        /// The large Waves button delegates to SetWavesMaximised, which handles start,
        /// switch-to-maximised and hide.
        /// </summary>
        private void btnRecallSafe_1C_Click(object sender, RoutedEventArgs e)
        {
            SetWavesMaximised();
        }

        /// <summary>
        /// Opens Waves in windowed mode through the same path as the 2C button, so IsWavesRunning
        /// and the user-option variables stay consistent.
        /// </summary>
        public void LaunchWavesSmall()
        {
            SetWavesMinimised();
        }

        /// <summary>
        /// Handles three cases. If Waves is not running, it starts, restores and maximises
        /// Soundgrid. If it is running maximised, it hides it and clears both flags. If it is
        /// running windowed, it switches to maximised. Two presses from the stopped state therefore
        /// give maximised and then hidden.
        /// </summary>
        public void SetWavesMaximised()
        {
            if (!IsWavesRunning)
            {
                btnRecallSafe_1C.Opacity = 1.0;
                IsWavesRunning = true;
                // The order is start, then restore, then show maximised. Starting first presumably
                // gives Restore and Show a running process to act on.
                myCdm.MainMenu.WavesSoundgridControl.StartWavesSoundgrid();
                myCdm.MainMenu.WavesSoundgridControl.RestoreWaves();
                myCdm.MainMenu.WavesSoundgridControl.ShowMaximizedWaves();

                // The large flag is set to 1 and the small flag to 0 together, so at most one of
                // the two user-option variables is 1 at a time.
                myCdm.UserOption_WavesLargeSv.SetAndNotify(1);
                myCdm.UserOption_WavesSmallSv.SetAndNotify(0);

                WavesFullScreen = true;
            }
            else
            {
                // The same button that opened Waves maximised acts as its off switch.
                if (WavesFullScreen)
                {
                    btnRecallSafe_1C.Opacity = 0.5;
                    btnRecallSafe_2C.Opacity = 0.5;
                    IsWavesRunning = false;
                    WavesFullScreen = false;

                    myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                    myCdm.UserOption_WavesSmallSv.SetAndNotify(0);

                    // After HideWaves the running flag is false, so the next press of either Waves
                    // button goes through StartWavesSoundgrid again.
                    myCdm.MainMenu.WavesSoundgridControl.HideWaves();
                }
                else
                {
                    // Waves is already running windowed, so it only switches to maximised and
                    // swaps which button shows as active.
                    btnRecallSafe_1C.Opacity = 1.0;
                    btnRecallSafe_2C.Opacity = 0.5;
                    myCdm.MainMenu.WavesSoundgridControl.ShowMaximizedWaves();
                    WavesFullScreen = true;

                    myCdm.UserOption_WavesLargeSv.SetAndNotify(1);
                    myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                }
            }
        }

        private void btnRecallSafe_2C_Click(object sender, RoutedEventArgs e)
        {
            SetWavesMinimised();
        }

        /// <summary>
        /// Mirror image of SetWavesMaximised for windowed mode. Not running starts Waves windowed,
        /// running maximised switches it to windowed, and running windowed hides it.
        /// </summary>
        public void SetWavesMinimised()
        {
            if (!IsWavesRunning)
            {
                btnRecallSafe_2C.Opacity = 1.0;
                btnRecallSafe_1C.Opacity = 0.5;
                IsWavesRunning = true;
                myCdm.MainMenu.WavesSoundgridControl.StartWavesSoundgrid();
                myCdm.MainMenu.WavesSoundgridControl.RestoreWaves();
                myCdm.MainMenu.WavesSoundgridControl.ShowWindowedWaves();
                WavesFullScreen = false;
                myCdm.UserOption_WavesSmallSv.SetAndNotify(1);
                myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
            }
            else
            {
                if (WavesFullScreen)
                {
                    btnRecallSafe_1C.Opacity = 0.5;
                    btnRecallSafe_2C.Opacity = 1.0;
                    // No start or restore is needed here, because IsWavesRunning shows Soundgrid
                    // is already running.
                    myCdm.MainMenu.WavesSoundgridControl.ShowWindowedWaves();
                    WavesFullScreen = false;

                    myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                    myCdm.UserOption_WavesSmallSv.SetAndNotify(1);
                }
                else
                {
                    btnRecallSafe_1C.Opacity = 0.5;
                    btnRecallSafe_2C.Opacity = 0.5;
                    IsWavesRunning = false;
                    WavesFullScreen = false;

                    // Hiding clears both flags and both user-option variables, which leaves the
                    // same state as before Waves was first started.
                    myCdm.MainMenu.WavesSoundgridControl.HideWaves();

                    myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                    myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                }
            }
        }

        /// <summary>
        /// Toggles PanelLock, which updatePage shows on 3A.
        /// </summary>
        private void btnRecallSafe_3A_Click(object sender, RoutedEventArgs e)
        {
            StateVars monitorFollowSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_PanelLock,
                out monitorFollowSv);

            // Any value other than 1 becomes 1, so a switch holding 2 turns on rather than off.
            if (((StateVarsSwitch) monitorFollowSv).Data == 1)
                ((StateVarsSwitch) monitorFollowSv).Data = 0;
            else
                ((StateVarsSwitch) monitorFollowSv).Data = 1;
            monitorFollowSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles AuxDim, which is shown on 1B, despite the local variable's name.
        /// </summary>
        private void btnRecallSafe_1B_Click(object sender, RoutedEventArgs e)
        {
            StateVars ArtistReturnMuteSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_AuxDim,
                out ArtistReturnMuteSv);

            if (((StateVarsSwitch) ArtistReturnMuteSv).Data == 1)
                ((StateVarsSwitch) ArtistReturnMuteSv).Data = 0;
            else
                ((StateVarsSwitch) ArtistReturnMuteSv).Data = 1;
            ArtistReturnMuteSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles the hardware monitor source switch shown on 4A.
        /// </summary>
        private void btnMonitorFollow_4A_Click(object sender, RoutedEventArgs e)
        {
            StateVars ManMonitorFollowSv;
            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_RecallSafe_Control_ManualDeviceListening_HardwareMonitorSource,
                out ManMonitorFollowSv);

            if (((StateVarsSwitch) ManMonitorFollowSv).Data == 1)
                ((StateVarsSwitch) ManMonitorFollowSv).Data = 0;
            else
                ((StateVarsSwitch) ManMonitorFollowSv).Data = 1;
            ManMonitorFollowSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles the manual monitor follow switch. Its button 4B is hidden by the constructor, so
        /// this handler only runs if that button is made visible.
        /// </summary>
        private void btnRecallSafe_4B_Click(object sender, RoutedEventArgs e)
        {
            StateVars manualMonitorFollowSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_ManualMonitorFollow_Toggle,
                out manualMonitorFollowSv);

            if (((StateVarsSwitch) manualMonitorFollowSv).Data == 1)
                ((StateVarsSwitch) manualMonitorFollowSv).Data = 0;
            else
                ((StateVarsSwitch) manualMonitorFollowSv).Data = 1;
            manualMonitorFollowSv.NotifySubscriber();
        }

        private void Launch_Surface_Options(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Toggles UseFaders, which updatePage shows on 1D.
        /// </summary>
        private void ShowFaderDisplay_Click(object sender, RoutedEventArgs e)
        {
            StateVars showFaderVarsSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_UseFaders,
                out showFaderVarsSv);

            if (((StateVarsSwitch) showFaderVarsSv).Data == 1)
                ((StateVarsSwitch) showFaderVarsSv).Data = 0;
            else
                ((StateVarsSwitch) showFaderVarsSv).Data = 1;
            showFaderVarsSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles the artist return mute switch, which the constructor hides on some console types
        /// along with its 2B button.
        /// </summary>
        private void btnRecallSafe_2B_Click(object sender, RoutedEventArgs e)
        {
            StateVars ArtistReturnMuteSv;
            myCdm.SvMap.TryGetValue(
                CentreSurfaceDeviceIDs.CentreSurfaceDevices_RecallSafe_Control_ManualDeviceListening_ArtistReturnMute_Toggle,
                out ArtistReturnMuteSv);

            if (((StateVarsSwitch) ArtistReturnMuteSv).Data == 1)
                ((StateVarsSwitch) ArtistReturnMuteSv).Data = 0;
            else
                ((StateVarsSwitch) ArtistReturnMuteSv).Data = 1;
            ArtistReturnMuteSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles A/B compare, which updatePage shows on 4C.
        /// </summary>
        private void btnRecallSafe_4C_Click(object sender, RoutedEventArgs e)
        {
            StateVars monitorFollowSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_AB_Compare, out monitorFollowSv);

            if (((StateVarsSwitch) monitorFollowSv).Data == 1)
                ((StateVarsSwitch) monitorFollowSv).Data = 0;
            else
                ((StateVarsSwitch) monitorFollowSv).Data = 1;
            monitorFollowSv.NotifySubscriber();
        }

        /// <summary>
        /// Steps the oscillator through 0, 1, 2, 3 and back to 0. Any unexpected value resets to 0.
        /// For example, Data 3 becomes 0, and updatePage then shows "Off" dimmed.
        /// </summary>
        private void btnRecallSafe_3B_Click(object sender, RoutedEventArgs e)
        {
            StateVars oscSourceSv;

            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_DeviceListening_OscGenSourceSwitch,
                out oscSourceSv);

            switch (((StateVarsSwitch) oscSourceSv).Data)
            {
                case 0:
                    ((StateVarsSwitch) oscSourceSv).Data = 1;
                    break;

                case 1:
                    ((StateVarsSwitch) oscSourceSv).Data = 2;
                    break;

                case 2:
                    ((StateVarsSwitch) oscSourceSv).Data = 3;
                    break;

                case 3:
                    ((StateVarsSwitch) oscSourceSv).Data = 0;
                    break;

                default:
                    ((StateVarsSwitch) oscSourceSv).Data = 0;
                    break;
            }
            // Notifies once after the new index is written, whichever case ran.
            oscSourceSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles fader acceleration, which updatePage shows on 3C.
        /// </summary>
        private void btnRecallSafe_3C_Click(object sender, RoutedEventArgs e)
        {
            StateVars fastFadersSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Fader_Acceleration, out fastFadersSv);

            if (((StateVarsSwitch) fastFadersSv).Data == 1)
                ((StateVarsSwitch) fastFadersSv).Data = 0;
            else
                ((StateVarsSwitch) fastFadersSv).Data = 1;
            fastFadersSv.NotifySubscriber();
        }

        /// <summary>
        /// Toggles the palm-rest fader LED switch. Unlike most handlers, it checks for null, so a
        /// missing ID does nothing instead of throwing.
        /// </summary>
        private void Click_FocusHightLights(object sender, RoutedEventArgs e)
        {
            StateVars monitorFollowSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Palm_Rests_Fader_LED,
                out monitorFollowSv);
            if (monitorFollowSv != null)
            {
                if (((StateVarsSwitch) monitorFollowSv).Data == 1)
                    ((StateVarsSwitch) monitorFollowSv).Data = 0;
                else
                    ((StateVarsSwitch) monitorFollowSv).Data = 1;
                monitorFollowSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Toggles Bus Focus On-and-Up with the same null check as the palm-rest handler.
        /// </summary>
        private void Click_BusFocus_OnAndUp(object sender, RoutedEventArgs e)
        {
            StateVars monitorFollowSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_BusFocus_OnAndUp,
                out monitorFollowSv);
            if (monitorFollowSv != null)
            {
                if (((StateVarsSwitch) monitorFollowSv).Data == 1)
                    ((StateVarsSwitch) monitorFollowSv).Data = 0;
                else
                    ((StateVarsSwitch) monitorFollowSv).Data = 1;
                monitorFollowSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Unlike the other toggles, this one tests for 0: 0 becomes 1 and any nonzero value
        /// becomes 0. For example, Data 2 becomes 0 and is logged as OFF.
        /// </summary>
        private void btnRecallSafe_4D_Click(object sender, RoutedEventArgs e)
        {
            StateVars autoBackupSv;
            myCdm.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CentreSurfaceDevices_Autobackup, out autoBackupSv);

            ((StateVarsSwitch) autoBackupSv).Data =
                (byte) (((StateVarsSwitch) autoBackupSv).Data == 0 ? 1 : 0);
            // Logs after the write, so the message shows the new state, and before
            // NotifySubscriber runs.
            Logger.Write(string.Format("AutoBackup switched: {0}",
                ((StateVarsSwitch) autoBackupSv).Data == 0 ? "OFF" : "ON"));
            autoBackupSv.NotifySubscriber();
        }

        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marks the key event as handled, so it is not routed further up the element tree.
            e.Handled = true;
            var key = e.Key;
        }
    }
}
