using System;
using System.Windows.Threading;

namespace Etype_CentreSurface
{
    /// <summary>
    /// This class contains a static instance of <see cref="SplashScreen"/> control that can be 
    /// shown on the screen. This allows us to show the splash screen before showing the main 
    /// window of the application or doing any other kind of initialization. Splasher class has 
    /// been used to avoid exposing SplashScreen to the MainWindow as a property. It was tedious 
    /// to manage splash screen as a property in every window I had in the app. 
    /// </summary>
    public static class Splasher
    {
        static SplashScreen splash;
        static DispatcherTimer splashTimer;
        /// <summary>
        /// This is a shared instance of splash screen throughout the application.
        /// </summary>
        public static SplashScreen Splash
        {
            get { return Splasher.splash; }
            set { Splasher.splash = value; }
        }

        /// <summary>
        /// Closes the window but leaves the field set, so Splash still refers to the closed window.
        /// </summary>
        public static void CloseSplash()
        {
            if (splash != null)
            {
                splash.Close();
                if (splash is IDisposable)
                    (splash as IDisposable).Dispose();
            }
        }

        public static void ShowSplash(int screenIndex)
        {
            // Only the first call creates the window and the timer. Later calls reuse the existing
            // instance.
            if (splash == null)
            {
                Splash = new SplashScreen(screenIndex);
                splashTimer = new DispatcherTimer();
                // Closes the splash after 2 minutes whether or not CloseSplash has already been
                // called.
                splashTimer.Interval = new TimeSpan(0, 2, 0);
                splashTimer.Tick += new EventHandler(SplashTimerTick);
                splashTimer.Start();
            }
			// On console type Five the splash is created but never shown.
			if (Galritra.Objects.BaseObject.CDC_Consoletype != Galritra.Objects.BaseObject.eCDC_ConsoleType.Five)
				splash.Show();
        }

        static void SplashTimerTick(object sender, EventArgs e)
        {
            CloseSplash();
        }

        /// <summary>
        /// Does nothing until ShowSplash has created the window.
        /// </summary>
        public static void UpdateSplash(int value, string comment)
        {
            if (splash != null)
            {
                splash.BringIntoView();
                splash.Topmost = true;
                Splash.Update(value, comment);
            }
        }
    }
}
