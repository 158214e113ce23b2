/*
 * Shows a full-screen page of recall-safe toggle buttons on the central screen, each tied to a
 * switch state variable in the shared CentreSurfaceDm map. Factory creates the single window on
 * first use and activates it on every call. The constructor sizes and places the window, registers
 * it with the data model's CentralWindows list, and calls updatePage to set the first look. Each
 * click handler flips its switch between 0x00 and 0x01 and publishes it with NotifySubscriber,
 * while updatePage reads all nine switches back and dims every button whose switch is zero. The
 * 4A, 4B and 4C buttons start hidden.
 */
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using GalritraAppLib;
using SharedResources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for RecallSafeWindow.xaml
    /// </summary>
    public partial class RecallSafeWindow : Window, INotifyPropertyChanged
    {
        public bool UserResetPressed;
        private const string STR_ResetProgress = "ResetProgress";

        /// <summary>
        /// Data model passed to the first Factory call; every click handler and updatePage look up
        /// their switches in its SvMap.
        /// </summary>
        private CentreSurfaceDm myCdm;
        /// <summary>
        /// Once set, Factory keeps returning this window, so the screenNumber and cdm passed on
        /// later calls are ignored.
        /// </summary>
        private static RecallSafeWindow instance;
        private bool resetProgress;

        private RecallSafeWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            Height = (double)BaseObject.CentralScrenHeight;
            Width = (double)BaseObject.CentralScreenWidth;
            // The content area is the screen height minus the notification bar, and its top margin
            // pushes it down by the bar's height, so it fills the space under the bar; with a 1080
            // screen and a 60 bar it is 1020 high and starts at 60.
            MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
 
            // Goes through the property setter, so PropertyChanged is raised for ResetProgress
            // even though the field is already false.
            ResetProgress = false;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            this.myCdm = cdm;
            // Registers the window with the data model's CentralWindows collection; since the
            // constructor is private and only Factory's first call reaches it, this happens once.
            myCdm.CentralWindows.Add(this);

            btnRecallSafe_1A.Visibility = Visibility.Visible;
            btnRecallSafe_2A.Visibility = Visibility.Visible;
            btnRecallSafe_3A.Visibility = Visibility.Visible;
            // Hidden, not Collapsed, so the 4A, 4B and 4C buttons keep their space in the layout.
            btnRecallSafe_4A.Visibility = Visibility.Hidden;

            btnRecallSafe_1B.Visibility = Visibility.Visible;
            btnRecallSafe_2B.Visibility = Visibility.Visible;
            btnRecallSafe_3B.Visibility = Visibility.Visible;
            btnRecallSafe_4B.Visibility = Visibility.Hidden;

            btnRecallSafe_1C.Visibility = Visibility.Visible;
            btnRecallSafe_2C.Visibility = Visibility.Visible;
            btnRecallSafe_3C.Visibility = Visibility.Visible;
            btnRecallSafe_4C.Visibility = Visibility.Hidden;

            // Sets every button's opacity from the current switch values before the window is
            // first shown.
            updatePage();
        }

        public static RecallSafeWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // The window is built only when no instance exists yet.
            if (instance == null)
            {
                instance = new RecallSafeWindow(screenNumber, cdm);
            }
            // Activate is called for both a new window and a reused one.
            instance.Activate();

            return instance;
        }

        /// <summary>
        /// Can only be set inside the class; each set raises PropertyChanged with
        /// STR_ResetProgress, so that string must match the property name for bindings to refresh.
        /// </summary>
        public bool ResetProgress
        {
            get
            {
                return resetProgress;
            }
            private set
            {
                resetProgress = value;
                NotifyPropertyChanged(STR_ResetProgress);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; with none attached the call does
        /// nothing.
        /// </summary>
        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        private void btnRecallSafe_1A_Click(object sender, RoutedEventArgs e)
        {
            // The map must hold RecallSafe1A as a StateVarsSwitch. A missing id leaves sv null,
            // and the next line throws NullReferenceException. An entry of another type throws
            // InvalidCastException.
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1A, out StateVars sv);
            // Only exactly 0x01 counts as on here, so any other value, for example 0x02, is
            // switched to 0x01 rather than to 0x00.
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe2A switch, with the same map preconditions.
        /// </summary>
        private void btnRecallSafe_2A_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2A, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe3A switch.
        /// </summary>
        private void btnRecallSafe_3A_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3A, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Returns at once, so a click on 4A changes no state; the button is hidden in the
        /// constructor.
        /// </summary>
        private void btnRecallSafe_4A_Click(object sender, RoutedEventArgs e)
        {
            return;
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe1B switch.
        /// </summary>
        private void btnRecallSafe_1B_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1B, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe2B switch.
        /// </summary>
        private void btnRecallSafe_2B_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2B, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe3B switch.
        /// </summary>
        private void btnRecallSafe_3B_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3B, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe1C switch.
        /// </summary>
        private void btnRecallSafe_1C_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1C, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe2C switch.
        /// </summary>
        private void btnRecallSafe_2C_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2C, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }
        /// <summary>
        /// Gives each of the nine buttons full opacity when its switch Data is non-zero and half
        /// opacity when it is zero. Unlike the click handlers, any non-zero value such as 0x02
        /// counts as on here. It changes only opacity and has the same missing-id and cast
        /// preconditions as the handlers.
        /// </summary>
        public void updatePage()
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1A, out StateVars sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_1A.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_1A.Opacity = 0.5f;
            }

            // The same sv variable is reused for each later lookup, so each block must fetch its
            // own id before reading Data.
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2A, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_2A.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_2A.Opacity = 0.5f;
            }
            

            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3A, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_3A.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_3A.Opacity = 0.5f;
            }
           


            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1B, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_1B.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_1B.Opacity = 0.5f;
            }

            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2B, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_2B.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_2B.Opacity = 0.5f;
            }

            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3B, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_3B.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_3B.Opacity = 0.5f;
            }

            // The C row follows the same rule: 1C, 2C and 3C are read and dimmed the same way.
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe1C, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_1C.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_1C.Opacity = 0.5f;
            }

            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe2C, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_2C.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_2C.Opacity = 0.5f;
            }

            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3C, out sv);
            if (((StateVarsSwitch)sv).Data != 0x00) // - Button is on
            {
                btnRecallSafe_3C.Opacity = 1.0f;
            }
            else
            {
                btnRecallSafe_3C.Opacity = 0.5f;
            }
        }

        /// <summary>
        /// Same toggle as 1A, applied to the RecallSafe3C switch; it sits after updatePage but
        /// works like the other handlers.
        /// </summary>
        private void btnRecallSafe_3C_Click(object sender, RoutedEventArgs e)
        {
            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RecallSafe3C, out StateVars sv);
            if (((StateVarsSwitch)sv).Data == 0x01) // - Light is on
            {
                ((StateVarsSwitch)sv).Data = 0x00; // turn off
            }
            else
            {
                ((StateVarsSwitch)sv).Data = 0x01; // turn on
            }
            // Send local message to set value
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Marks every key event as handled, so no key passes on to further handlers; NumLock and
        /// every other key reach the same break.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Low level key pressed handler
            e.Handled = true;
            switch (e.Key)
            {
                case Key.NumLock:
                 
                default:
                    break;
            }
        }
    }
}
