/*
 * Shows a single brightness window on the central screen with five percentage sliders (screens,
 * surface, meters, master, lamp) kept in step with state variables of the shared data model. Each
 * state-variable change runs a Process handler, which reads the stored value and copies it into
 * its slider and percentage label. Dragging a transparent ghost control takes three steps. A
 * mouse-down handler records the pointer, the slider start values and a slider number.
 * GhostMouseMove turns vertical pointer travel into a clamped value and passes it to MainWindow
 * setters. GhostMouseUp ends the drag by setting the number back to -1.
 */
using System;
using System.Windows;
using System.Windows.Input;
using MelriRa;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    using Galritra.Objects;
    using Galritra.Objects.StateVariablesIds.StateVariableIDs;
    using Etype_CentreSurface.EventArgs;
    using Galritra.CSSocket;
    using Galritra.CSSocketCommands;

    /// <summary>
    /// Interaction logic for BrightnessWindow.xaml
    /// </summary>
    public partial class BrightnessWindow : Window
    {
        /// <summary>
        /// Holds the one window Factory creates; it is never reset here, so later Factory calls
        /// reuse and reactivate the same window.
        /// </summary>
        private static BrightnessWindow instance;

        /// <summary>
        /// Percent shown by every label before any state-variable handler has run; it matches the
        /// default of 50 passed when each variable is attached.
        /// </summary>
        private const Double mid = 50.0f;

        /// <summary>
        /// Screen position of the pointer at mouse-down; GhostMouseMove measures vertical travel
        /// from it.
        /// </summary>
        private Point MouseStart;
        private Point MouseStop;
        /// <summary>
        /// Value of the dragged slider at mouse-down; each move adds its offset to this start and
        /// not to the current value, so one offset is never applied twice.
        /// </summary>
        private double CurrentSliderStart;
        private double Delta;
        /// <summary>
        /// Which slider a drag controls: 0 screen, 1 surface, 2 meters, 3 master, 4 lamp, and -1
        /// when no drag is in progress.
        /// </summary>
        private int SliderNumber = -1;
        /// <summary>
        /// Start values of the four other sliders, captured only on a master mouse-down so a master
        /// drag can move all of them by the same offset.
        /// </summary>
        private double ScreenCurrentSliderStart;
        private double MetersCurrentSliderStart;
        private double SurfaceCurrentSliderStart;
        private double LampCurrentSliderStart;

        /// <summary>
        /// Private, so windows come only through Factory; sizes the window to the central screen,
        /// places the content below the notification bar and attaches a handler to each of the five
        /// brightness variables.
        /// </summary>
        private BrightnessWindow(int screenNumber, CentreSurfaceDm MyDM)
        {
            InitializeComponent();
            MyDM.CentralWindows.Add(this);
            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;

            MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0.0f, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            // Each percentage variable is attached with a default of 50 and a handler that mirrors
            // its value into the matching slider.
            CentreSurfaceDm.DM.AttachPercentageSv(CentreSurfaceDeviceIDs.BASE_PERCENTAGE_SV_BRIGHTNESS_SCREENS, 50, this.ProcessScreenBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(CentreSurfaceDeviceIDs.BASE_PERCENTAGE_SV_BRIGHTNESS_SURFACE, 50, this.ProcessSurfaceBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(CentreSurfaceDeviceIDs.BASE_PERCENTAGE_SV_BRIGHTNESS_METERS, 50, this.ProcessMetersBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(CentreSurfaceDeviceIDs.BASE_PERCENTAGE_SV_BRIGHTNESS_MASTER, 50, this.ProcessMasterBrightness);
            CentreSurfaceDm.DM.AttachPercentageSv(CentreSurfaceDeviceIDs.BASE_PERCENTAGE_SV_BRIGHTNESS_LAMP, 50, this.ProcessLampBrightness);

            SetScreenBrightnessText(mid);
            SetSurfaceBrightnessText(mid);
            SetMetersBrightnessText(mid);
            SetMasterBrightnessText(mid);
            SetLampBrightnessText(mid);


            Top = App.CentralTop;
            Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            // The lamp slider and its ghost control are hidden on every console type other than
            // CS_PreMaster.
            if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.CS_PreMaster)
            {
                GhostSliderLamp.Visibility = Visibility.Hidden;
                LampBrightness.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Reads the pointer in screen pixels through Windows Forms, so the position stays usable
        /// while the pointer is outside the ghost control during a drag.
        /// </summary>
        public Point GetMousePosition()
        {
            System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;

            return new Point(p.X, p.Y);
        }
        /// <summary>
        /// Returns the one shared window, creating it on first use, and activates it so a repeat
        /// call brings the existing window forward.
        /// </summary>
        public static BrightnessWindow Factory(int screenNumber, CentreSurfaceDm DM)
        {
            if (instance == null)
            {
                instance = new BrightnessWindow(screenNumber, DM);
            }
            instance.Activate();
            return instance;
        }

        public void ProcessMasterBrightness(object sender, SvEventArgs e)
        {
            // Reads the value from the data model by the event's variable id and not from the
            // event arguments, then updates slider and label together.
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
            // The cast truncates, so 49.9 shows as 49%.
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

        /// <summary>
        /// Each mouse-down handler sets the pointer start, the slider's start value and its slider
        /// number before any move is processed.
        /// </summary>
        private void GhostScreenMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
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

        /// <summary>
        /// Master also records the other four sliders' starts, because GhostMouseMove offsets each
        /// of them from its own start.
        /// </summary>
        private void GhostMasterMouseDown(object sender, MouseButtonEventArgs e)
        {
            MouseStart = GetMousePosition();
            CurrentSliderStart = masterBrightnessSlider.Value;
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

        /// <summary>
        /// Clamps a value in place to the range 0 to 100; values already in range are left
        /// unchanged.
        /// </summary>
        private static void FixedSliderValue(ref double Result)
        {
            if (Result > 100)
            {
                Result = 100;
            }
            else if (Result < 0)
            {
                Result = 0;
            }
        }

        private void GhostMouseMove(object sender, MouseEventArgs e)
        {
            double Result;
            double TempResult;
            double Ratio;
            // Acts only while the left button is down; with SliderNumber at -1 no case below
            // matches, so nothing is sent.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = GetMousePosition();
                // Screen Y grows downward, so moving the pointer up gives a negative Delta.
                Delta = p.Y - MouseStart.Y;

                Ratio = (GhostSliderScreen.Height) * 0.4;
                // Converts pointer travel to percent. With a ghost height of 250, Ratio is 100 and
                // 100/Ratio is 1. An upward move of 10 pixels (Delta -10) then gives 1 + 10 = 11,
                // so a start of 40 becomes 51.
                double TempDelta = (double)((1 - (100.0f / Ratio) * Delta));

                Result = CurrentSliderStart + TempDelta;
                FixedSliderValue(ref Result);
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

                        // The other four sliders follow only while the master result is strictly
                        // between the limits; once the master clamps at 0 or 100, further moves
                        // leave them unchanged.
                        if (Result != 100.0f && Result != 0.0f)
                        {
                            // Each follower gets the same offset added to its own start and is
                            // clamped separately, so with an offset of 10 a follower starting at
                            // 95 stops at 100 while a master at 60 goes to 70.
                            TempResult = ScreenCurrentSliderStart + TempDelta;

                            FixedSliderValue(ref TempResult);
                            MainWindow.SetDefaultScreenBrightness(TempResult);

                            TempResult = MetersCurrentSliderStart + TempDelta;
                            FixedSliderValue(ref TempResult);
                            MainWindow.SetDefaultMetersBrightness(TempResult);

                            TempResult = SurfaceCurrentSliderStart + TempDelta;
                            FixedSliderValue(ref TempResult);
                            MainWindow.SetDefaultSurfaceBrightness(TempResult);

                            TempResult = LampCurrentSliderStart + TempDelta;
                            FixedSliderValue(ref TempResult);
                            MainWindow.SetDefaultLampBrightness(TempResult);
                        }
                        break;

                }

            }
        }

        private void GhostMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Resetting SliderNumber ends the drag, so moves without a new mouse-down do nothing;
            // the stop position is only stored.
            MouseStop = GetMousePosition();
            SliderNumber = -1;

        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks every key event routed here as handled, so it goes no further along its route.
            e.Handled = true;
        }
    }
}
