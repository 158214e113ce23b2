/*
 * A dialog that reports an incompatibility by showing an error line and two descriptions, one for
 * this side and one for theirs. The setters can be called from any thread, because each one sends
 * its label update to the application dispatcher and waits for it to run. Pressing OK records
 * acceptance in ReturnOK and hides the window instead of closing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;
using System.Windows.Controls.Primitives;

namespace Etype_CentreSurface
{
    public partial class IncompatibleMirroring : Window
    {
        /// <summary>
        /// Stays false unless OK is pressed, so a caller checking it after the window goes away can
        /// tell acceptance from any other way the window left the screen.
        /// </summary>
        public bool ReturnOK = false;

        public IncompatibleMirroring()
        {
            this.InitializeComponent();
        }

        public void SetError(string str)
        {
              // Invoke blocks the calling thread until the UI thread has set the label, so the
              // text is on screen before the caller continues.
              Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Normal,
                    new ThreadStart(delegate
                                              {
                                                  Error.Content = "Incompatible " + str;
                                              })
                    );
        }

        public void SetMyDescription(string str)
        {
            Application.Current.Dispatcher.Invoke(
                  DispatcherPriority.Normal,
                  new ThreadStart(delegate
                  {
                      MyDescription.Content = "This: " + str;
                  })
                  );
        }

        public void SetTheirDescription(string str)
        {
            Application.Current.Dispatcher.Invoke(
                  DispatcherPriority.Normal,
                  new ThreadStart(delegate
                  {
                      TheirDescription.Content = "Theirs: " + str;
                  })
                  );
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ReturnOK = true;
            // Hiding keeps the window object alive, so ReturnOK can still be read and the same
            // window shown again.
            Hide();
        }
    }
}
