using System.Windows;

namespace ConsoleLauncher
{
    /// <summary>
    /// Asks whether IO_Racks.xml is deleted when the console type changes: Yes gives a true
    /// dialog result, No or closing gives false.
    /// </summary>
    public partial class DeleteRackMap : Window
    {
        public DeleteRackMap()
        {
            InitializeComponent();
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
