using System;
using System.Windows;
using System.Windows.Media;
using SharedResources;

namespace SharedUserControls
{
    /// <summary>
    /// Covers one screen with a dimmed window for as long as it lives, so the surface behind a
    /// dialog takes no touches. Made in a using block around the dialog: Dispose takes the cover
    /// away. Wnd is the cover, handed to the dialog as its parent.
    /// </summary>
    public class MainSurfaceDisable : IDisposable
    {
        public Window Wnd { get; private set; }

        public MainSurfaceDisable(int screenNumber)
        {
            Wnd = new Window
            {
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                AllowsTransparency = true,
                Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
                Left = ScreenData.X(screenNumber),
                Top = ScreenData.Y(screenNumber),
                Width = ScreenData.W(screenNumber),
                Height = ScreenData.H(screenNumber),
                // The dialog shown next is topmost too, so it opens above the cover.
                Topmost = true
            };
            Wnd.Show();
        }

        public void Dispose()
        {
            Wnd.Close();
        }
    }
}
