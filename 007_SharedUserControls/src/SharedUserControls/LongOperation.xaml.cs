/*
 * A topmost window that covers the whole area of one screen. The position and size come from
 * ScreenData for the given screen number, and the canvas inside is stretched to match. Any mouse
 * press on the cancel button closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SharedUserControls
{
    /// <summary>
    /// Interaction logic for LongOperation.xaml
    /// </summary>
    public partial class LongOperation : Window
    {

          public LongOperation(int screenNumber)
        {
            InitializeComponent();
            this.Left = SharedResources.ScreenData.X(screenNumber);
            this.Top = SharedResources.ScreenData.Y(screenNumber);
            this.Width = SharedResources.ScreenData.W(screenNumber);
            this.Height = SharedResources.ScreenData.H(screenNumber);

            this.Topmost = true;
            // Runs after the window's Width and Height are set, so the canvas copies the screen
            // size rather than the size from the XAML.
            this.TopLevelCanvas.Width = this.Width;
            this.TopLevelCanvas.Height = this.Height;
        }
        private void CancelButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }



    }
}
