/*
 * A dialog whose Overwrite_Click sets DialogResult true and whose Cancel_Overwrite sets it false,
 * which closes the window and hands that value back to the ShowDialog caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for UserSnapshotReq.xaml
    /// </summary>
    public partial class UserSnapshotReq : Window
    {
        public UserSnapshotReq()
        {
            InitializeComponent();
        }

        #region Button Press Events
        private void Overwrite_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Overwrite(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
