/*
 * Shows a borderless options window over the central screen, where each button either flips a
 * state variable in the shared CentreSurfaceDm's SvMap or drives the Waves SoundGrid window
 * through MainMenu.WavesSoundgridControl. Factory keeps a single window in a static field: the
 * first call builds it with the given model, and later calls reuse it and activate it. The
 * constructor sizes and places the window, and chooses which buttons the console type and Waves
 * availability allow. It then calls updatePage, which reads each state variable and dims a button
 * to half opacity when the value is zero. Toggle handlers store the new byte in the
 * StateVarsSwitch and then call NotifySubscriber, but they leave opacity to updatePage. The two
 * Waves buttons share a small state machine held in IsWavesRunning and WavesFullScreen, and mirror
 * it into the UserOption_WavesLargeSv and UserOption_WavesSmallSv variables.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using Galritra;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public partial class UserOptionsPage : Window, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Set on the first Factory call; every later Factory call returns this object rather than
        /// building a new window.
        /// </summary>
        private static UserOptionsPage instance;

        /// <summary>
        /// The model given at construction; each handler reads and writes state variables through
        /// its SvMap, and the Waves methods reach the Waves control through its MainMenu.
        /// </summary>
        private CentreSurfaceDm myCdm;

        /// <summary>
        /// Raised through NotifyPropertyChanged with the name of the property that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        #region Properties

        /// <summary>
        /// True from the moment either Waves button launches Waves until a press hides it again;
        /// while it is false, the next Waves press starts SoundGrid instead of switching views.
        /// </summary>
        public bool IsWavesRunning { get; set; }

        /// <summary>
        /// Only meaningful while IsWavesRunning is true: true means the maximised view is showing,
        /// false the windowed one; both hide paths reset it to false.
        /// </summary>
        public bool WavesFullScreen { get; set; }

        #endregion


        #region Public Methods

        #region Constructor

        public static UserOptionsPage Factory(int screenNumber, CentreSurfaceDm cdm)
        {

            // The window is built only on the first call, so the arguments of later calls are not
            // used and the window stays tied to the first model.
            if (instance == null)
            {
                instance = new UserOptionsPage(screenNumber, cdm);
            }
            // Activate runs on every call, so asking for the page again brings the existing window
            // to the front.
            instance.Activate();
            return (instance);
        }

        /// <summary>
        /// Reached only through Factory. InitializeComponent must run first so the named buttons
        /// and MetaContainer exist before they are sized or shown, and updatePage runs last so the
        /// opacities match the values already held in SvMap.
        /// </summary>
        private UserOptionsPage(int ScreenNumber, CentreSurfaceDm cdm)
        {

            InitializeComponent();

            // A new window always starts with Waves marked as not running, so the first Waves
            // press takes the launch path of SetWavesMaximised or SetWavesMinimised.
            IsWavesRunning = false;

            // The window fills the central screen; BaseObject supplies the size and App supplies
            // the top-left corner.
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;

            // MetaContainer sits below the notification bar. For example, with a 1080-high screen
            // and a 40-high bar, it is 1040 high with a 40 top margin, so its bottom lines up with
            // the window's bottom.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            // There is no title bar or resize border, and NoResize blocks resizing, so the window
            // keeps the size set above.
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            this.myCdm = cdm;
            // The model's CentralWindows collection now holds this window alongside the other
            // central-screen windows.
            this.myCdm.CentralWindows.Add(this);

           

            // These buttons are shown on every console type; the buttons further down depend on
            // the console type or on Waves being present.
            this.btnRecallSafe_1A.Visibility = Visibility.Visible; //Monitor Follows Console
            this.btnRecallSafe_2A.Visibility = Visibility.Visible; //Monitor follows AUX
            this.btnRecallSafe_3A.Visibility = Visibility.Visible; //Confidence
            this.btnRecallSafe_4A.Visibility = Visibility.Visible; //External monitor follows AUX

            this.btnRecallSafe_1B.Visibility = Visibility.Visible; //External monitor follows console

            this.btnRecallSafe_2B.Visibility = Visibility.Visible; // HF

            // The 3B button appears only when the console type is Surface. On other types it is
            // Hidden, which unlike Collapsed keeps its layout slot, so the grid of buttons does
            // not shift.
            if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.Surface)
            {
                btnRecallSafe_3B.Visibility = Visibility.Hidden; //the oscillator is only offered on the Surface device
            }
            else
            {
                btnRecallSafe_3B.Visibility = Visibility.Visible; // oscilator
            }

            this.btnRecallSafe_1D.Visibility = Visibility.Visible; //Fader lights off for dark surface'
            // 4B starts hidden on every console type, and the check below hides it again for the
            // listed types; nothing in the constructor makes it visible.
            this.btnRecallSafe_4B.Visibility = Visibility.Hidden; //Monitor follows console for lite surface'
            this.btnRecallSafe_2D.Visibility = Visibility.Visible;     //Enumerate Buses
            this.btnRecallSafe_3D.Visibility = Visibility.Visible;    //Focus Highlights
            this.btnRecallSafe_4D.Visibility = Visibility.Visible;        //Auto Backup

            // Tablet, Icon, and Surface with the model's ConsoleType equal to 3 all lose both 2B
            // and 4B. For example, a Surface console with ConsoleType 2 keeps 2B visible.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Tablet ||
                (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Surface  && (cdm.ConsoleType == 3)) || BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.Icon)
            {
                this.btnRecallSafe_2B.Visibility = Visibility.Hidden; // HF not supported    on this device silly
                this.btnRecallSafe_4B.Visibility = Visibility.Hidden; // Monitor follows console not supported
            }

            // TestForWaves decides whether the two Waves buttons are offered at all; when it
            // returns false, neither SetWavesMaximised nor SetWavesMinimised can be reached from
            // this page's buttons.
            if (this.myCdm.MainMenu.WavesSoundgridControl.TestForWaves())
            {
                this.btnRecallSafe_1C.Visibility = Visibility.Visible; //Waves    Max
                this.btnRecallSafe_2C.Visibility = Visibility.Visible; //Waves    Min
            }
            else
            {
                this.btnRecallSafe_1C.Visibility = Visibility.Hidden; //Waves    Max
                this.btnRecallSafe_2C.Visibility = Visibility.Hidden; //Waves    Min
            }

            this.btnRecallSafe_3C.Visibility = Visibility.Visible; //Desk Mount              
            this.btnRecallSafe_4C.Visibility = Visibility.Visible; //Show Status Bar

            // Sets every switch button's opacity from its stored value before the constructor
            // returns.
            this.updatePage();
        }
        #endregion

        #region Notify Property Changed
        /// <summary>
        /// Notify listeners that the named property has changed
        /// </summary>
        /// <param name="PropertyName">the name of the property that has  changed</param>
        private void NotifyPropertyChanged(String PropertyName)
        {

            // With no subscribers the event is null, so this check skips the call instead of
            // invoking a null delegate.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }

        }
        #endregion

        #region Recall Safe Events
        /// <summary>
        /// Monitor Follows Console Button-On and Off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_1A_Click(object sender, RoutedEventArgs e)
        {
            // Most handlers below share this toggle: look up the switch by id, flip it, then
            // notify. A value of exactly 1 becomes 0 and any other value becomes 1, so a stray 2
            // is switched on, not off.
            StateVars sv;
            // The id has to be in SvMap and hold a StateVarsSwitch, because the result is cast
            // with no type or null check.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MonitorFollowsConsole_1A, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            // Data is written before NotifySubscriber, so subscribers read the new value; this
            // page's opacity is left to updatePage.
            sv.NotifySubscriber();

        }
        /// <summary>
        /// Monitor Follows Aux-On and Off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_2A_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle as 1A, on the MonitorFollowsAUX_2A switch, which updatePage shows on
            // btnRecallSafe_2A.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MonitorFollowsAUX_2A, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();

        }

        /// <summary>
        /// Reads each switch from SvMap and sets its button to opacity 1.0 when the value is
        /// nonzero and 0.5 when it is zero. For example, a Confidence_3A value of 1 gives
        /// btnRecallSafe_3A full opacity. Visibility is not touched here, so hidden buttons still
        /// get an opacity. The two Waves buttons are not set here; their opacity comes from
        /// SetWavesMaximised and SetWavesMinimised.
        /// </summary>
        public void updatePage()
        {
            // One local is reused for every lookup, and each TryGetValue overwrites it before it
            // is read.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MonitorFollowsConsole_1A, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_1A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.MonitorFollowsAUX_2A, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_2A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Confidence_3A, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_3A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3A.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.EnablehighlightsBus_3D, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_3D.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3D.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.EnumerateBuses_2D, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_2D.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2D.Opacity = 0.5;
            }


            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_Console_1B, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_1B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1B.Opacity = 0.5;
            }

            // External_Monitor_Follows_AUX_2B drives button 4A, not 2B; btnMonitorFollow_4A_Click
            // toggles the same id, so the button and its switch stay paired.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_AUX_2B, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_4A.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_4A.Opacity = 0.5;
            }

            // External_Monitor_3B is shown on 4B, the same switch that btnRecallSafe_4B_Click
            // toggles.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_3B, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_4B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_4B.Opacity = 0.5;
            }

            // HF_3B is shown on 2B, matching the id that btnRecallSafe_2B_Click toggles.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.HF_3B, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_2B.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_2B.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.StatusBarButton_4C, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_4C.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_4C.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Desk_3C, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_3C.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_3C.Opacity = 0.5;
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.FadersOff_1D, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_1D.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_1D.Opacity = 0.5;
            }

            // The oscillator switch holds a mode rather than on or off: 0 is off, and 1, 2 and 3
            // choose the label text below.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Oscilator_3B, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_3B.Opacity = 1.0;
                // A nonzero value outside 1 to 3 still gets full opacity, but the button keeps
                // whatever label it already had.
                switch (((StateVarsSwitch)sv).Data)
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
                ;
            }
            else
            {
                // Zero dims the button and sets the Off label, so the text returns to Off whenever
                // the stored mode is 0.
                btnRecallSafe_3B.Opacity = 0.5;
                btnRecallSafe_3B.Content = " Oscillator\n     Off";
            }

            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.AutoBackup_4D, out sv);
            if (((StateVarsSwitch)sv).Data != 0)
            {
                btnRecallSafe_4D.Opacity = 1.0;
            }
            else
            {
                btnRecallSafe_4D.Opacity = 0.5;
            }
        }

        /// <summary>
        /// Hands the press to SetWavesMaximised, which is public and can also be called directly.
        /// </summary>
        void btnRecallSafe_1C_Click(object sender, RoutedEventArgs e)
        {
            SetWavesMaximised();
        }

        /// <summary>
        /// Behaves exactly like pressing the minimise button, including hiding Waves when it is
        /// already running windowed.
        /// </summary>
        public void LaunchWavesSmall()
        {
            SetWavesMinimised();
        }


        /// <summary>
        /// There are three cases, chosen from IsWavesRunning and WavesFullScreen. If Waves is not
        /// running, it starts and shows maximised. If it is running maximised, it is hidden and
        /// both flags clear. If it is running windowed, it switches to maximised. So two presses
        /// from a stopped state launch Waves and then hide it.
        /// </summary>
        public void SetWavesMaximised()
        {
            if (IsWavesRunning == false) // Waves isn't running, launch it
            {
                this.btnRecallSafe_1C.Opacity = 1;
                this.IsWavesRunning = true;
                this.myCdm.MainMenu.WavesSoundgridControl.StartWavesSoundgrid();
                this.myCdm.MainMenu.WavesSoundgridControl.RestoreWaves();
                this.myCdm.MainMenu.WavesSoundgridControl.ShowMaximizedWaves();
                // The large and small option variables stay mutually exclusive: the showing view
                // is set to 1 and the other to 0, and both are 0 once Waves is hidden.
                this.myCdm.UserOption_WavesLargeSv.SetAndNotify(1);
                this.myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                this.WavesFullScreen = true;
            }
            else
            {
                // waves is running - see if it is full screen
                if (WavesFullScreen == true) // full screen - hide it
                {
                    // Hiding dims both buttons and clears both flags, so the next press on either
                    // Waves button takes the launch path and calls StartWavesSoundgrid again.
                    this.btnRecallSafe_1C.Opacity = 0.5;
                    this.btnRecallSafe_2C.Opacity = 0.5;
                    this.IsWavesRunning = false;
                    this.WavesFullScreen = false;
                    this.myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                    this.myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                    this.myCdm.MainMenu.WavesSoundgridControl.HideWaves();
                }
                else  // minimised, turn to maximised
                {
                    // Waves keeps running here and only the view changes, so StartWavesSoundgrid
                    // and RestoreWaves are not called again.
                    this.btnRecallSafe_1C.Opacity = 1;
                    this.btnRecallSafe_2C.Opacity = 0.5;
                    this.myCdm.MainMenu.WavesSoundgridControl.ShowMaximizedWaves();
                    this.WavesFullScreen = true;
                    this.myCdm.UserOption_WavesLargeSv.SetAndNotify(1);
                    this.myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                }
            }
        }

        void btnRecallSafe_2C_Click(object sender, RoutedEventArgs e)
        {
            SetWavesMinimised();
        }

        /// <summary>
        /// Mirror of SetWavesMaximised for the windowed view. If Waves is not running, it launches
        /// windowed. If it is running maximised, it switches to windowed. If it is running
        /// windowed, it is hidden.
        /// </summary>
        public void SetWavesMinimised()
        {
            if (this.IsWavesRunning == false) // Waves isn't running, launch it
            {

                // Lights the minimise button and dims the maximise button to show which view is
                // active.
                this.btnRecallSafe_2C.Opacity = 1;
                this.btnRecallSafe_1C.Opacity = 0.5;
                this.IsWavesRunning = true;
                this.myCdm.MainMenu.WavesSoundgridControl.StartWavesSoundgrid();
                this.myCdm.MainMenu.WavesSoundgridControl.RestoreWaves();
                this.myCdm.MainMenu.WavesSoundgridControl.ShowWindowedWaves();
                this.WavesFullScreen = false;
                this.myCdm.UserOption_WavesSmallSv.SetAndNotify(1);
                this.myCdm.UserOption_WavesLargeSv.SetAndNotify(0);

            }
            else
            {
                // waves is running - see if it is full screen
                if (this.WavesFullScreen == true) // full screen - turn to minimised
                {
                    this.btnRecallSafe_1C.Opacity = 0.5;
                    this.btnRecallSafe_2C.Opacity = 1;
                    // Only the view changes; Waves stays running and IsWavesRunning stays true.
                    this.myCdm.MainMenu.WavesSoundgridControl.ShowWindowedWaves();
                    this.WavesFullScreen = false;
                    this.myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                    this.myCdm.UserOption_WavesSmallSv.SetAndNotify(1);
                }
                else  // minimised, hide it
                {
                    this.btnRecallSafe_1C.Opacity = 0.5;
                    this.btnRecallSafe_2C.Opacity = 0.5;
                    // Clearing IsWavesRunning sends the next Waves press back through
                    // StartWavesSoundgrid.
                    this.IsWavesRunning = false;
                    this.WavesFullScreen = false;
                    this.myCdm.MainMenu.WavesSoundgridControl.HideWaves();
                    this.myCdm.UserOption_WavesSmallSv.SetAndNotify(0);
                    this.myCdm.UserOption_WavesLargeSv.SetAndNotify(0);
                }
            }
        }
        /// <summary>
        /// Confidence button -- turns on the confidence feed to the headphones.    
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_3A_Click(object sender, RoutedEventArgs e)
        {
            // Same exact-1 toggle as the other switches, on Confidence_3A; updatePage shows the
            // value on 3A.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Confidence_3A, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        /// <summary>
        /// External monitor follows console
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_1B_Click(object sender, RoutedEventArgs e)
        {
            // Toggles External_Monitor_Follows_Console_1B, which updatePage maps to button 1B.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_Console_1B, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();

        }
        /// <summary>
        /// External monitor follows AUX
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnMonitorFollow_4A_Click(object sender, RoutedEventArgs e)
        {
            // Flips the switch that updatePage shows on 4A, so this handler and that opacity refer
            // to the same id.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_Follows_AUX_2B, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Monitor follows console
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_4B_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // External_Monitor_3B, which updatePage reflects on 4B.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.External_Monitor_3B, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        void Launch_Surface_Options(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// High pass filter engage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_2B_Click(object sender, RoutedEventArgs e)
        {
            // Toggles HF_3B, which updatePage reflects on 2B; the constructor hides 2B on Tablet,
            // Icon and Surface with ConsoleType 3.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.HF_3B, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        void btnRecallSafe_4C_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // StatusBarButton_4C follows the usual rule that only an exact 1 turns it off.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.StatusBarButton_4C, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Oscillator - steps through off, 100Hz, 1kHz and 10kHz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_3B_Click(object sender, RoutedEventArgs e)
        {
            // Each press advances the mode by one step: 0 to 1, 1 to 2, 2 to 3, and 3 back to 0,
            // which matches the labels updatePage sets.
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Oscilator_3B, out sv);

            switch ((((StateVarsSwitch)sv).Data))
            {
                case 0:
                    ((StateVarsSwitch)sv).Data = (byte)1;
                    break;
                case 1:
                    ((StateVarsSwitch)sv).Data = (byte)2;
                    break;
                case 2:
                    ((StateVarsSwitch)sv).Data = (byte)3;
                    break;
                case 3:
                    ((StateVarsSwitch)sv).Data = (byte)0;
                    break;
                // Any value outside 0 to 3 resets to off, so one press returns the cycle to a
                // known start.
                default:
                    ((StateVarsSwitch)sv).Data = (byte)0;
                    break;
            }
            ;
            // Subscribers are told once, after the new mode has been stored.
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Desk mount
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnRecallSafe_3C_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // Toggles Desk_3C, which updatePage shows on 3C.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.Desk_3C, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();

        }

        /// <summary>
        /// Faders off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ShowFaderDisplay_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // Toggles FadersOff_1D, which updatePage shows on 1D.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.FadersOff_1D, out sv);

            if ((((StateVarsSwitch)sv).Data) == 1)
            {
                ((StateVarsSwitch)sv).Data = (byte)0;
            }
            else
            {
                ((StateVarsSwitch)sv).Data = (byte)1;
            }
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Focus Highlights
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Click_FocusHightLights(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.EnablehighlightsBus_3D, out sv);
            // If SvMap has no entry for this id, TryGetValue leaves sv null and the press does
            // nothing; this handler and Click_BusFocus_OnAndUp are the only ones with this check.
            if (sv != null)
            {
                if ((((StateVarsSwitch)sv).Data) == 1)
                {
                    ((StateVarsSwitch)sv).Data = (byte)0;
                }
                else
                {
                    ((StateVarsSwitch)sv).Data = (byte)1;
                }
                sv.NotifySubscriber();
            }
        }

        /// <summary>
        /// Enumerate Buses
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Click_BusFocus_OnAndUp(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.EnumerateBuses_2D, out sv);
            // Same null guard as Click_FocusHightLights: a missing EnumerateBuses_2D entry turns
            // the press into a no-op.
            if (sv != null)
            {
                if ((((StateVarsSwitch)sv).Data) == 1)
                {
                    ((StateVarsSwitch)sv).Data = (byte)0;
                }
                else
                {
                    ((StateVarsSwitch)sv).Data = (byte)1;
                }
                sv.NotifySubscriber();
            }
        }

        void btnRecallSafe_4D_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // Unlike the other toggles, this one tests for nonzero, so 1 and 2 alike turn off and
            // only 0 turns on.
            myCdm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.AutoBackup_4D, out sv);

            ((StateVarsSwitch)sv).Data = (byte)(((StateVarsSwitch)sv).Data != 0 ? 0 : 1);
            // The log line is written after the new value is stored, so it reports the state just
            // set: Data 0 logs OFF, and any other value logs ON.
            Logger.Write(String.Format("AutoBackup switched: {0}", ((StateVarsSwitch)sv).Data == 0 ? "OFF" : "ON"));
            // Notification comes after logging, so the log entry appears even if a subscriber
            // throws.
            sv.NotifySubscriber();
        }

        /// <summary>
        /// Swallows key strokes on this page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // don't bubble the key event
            e.Handled = true;
        }

        #endregion
        #endregion



    };

}
