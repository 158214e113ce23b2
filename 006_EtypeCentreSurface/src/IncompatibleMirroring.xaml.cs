/*
 * Shows a window that reports an incompatibility, fills its three labels from any thread and
 * records when the user confirms with OK.
 */
using System.Windows;
using System.Windows.Controls;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for IncompatibleMirroring.xaml
    /// </summary>
    public partial class IncompatibleMirroring : Window
    {
        public bool ReturnOK; 

        public IncompatibleMirroring()
        {
            InitializeComponent();
        }

        public void SetError(string str)
        {
            // Dispatcher.Invoke runs the delegate synchronously on the application's UI thread, so
            // a caller on another thread waits until the label is updated.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
            {
                Error.Content = "Incompatible " + str;
            }));
        }

        public void SetMyDescription(string str)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
            {
                MyDescription.Content = "This: " + str;
            }));
        }
        public void SetTheirDescription(string str)
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
            {
                TheirDescription.Content = "Theirs: " + str;
            }));
        }

        /// <summary>
        /// Hiding rather than closing keeps this instance alive, so ReturnOK stays readable and the
        /// window can be shown again.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            ReturnOK = true;
            Hide();
        }

    }
}
