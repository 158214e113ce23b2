/*
 * Polls the console type once a second until it is no longer the invalid type. Each tick calls
 * BaseObject.GetConsoleSize and then reads BaseObject.CDC_Consoletype. Once the type is valid, it
 * stops polling, starts MainWindow.launchTimer and closes the window. Before closing, a few named
 * hosts only print "Reset"; any other host is restarted at once.
 */
using System;
using System.Net;
using System.Windows;
using Galritra.Objects;
using System.Diagnostics;
using System.Windows.Controls;
using System.ServiceProcess;
using System.Windows.Threading;

namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for InvalidSetupWindow.xaml
    /// </summary>
    public partial class InvalidSetupWindow : Window, IDisposable
    {
        DispatcherTimer dispatcherTimer;

        public InvalidSetupWindow()
        {
            InitializeComponent();
            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            // Stops the timer on Closed so that no further ticks run once the window has been
            // closed some other way.
            Closed += (s, e) => dispatcherTimer.Stop();
            dispatcherTimer.Start();
        }

        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            BaseObject.GetConsoleSize();
            // The check runs only after GetConsoleSize has been called on the same tick. Any type
            // other than eCDC_InvalidType ends the wait.
            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.eCDC_InvalidType)
            {
                // The timer is stopped first so that this branch runs once, even if a tick is
                // already queued.
                dispatcherTimer.Stop();
                MainWindow.launchTimer.Start();
                string hostName = Dns.GetHostName().ToLower();
                // The host name is lowercased, so the case labels must be lowercase to match. The
                // default branch runs "shutdown /r /t 0", which restarts the machine with a
                // zero-second delay.
                switch (hostName)
                {
                    case "workstation-a.example":
                    case "workstation-b.example":
                        Console.WriteLine("Reset\n");
                        break;
                    default:
                        Process.Start("shutdown", "/r /t 0");
                        break;
                }
                Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~InvalidSetupWindow()
        {
            Dispose(false);
        }
    }
}
