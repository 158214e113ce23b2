/*
 * Holds a single borderless, fixed-size window for microphone control that fills the central
 * screen, with its content placed below the notification bar. The window is created through
 * Factory, which reuses one static instance and registers it once with the CentreSurfaceDm in
 * CentralWindows. Its two button handlers write to that same CentreSurfaceDm: one toggles
 * MicTracking between 0 and 1 and recolours the buttons, and the other writes MicAutoNull and
 * flashes its own button from green to red.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Etype_CentreSurface
{
    public partial class MicNullWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The one window Factory hands out; once set it is never cleared here, so every later
        /// Factory call returns this object.
        /// </summary>
        private static MicNullWindow instance;
        private CentreSurfaceDm myCdm;

        /// <summary>
        /// Starts false, so the first DisableTracking click takes the enable branch and sets
        /// MicTracking to 1; each later click flips it again.
        /// </summary>
        private bool AutoMicTracking;

        //----------------------------------------------------------------
        //                    M i c N u l l W i n d o w
        //----------------------------------------------------------------
        private MicNullWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            // The window takes the full central screen size, while MetaContainer is shorter by the
            // notification bar height and pushed down by the same amount, so it fills only the
            // area under the bar.
            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;

            //----------------------------------------------------------------
            // Setting the container size
            //----------------------------------------------------------------
            MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);
            // Transfer parameter values to the window class variables
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            myCdm = cdm;

            // Registration happens only in the constructor, so the window is added to
            // CentralWindows once however often Factory is called.
            myCdm.CentralWindows.Add(this);
            return;
        }

        /// <summary>
        /// screenNumber and cdm only matter on the first call; later calls just activate the
        /// existing window and keep the CentreSurfaceDm it was built with.
        /// </summary>
        public static MicNullWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MicNullWindow(screenNumber, cdm);
            }

            instance.Activate();
            return (instance);
        }
        //----------------------------------------------------------------
        //                    End of M i c N u l l
        //----------------------------------------------------------------

        //----------------------------------------------------------------
        //        E v e n t   H a n d l i n g   S e c t i o n
        //----------------------------------------------------------------
        //--------------------------------------
        //       NotifyPropertyChanged
        //--------------------------------------
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        //--------------------------------------
        //       DumpKey   event Handler
        //--------------------------------------
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking every key as handled keeps key presses in this window from reaching any
            // other handler.
            e.Handled = true;
            string KeyPressed = e.Key.ToString();
        }
        //--------------------------
        // DisableTracking_Click
        //--------------------------
        private void DisableTracking_Click(object sender, RoutedEventArgs e)
        {
            // Example: when tracking is on, a click sets MicTracking to 0 and turns both buttons
            // red; the next click sets MicTracking to 1 and turns only DisableTracking green,
            // leaving AutoNull red.
            if (AutoMicTracking)
            {
                AutoMicTracking = !AutoMicTracking;
                DisableTracking.Background = Brushes.Red;
                AutoNull.Background = Brushes.Red;
                myCdm.MicTracking = 0; // disable Mic tracking
            }
            else
            {
                AutoMicTracking = !AutoMicTracking;
                DisableTracking.Background = Brushes.Green;
                myCdm.MicTracking = 1; // enable Mic tracking
            }
        } //--------------------------
          // DisableTracking_Click
          //--------------------------

        //--------------------------
        // AutoNull_Click
        //--------------------------
        private void AutoNull_Click(object sender, RoutedEventArgs e)
        {
            myCdm.MicAutoNull = 0xFFFF;                   // Send Changed Nulled value
            ColorAnimation animation = new ColorAnimation
            {
                From = Colors.Green,
                To = Colors.Red,
                Duration = new Duration(TimeSpan.FromSeconds(1))
            };
            // A new brush is assigned before animating because the shared brushes such as
            // Brushes.Red are frozen and cannot be animated; the animation then fades this brush
            // from green to red over one second.
            AutoNull.Background = new SolidColorBrush(Colors.Green);
            AutoNull.Background.BeginAnimation(SolidColorBrush.ColorProperty, animation);
        }  //----------------------------------
           // End of AutoNull_Click  Event Handler
           //----------------------------------

    } // End of MicNullWindow Class
}
