/*
 * Shows one brightness panel on the central screen with five percentage sliders (screen, surface,
 * meters, master and lamp), each tied to a state variable in CentreSurfaceDm.DM. Incoming state
 * variable changes arrive through the Process handlers, which copy the value into the matching
 * slider and its percentage label. User input goes the other way. A mouse-down on a ghost slider
 * records the start point and which slider is active, GhostMouseMove turns the vertical drag
 * distance into a clamped value and passes it to MainWindow setters, and mouse-up ends the drag.
 * Factory keeps a single instance and brings it to the front on each call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Etype_CentreSurface.EventArgs;
using Forms = System.Windows.Forms;

#pragma warning disable 1591
namespace Etype_CentreSurface
{
    public partial class BrightnessWindow
    {
        /// <summary>
        /// Vertical pixel distance of the latest drag move from MouseStart, positive when the
        /// pointer has moved down.
        /// </summary>
        private double Delta = 0;
        /// <summary>
        /// Starting value for every label, shown before any state variable callback arrives.
        /// </summary>
        private const double mid = 50;
        /// <summary>
        /// Held by Factory so the window is built only once.
        /// </summary>
        private static BrightnessWindow instance = null;
        private Point MouseStart;
        private Point MouseStop;
        private double CurrentSliderStart = 0;
        /// <summary>
        /// Which slider a drag is driving: 0 screen, 1 surface, 2 meters, 3 master, 4 lamp, -1
        /// none. The Ghost mouse-down handlers set it and GhostMouseMove reads it.
        /// </summary>
        private int SliderNumber = -1;
        /// <summary>
        /// Values of the other four sliders captured at a master mouse-down, so each can be moved
        /// by the same offset as master during the drag.
        /// </summary>
        private double ScreenCurrentSliderStart = 0;
        private double MetersCurrentSliderStart = 0;
        private double SurfaceCurrentSliderStart = 0;
        private double LampCurrentSliderStart = 0;

        private BrightnessWindow(int screenNumber, CentreSurfaceDm MyDM)
        {
            InitializeComponent();

            // Registers this window in the passed-in DM's list of central windows.
            MyDM.CentralWindows.Add(this);

            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            // Each state variable is attached with a 50 percent default and a handler that mirrors
            // later changes into the matching slider.
            CentreSurfaceDm.DM.AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Screen, 50f, ProcessScreenBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Surface, 50f, ProcessSurfaceBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Meters, 50f, ProcessMetersBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Master, 50f, ProcessMasterBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(StateVariableIDs.CentreSurfaceDeviceIDs.Lamp, 50f, ProcessLampBrightness);

            SetScreenBrightnessText(mid);
            SetSurfaceBrightnessText(mid);
            SetMetersBrightnessText(mid);
            SetMasterBrightnessText(mid);
            SetLampBrightnessText(mid);

            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            //Lamp control is only shown on the EIW
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.EIW)
            {
            }
            else
            {
                // On consoles other than the EIW the lamp slider and its ghost are hidden; the
                // empty EIW branch leaves them visible.
                GhostSliderLamp.Visibility = Visibility.Hidden;
                LampBrightness.Visibility = Visibility.Hidden;
            }
        }

        public Point GetMousePosition()
        {
            // WinForms MousePosition is in screen pixels, so start and current positions stay
            // comparable even if the pointer leaves the ghost element.
            System.Drawing.Point point = Forms.Control.MousePosition;
            return new Point(point.X, point.Y);
        }

        public static BrightnessWindow Factory(int screenNumber, CentreSurfaceDm DM)
        {
            // Later calls ignore both arguments and reuse the existing window.
            if (instance == null)
            {
                instance = new BrightnessWindow(screenNumber, DM);   // instance of ourselves !
            }
            instance.Activate();
            return instance;
        }

        public void ProcessMasterBrightness(object sender, SvEventArgs e)
        {
            // Reads the state variable named in the event, casts it to a percentage and copies its
            // Data into the slider before refreshing the label; the other four handlers follow the
            // same pattern.
            masterBrightnessSlider.Value = (double)((StateVarsPercentage)CentreSurfaceDm.DM.GetSV(e.SvId)).Data;
            SetMasterBrightnessText(masterBrightnessSlider.Value);
        }

        public void ProcessMetersBrightness(object sender, SvEventArgs e)
        {
            metersBrightnessSlider.Value = (double)((StateVarsPercentage)CentreSurfaceDm.DM.GetSV(e.SvId)).Data;
            SetMetersBrightnessText(metersBrightnessSlider.Value);
        }

        public void ProcessLampBrightness(object sender, SvEventArgs e)
        {
            LampBrightnessSlider.Value = (double)((StateVarsPercentage)CentreSurfaceDm.DM.GetSV(e.SvId)).Data;
            SetLampBrightnessText(LampBrightnessSlider.Value);
        }

        public void ProcessScreenBrightness(object sender, SvEventArgs e)
        {
            screenBrightnessSlider.Value = (double)((StateVarsPercentage)CentreSurfaceDm.DM.GetSV(e.SvId)).Data;
            SetScreenBrightnessText(screenBrightnessSlider.Value);
        }

        public void ProcessSurfaceBrightness(object sender, SvEventArgs e)
        {
            surfaceBrightnessSlider.Value = (double)((StateVarsPercentage)CentreSurfaceDm.DM.GetSV(e.SvId)).Data;
            SetSurfaceBrightnessText(surfaceBrightnessSlider.Value);
        }

        private void SetMasterBrightnessText(double value)
        {
            // The cast truncates, so 73.9 shows as 73%.
            masterBrightnessText.Content = string.Format("{0}%", (int)value);
        }

        private void SetMetersBrightnessText(double value)
        {
            metersBrightnessText.Content = string.Format("{0}%", (int)value);
        }

        private void SetLampBrightnessText(double value)
        {
            LampBrightnessText.Content = string.Format("{0}%", (int)value);
        }

        private void SetScreenBrightnessText(double value)
        {
            screenBrightnessText.Content = string.Format("{0}%", (int)value);
        }

        private void SetSurfaceBrightnessText(double value)
        {
            surfaceBrightnessText.Content = string.Format("{0}%", (int)value);
        }

        private void GhostScreenMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            // The drag is measured from this snapshot taken at mouse-down, not from the live
            // slider value.
            CurrentSliderStart = screenBrightnessSlider.Value;
            SliderNumber = 0;
        }

        private void GhostSurfaceMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            CurrentSliderStart = surfaceBrightnessSlider.Value;
            SliderNumber = 1;
        }

        private void GhostMeterMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            CurrentSliderStart = metersBrightnessSlider.Value;
            SliderNumber = 2;
        }

        private void GhostMasterMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            CurrentSliderStart = masterBrightnessSlider.Value;
            // A master drag also snapshots the other four sliders so they can be shifted along
            // with it.
            ScreenCurrentSliderStart = screenBrightnessSlider.Value;
            MetersCurrentSliderStart = metersBrightnessSlider.Value;
            SurfaceCurrentSliderStart = surfaceBrightnessSlider.Value;
            LampCurrentSliderStart = LampBrightnessSlider.Value;
            SliderNumber = 3;
        }

        private void GhostLampMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            CurrentSliderStart = LampBrightnessSlider.Value;
            SliderNumber = 4;
        }

        private static void FixedSliderValue(ref double Result)
        {
            // Clamps to the 0 to 100 range in place; for example 112 becomes 100 and -5 becomes 0.
            if (Result > 100)
            {
                Result = 100;
            }

            else if (Result < 0)
            {
                Result = 0;
            }
        }

        private void GhostMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Moves without the left button held are ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Position is taken in screen coordinates, the same as MouseStart.
                Point position = GetMousePosition();
                Delta = position.Y - MouseStart.Y;
                // ScaleResize is 40 percent of the screen ghost slider's height and is used for
                // every slider; dragging that many pixels changes the value by 100 points.
                double ScaleResize = GhostSliderScreen.Height * 0.4;
                // Upward movement raises the value. With a 250 px ghost, ScaleResize is 100, so a
                // 20 px upward drag gives Delta -20 and ScaleValue 1 + 20 = 21, and a start of 40
                // yields 61. With Delta 0, ScaleValue is 1.
                double ScaleValue = (1 - ((1 / ScaleResize) * 100 * Delta));
                double Result = CurrentSliderStart + ScaleValue;

                FixedSliderValue(ref Result);

                // Values are handed to MainWindow setters, and this window's sliders are not
                // written here. A SliderNumber of -1 matches no case.
                switch (SliderNumber)
                {
                    case 0:
                        MainWindow.SetDefaultScreenBrightness(Result);
                        break;
                    case 1:
                        MainWindow.SetDefaultSurfaceBrightness(Result);
                        break;
                    case 2:
                        MainWindow.SetDefaultMetersBrightness(Result);
                        break;
                    case 4:
                        MainWindow.SetDefaultLampBrightness(Result);
                        break;
                    case 3:
                        MainWindow.SetDefaultMasterBrightness(Result);
                        // The other four follow master only while master's clamped result lies
                        // strictly between 0 and 100; once master reaches a limit, they keep their
                        // last values.
                        if ((Result != 100) && (Result != 0))
                        {
                            // Each slider is offset from its own snapshot rather than set equal to
                            // master, so their relative differences are kept until one of them
                            // clamps.
                            Result = ScreenCurrentSliderStart + ScaleValue;
                            FixedSliderValue(ref Result);
                            MainWindow.SetDefaultScreenBrightness(Result);
                            Result = MetersCurrentSliderStart + ScaleValue;
                            FixedSliderValue(ref Result);
                            MainWindow.SetDefaultMetersBrightness(Result);
                            Result = SurfaceCurrentSliderStart + ScaleValue;
                            FixedSliderValue(ref Result);
                            MainWindow.SetDefaultSurfaceBrightness(Result);
                            Result = LampCurrentSliderStart + ScaleValue;
                            FixedSliderValue(ref Result);
                            MainWindow.SetDefaultLampBrightness(Result);
                        }
                        break;
                }
            }
        }

        private void GhostMouseUp(object sender, MouseButtonEventArgs e)
        {
            MouseStop = GetMousePosition();
            // Resetting to -1 makes later moves fall through the switch until the next ghost
            // mouse-down.
            SliderNumber = -1;
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks the key as handled so WPF routes it no further.
            e.Handled = true;
            Key key = e.Key;
        }
    }
}
#pragma warning restore 1591
