/*
 * Shows a borderless panel of toggle buttons that fills the central screen. Each button flips one
 * switch state variable held in the CentreSurfaceDm's SvMap. Factory creates a single shared
 * window, which sizes and places itself from BaseObject and App values, registers in the model's
 * CentralWindows list and sets each button's opacity through updatePage. Each click handler looks
 * up its variable, flips Data between 0 and 1 and calls NotifySubscriber, and updatePage reads the
 * same variables back to dim or brighten the buttons. Rows A, B and C map to the Edisc, Lane and
 * LSFD/CSM variables.
 */
using Galritra;
using Galritra.Objects;
using Etype_CentreSurface;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for RecallSafeWindow.xaml
    /// </summary>
    public partial class RecallSafeWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Name sent with PropertyChanged for ResetProgress; it must match the property name
        /// exactly or bindings to ResetProgress will not refresh.
        /// </summary>
        private const string STR_ResetProgress = "ResetProgress";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared window returned by Factory; nothing in this class clears it, so every later
        /// Factory call gets the same window.
        /// </summary>
        private static RecallSafeWindow instance = null;
        /// <summary>
        /// Model that supplies the SvMap state variables and the CentralWindows list; it is set
        /// once, in the constructor.
        /// </summary>
        private CentreSurfaceDm myCdm;
        private bool resetProgress;

        public bool UserResetPressed;

        /// <summary>
        /// Private so windows are made only through Factory. Sizes the window to the central screen
        /// and the content area to the space below the notification bar: for example, a screen
        /// height of 720 and a bar of 40 give MetaContainer a height of 680 and a top margin of 40.
        /// </summary>
        private RecallSafeWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            // The int cast drops any fraction of the screen height before the bar height is
            // subtracted.
            MetaContainer.Height = (int)BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            // Raises PropertyChanged, but no handler can be attached yet while the constructor is
            // running.
            ResetProgress = false;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            myCdm = cdm;
            // Registers this window in the model's CentralWindows list, so the model holds a
            // reference to it.
            myCdm.CentralWindows.Add(this);
            btnRecallSafe_1A.Visibility = Visibility.Visible;
            btnRecallSafe_2A.Visibility = Visibility.Visible;
            btnRecallSafe_3A.Visibility = Visibility.Visible;
            // Only the first three buttons of each row are shown; Collapsed also removes the
            // fourth from layout, so it takes no space.
            btnRecallSafe_4A.Visibility = Visibility.Collapsed;

            btnRecallSafe_1B.Visibility = Visibility.Visible;
            btnRecallSafe_2B.Visibility = Visibility.Visible;
            btnRecallSafe_3B.Visibility = Visibility.Visible;
            btnRecallSafe_4B.Visibility = Visibility.Collapsed;

            btnRecallSafe_1C.Visibility = Visibility.Visible;
            btnRecallSafe_2C.Visibility = Visibility.Visible;
            btnRecallSafe_3C.Visibility = Visibility.Visible;
            btnRecallSafe_4C.Visibility = Visibility.Collapsed;

            // Sets opacity from the current variable values before the window is shown, so the
            // buttons match the state when it opens.
            updatePage();
        }

        /// <summary>
        /// Builds the window on the first call and returns that same window afterwards; the
        /// screenNumber and cdm of later calls have no effect. Activate runs on every call,
        /// bringing the window to the front.
        /// </summary>
        public static RecallSafeWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new RecallSafeWindow(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

        /// <summary>
        /// Callers can only read it; the private setter raises PropertyChanged so bound elements
        /// refresh.
        /// </summary>
        public bool ResetProgress
        {
            get => resetProgress;
            private set
            {
                resetProgress = value;
                NotifyPropertyChanged(STR_ResetProgress);
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// Toggles Edisc0: a Data of 1 becomes 0, and any other value, including 0 or 2, becomes 1.
        /// This handler does not call updatePage, so the button's opacity changes only when
        /// updatePage next runs.
        /// </summary>
        private void btnRecallSafe_1A_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc0, out value);
            // The cast requires the entry stored under this ID to be a StateVarsSwitch.
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            // Runs only after Data is written, so subscribers see the new value.
            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle as btnRecallSafe_1A_Click, applied to Edisc1.
        /// </summary>
        private void btnRecallSafe_2A_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc1, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle, applied to Edisc2.
        /// </summary>
        private void btnRecallSafe_3A_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc2, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        private void btnRecallSafe_4A_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Same toggle, applied to Lane0.
        /// </summary>
        private void btnRecallSafe_1B_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane0, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle, applied to Lane1.
        /// </summary>
        private void btnRecallSafe_2B_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane1, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle, applied to Lane2.
        /// </summary>
        private void btnRecallSafe_3B_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane2, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle, applied to LSFD0.
        /// </summary>
        private void btnRecallSafe_1C_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD0, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Same toggle, applied to LSFD1.
        /// </summary>
        private void btnRecallSafe_2C_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD1, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Sets each button from its variable: any nonzero Data gives full opacity and zero gives
        /// half. A Data of 2, which the click handlers would turn into 1, therefore already shows
        /// as on. This is the only place in the class where button opacity is set, and it is public
        /// so that other code can refresh the page.
        /// </summary>
        public void updatePage()
        {
            // One local is reused for every lookup; each TryGetValue overwrites it with the next
            // variable.
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc0, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_1A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc1, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_2A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Edisc2, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_3A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane0, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_1B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1B.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane1, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_2B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2B.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_Lane2, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_3B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3B.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD0, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_1C.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1C.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_LSFD1, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_2C.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2C.Opacity = 0.5;
            }

            // Button 3C reflects the CSM variable, the same one its click handler toggles, not an
            // LSFD entry like the other row C buttons.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_CSM, out value);
            if (((StateVarsSwitch)value).Data != (byte)0)
            {
                btnRecallSafe_3C.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3C.Opacity = 0.5;
            }
        }

        /// <summary>
        /// Same toggle as the other handlers, applied to CSM.
        /// </summary>
        private void btnRecallSafe_3C_Click(object sender, RoutedEventArgs e)
        {
            StateVars value;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.STATEVAR_ID_CSM, out value);
            if (((StateVarsSwitch)value).Data == (byte)1)
            {
                ((StateVarsSwitch)value).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)value).Data = (byte)1;
            }

            value.NotifySubscriber();
        }

        /// <summary>
        /// Marks each key event it receives as handled, so the event is not passed on to further
        /// handlers along its route.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }
    }
}
