/*
 * This is the code-behind for a talkback settings window that fills the central screen and relays
 * its controls to the surface device model as hardware events. When a toggle button is pressed or
 * released, a one-byte payload of 1 or 0 goes through ProcessGuiMessage, which picks the event id
 * from the button's Name. When a slider moves, its value goes out as a two-byte low-byte-first
 * payload. State coming back goes the other way: updatePageButtons and updatePageLabels take a
 * state variable id and set the matching dependency property. Factory keeps a single shared
 * window.
 */
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using SharedResources;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public partial class TalkBackSettings
    {
        #region Main

        /// <summary>
        /// Device model given at construction. Only BusesSetupbtn_Click reads it; the button and
        /// slider handlers fetch MainWindow.ClientThread.SurfaceDM on every event instead.
        /// </summary>
        private CentreSurfaceDm MyCDm;

        ///<summary>
        /// Constructor. Creates the Window.
        ///</summary>
        public TalkBackSettings(int screenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            MyCDm = cdm;

            // The window covers the whole central screen, while MetaContainer is shortened by the
            // notification bar height and pushed down by the same amount. For example, a screen
            // height of 800 with a 40 bar gives a 760-high container with a top margin of 40, so
            // the content sits just below the bar.
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            // Every construction registers the window in the device model's CentralWindows list;
            // going through Factory means this happens once.
            cdm.CentralWindows.Add(this);
         }

        /// <summary>
        /// Shared window returned by Factory; it is set on the first call and never cleared here.
        /// </summary>
        private static TalkBackSettings instance;
        /// <summary>
        /// Only the first call builds the window, so screenNumber and cdm on later calls have no
        /// effect; every call brings the existing window to the front with Activate.
        /// </summary>
        public static TalkBackSettings Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new TalkBackSettings(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

		#endregion
        #region Buttons

        /// <summary>
        /// A mouse press sends 1 for the pressed button. A null event argument skips everything.
        /// Any exception, including a failed cast of sender or SurfaceDM, is logged and swallowed,
        /// and e.Handled stays false in that case.
        /// </summary>
        private void TBDown(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                // This starts at the enum's default value and is passed to ProcessGuiMessage
                // unchanged when the button name matches none of the known names.
                var encoderHardwareId = new BaseObject.HardwareEventIds();
                CentreSurfaceDm surfaceDm;
                var dataBlock = new byte[1];
                try
                {
                    surfaceDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    dataBlock[0] = 1;
                    encoderHardwareId = ProcessGuiMessage(encoderHardwareId, surfaceDm, dataBlock, ((ToggleButton)sender).Name);
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                }
            }
        }

        /// <summary>
        /// This is the release counterpart of TBDown and sends 0 instead of 1; it logs failures in
        /// a shorter format under the process name.
        /// </summary>
        private void TBUp(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                var encoderHardwareId = new BaseObject.HardwareEventIds();
                CentreSurfaceDm surfaceDm;
                var dataBlock = new byte[1];
                try
                {
                    surfaceDm = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                    dataBlock[0] = 0;
                    encoderHardwareId = ProcessGuiMessage(encoderHardwareId, surfaceDm, dataBlock, ((ToggleButton)sender).Name);
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Exception {0}", ex), ClassSettings.Default.ProcessName);
                }
            }
        }

        /// <summary>
        /// Button names are compared exactly and case-sensitively, and the first match sets the
        /// event id. With no match, the event is still sent, carrying whatever id the caller passed
        /// in. The method returns the id that was sent.
        /// </summary>
        BaseObject.HardwareEventIds ProcessGuiMessage(BaseObject.HardwareEventIds EncoderHardwareID, CentreSurfaceDm sDm, byte[] DataBlock, string ButtonName)
        {
            if (ButtonName == "TalktoBus")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.TalkBackToBus;
            }
            else if (ButtonName == "TalktoBuses")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.TalkBackToBuses;
            }
            else if (ButtonName == "Talkbackenable")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.TalkBackButton;
            }
            else if (ButtonName == "ExtTBMon")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Monitor_SW;
            }
            else if (ButtonName == "ExtTBPhones")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Phones_SW;
            }
            else if (ButtonName == "TBtoPhones")
            {
                EncoderHardwareID = BaseObject.HardwareEventIds.TalkBackToPhones;
            }

            // This runs for every button name, whether or not it matched.
            sDm.HardwareEventFunction(DataBlock, EncoderHardwareID);
            return EncoderHardwareID;
        }

        /// <summary>
        /// Opens the talkback setup window, driven by the TalkBackSetupWndOpen switch in the device
        /// model's state map. There is no try/catch here, so a missing map entry leaves the
        /// variable null and reading Data throws out of the click handler.
        /// </summary>
        private void BusesSetupbtn_Click(object sender, RoutedEventArgs e)
        {
            StateVars SvTalkBackSetupWndOpen;
            MyCDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.TalkBackSetupWndOpen, out SvTalkBackSetupWndOpen);
            int WindowOpen = ((StateVarsSwitch)SvTalkBackSetupWndOpen).Data;
            // A value of 0 or anything above 1 resets the switch to 0, then shows and slides in
            // the setup window; for example, Data 2 is reset and the window opens. A value of
            // exactly 1 only notifies subscribers. Negative values match neither branch and do
            // nothing.
            if (WindowOpen == 0 || WindowOpen > 1)
            {
                ((StateVarsSwitch)SvTalkBackSetupWndOpen).Data = 0;
                // The setup window receives the same switch object that was just reset, before
                // subscribers are notified.
                MyCDm.TalkBackSetupWnd.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)SvTalkBackSetupWndOpen;
                SvTalkBackSetupWndOpen.NotifySubscriber();
                MyCDm.TalkBackSetupWnd.Show();
                // With only a target of 0 and a 0.2 second duration, the animation moves Top from
                // its current value up to the top of the screen.
                var animation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(.2)));
                MyCDm.TalkBackSetupWnd.BeginAnimation(TopProperty, animation);
                MyCDm.TalkBackSetupWnd.Activate();
            }
            else if (WindowOpen == 1)
            {
                SvTalkBackSetupWndOpen.NotifySubscriber();
            }
        }

        #endregion
        #region Sliders

        /// <summary>
        /// Sends the talkback level slider as a hardware event. The value is truncated to an
        /// unsigned 16-bit number and split into a low byte followed by a high byte; for example,
        /// 300.7 becomes 300 = 0x012C, which is sent as {0x2C, 0x01}.
        /// </summary>
        private void TBLevel_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = (Slider)sender;
            BaseObject.HardwareEventIds EncoderHardwareID = BaseObject.HardwareEventIds.Hardware_Talkback_level;

            try
            {
                var surfaceDM = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                //vals for slider
                byte[] dataBlock = new byte[2];
                ushort values = (ushort)Sld.Value;
                dataBlock[0] = (byte)(values & 0x00ff);
                dataBlock[1] = (byte)((values & 0xff00) >> 8);
                // This overload also takes a name string, unlike the two-argument call made by
                // ProcessGuiMessage.
                surfaceDM.HardwareEventFunction("Talkback_level", dataBlock, EncoderHardwareID);

            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in TBlevel");
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }

        }
        /// <summary>
        /// This uses the same truncate-and-split encoding as TBLevel_Changed, with the external
        /// talkback trim event id and name.
        /// </summary>
        private void ExtTBTrim_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var Sld = (Slider)sender;
            BaseObject.HardwareEventIds EncoderHardwareID = BaseObject.HardwareEventIds.ExternalTalkbackTrimSet;
            try
            {
                var surfaceDM = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                //vals for slider
                byte[] dataBlock = new byte[2];
                ushort values = (ushort)Sld.Value;
                dataBlock[0] = (byte)(values & 0x00ff);
                dataBlock[1] = (byte)((values & 0xff00) >> 8);
                surfaceDM.HardwareEventFunction("Ext_TB_Trim", dataBlock, EncoderHardwareID);
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in TBlevel");
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// This uses the same encoding again, for the talkback-to-phones trim.
        /// </summary>
        private void PhonesTrim_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider Sld = (Slider)sender;
            BaseObject.HardwareEventIds EncoderHardwareID = BaseObject.HardwareEventIds.TalkBackToPhonesTrimSet;
            try
            {
                var surfaceDM = (CentreSurfaceDm)MainWindow.ClientThread.SurfaceDM;
                //vals for slider
                byte[] dataBlock = new byte[2];
                ushort values = (ushort)Sld.Value;
                dataBlock[0] = (byte)(values & 0x00ff);
                dataBlock[1] = (byte)((values & 0xff00) >> 8);
                surfaceDM.HardwareEventFunction("TB_to_Phones_Trim", dataBlock, EncoderHardwareID);
            }
            catch (Exception ex)
            {
                Logger.Write("CenterSurface Error in TBlevel");
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
        }

        #endregion
        #region Dependency Properties

        /// <summary>
        /// The registered name matches the CLR property name, TB_Value, rather than the field name.
        /// No metadata is given, so these bool properties default to false until updatePageButtons
        /// sets them.
        /// </summary>
        public static readonly DependencyProperty TBChecked_Property = DependencyProperty.Register("TB_Value", typeof(bool), typeof(TalkBackSettings));
        public bool TB_Value
        {
            get { return (bool)GetValue(TBChecked_Property); }
            set { SetValue(TBChecked_Property, value); }
        }

        public static readonly DependencyProperty PhonesChecked_Property = DependencyProperty.Register("TBPhones_Value", typeof(bool), typeof(TalkBackSettings));
        public bool TBPhones_Value
        {
            get { return (bool)GetValue(PhonesChecked_Property); }
            set { SetValue(PhonesChecked_Property, value); }
        }
        public static readonly DependencyProperty TBtoBusChecked_Property = DependencyProperty.Register("TBtoBus_Value", typeof(bool), typeof(TalkBackSettings));
        public bool TBtoBus_Value
        {
            get { return (bool)GetValue(TBtoBusChecked_Property); }
            set { SetValue(TBtoBusChecked_Property, value); }
        }

        public static readonly DependencyProperty TBtoBusesChecked_Property = DependencyProperty.Register("TBtoBuses_Value", typeof(bool), typeof(TalkBackSettings));
        public bool TBtoBuses_Value
        {
            get { return (bool)GetValue(TBtoBusesChecked_Property); }
            set { SetValue(TBtoBusesChecked_Property, value); }
        }

        public static readonly DependencyProperty ExtTBMonChecked_Property = DependencyProperty.Register("ExtTB_MonValue", typeof(bool), typeof(TalkBackSettings));
        public bool ExtTB_MonValue
        {
            get { return (bool)GetValue(ExtTBMonChecked_Property); }
            set { SetValue(ExtTBMonChecked_Property, value); }
        }

        public static readonly DependencyProperty ExtTBPhonesChecked_Property = DependencyProperty.Register("ExtTB_PhonesValue", typeof(bool), typeof(TalkBackSettings));
        public bool ExtTB_PhonesValue
        {
            get { return (bool)GetValue(ExtTBPhonesChecked_Property); }
            set { SetValue(ExtTBPhonesChecked_Property, value); }
        }

        /// <summary>
        /// The level labels show "-80 dB" until updatePageLabels delivers the first string.
        /// </summary>
        public static readonly DependencyProperty TBstring_Property = DependencyProperty.Register("TBstring_Value", typeof(string), typeof(TalkBackSettings), new UIPropertyMetadata("-80 dB"));
        public string TBstring_Value
        {
            get { return (string)GetValue(TBstring_Property); }
            set { SetValue(TBstring_Property, value); }
        }
        public static readonly DependencyProperty Phonesstring_Property = DependencyProperty.Register("Phonesstring_Value", typeof(string), typeof(TalkBackSettings), new UIPropertyMetadata("-80 dB"));
        public string Phonesstring_Value
        {
            get { return (string)GetValue(Phonesstring_Property); }
            set { SetValue(Phonesstring_Property, value); }
        }

        /// <summary>
        /// This label's default text is "-80 0dB", unlike the other two labels.
        /// </summary>
        public static readonly DependencyProperty ExtTBTrimstring_Property = DependencyProperty.Register("ExtTBTrimstring_Value", typeof(string), typeof(TalkBackSettings), new UIPropertyMetadata("-80 0dB"));
        public string ExtTBTrimstring_Value
        {
            get { return (string)GetValue(ExtTBTrimstring_Property); }
            set { SetValue(ExtTBTrimstring_Property, value); }
        }

        /// <summary>
        /// Maps a monitor-surface state variable id to one of the six toggle properties; ids not
        /// listed are ignored. As with any WPF dependency property, the caller must be on the
        /// window's dispatcher thread, or SetValue throws.
        /// </summary>
        public void updatePageButtons(ushort SvID, bool data)
        {
            switch (SvID)
            {
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.Talk_To_Buses_SW:
                    TBtoBuses_Value = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.Talk_To_Bus_SW:
                    TBtoBus_Value = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.TalkBackButton:
                    TB_Value = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTBtoMonSw:
                    ExtTB_MonValue = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW:
                    ExtTB_PhonesValue = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoPhones:
                    TBPhones_Value = data;
                    break;
            }
        }
        /// <summary>
        /// Sets the text of one of the three level or trim labels from a state variable id; any
        /// other id is ignored. The same dispatcher-thread rule applies.
        /// </summary>
        public void updatePageLabels(ushort SvID, string data)
        {
            switch (SvID)
            {
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.Talkback_level:
                    TBstring_Value = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTB_TrimString:
                    ExtTBTrimstring_Value = data;
                    break;
                case (ushort)StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoPhones_String:
                    Phonesstring_Value = data;
                    break;
            }
        }


        #endregion
    }
}
