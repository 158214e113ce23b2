/*
 * Keeps one static splash window. ShowSplash creates it once and starts a DispatcherTimer that
 * closes it, UpdateSplash forwards progress to it and raises it, and CloseSplash closes it and
 * disposes it when it is disposable.
 */
using System;
using System.Windows.Threading;
using Galritra;
using Galritra.Objects;
namespace Etype_CentreSurface
{
    public static class Splasher
    {
        private static SplashScreen splash;
        private static DispatcherTimer splashTimer;

        public static SplashScreen Splash
        {
            get { return splash; }
            set { splash = value; }
        }

        public static void CloseSplash()
        {
            if (splash != null)
            {
                splash.Close();
                if (splash is IDisposable)
                {
                    (splash as IDisposable).Dispose();
                }
            }
        }

        public static void ShowSplash(int screenIndex)
        {
            if (splash == null)
            {
                Splash = new SplashScreen(screenIndex);
                splashTimer = new DispatcherTimer();
                // TimeSpan(0, 2, 0) means hours, minutes and seconds, so the splash closes itself
                // two minutes after creation even if nothing else calls CloseSplash.
                splashTimer.Interval = new TimeSpan(0, 2, 0);
                splashTimer.Tick += SplashTimerTick;
                splashTimer.Start();
            }

            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.CDC4_SIX)
            { //CDC4 does have a Touch Screen and will not allow windows open on top of Slate 
                splash.Show();
            }
        }

        static void SplashTimerTick(object sender, System.EventArgs e)
        {
            CloseSplash();
        }
        public static void UpdateSplash(int value, string comment)
        {
            if (splash != null)
            {
                // Topmost is reapplied on every progress update before the new value is written.
                Splash.BringIntoView();
                Splash.Topmost = true;
                Splash.Update(value, comment);
            }
        }
    }
}
