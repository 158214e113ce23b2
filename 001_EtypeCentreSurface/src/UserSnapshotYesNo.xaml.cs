/*
 * A dialog whose Yes_Click sets DialogResult true and whose No_Click sets it false, which closes
 * the window and hands that answer back to the ShowDialog caller.
 */
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for UserSnapshotYesNo.xaml
    /// </summary>
    public partial class UserSnapshotYesNo : Window
    {
        public UserSnapshotYesNo()
        {
            InitializeComponent();
        }

        #region Button Press Events
        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
