/*
 * A topmost splash window sized to the central console screen and centred on the screen chosen by
 * screenIndex, showing the logo for the current console type. Update moves its progress bar and
 * label, and Splasher calls it through UpdateSplash.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using SharedResources;
using Galritra.Objects;


namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen(int screenIndex)
        {
            InitializeComponent();

			// Runs before CentralScrenHeight and CentralScreenWidth are read below.
			BaseObject.GetConsoleSize();
			Height = BaseObject.CentralScrenHeight;
			Width = BaseObject.CentralScreenWidth;

			MetaContainer.Height = BaseObject.CentralScrenHeight;
			MetaContainer.Width = BaseObject.CentralScreenWidth;

			//Centre the splash screen on the centre screen
			Left = ScreenData.X(screenIndex) + ((ScreenData.W(screenIndex) / 2) - (this.Width / 2));
			// Each axis is offset by half the difference between screen and window size; for
			// example, Y = 0, H = 1080 and Height = 800 give Top = 0 + 540 - 400 = 140.
			Top = ScreenData.Y(screenIndex) + ((ScreenData.H(screenIndex) / 2) - (this.Height / 2));

			Topmost = true;

	        System.Windows.Media.Imaging.BitmapImage ImageSource = new System.Windows.Media.Imaging.BitmapImage();
	        // UriSource has to be set between BeginInit and EndInit, since setting it after
	        // EndInit throws.
	        ImageSource.BeginInit();

			switch (BaseObject.CDC_Consoletype)
			{
				case BaseObject.eCDC_ConsoleType.Five:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC five blue on white.png", UriKind.Relative);
					break;

				case BaseObject.eCDC_ConsoleType.Six:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six blue on white.png", UriKind.Relative);
					break;

				case BaseObject.eCDC_ConsoleType.SixS:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six-s white.png", UriKind.Relative);
					break;

				case BaseObject.eCDC_ConsoleType.Seven:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC seven on white.png", UriKind.Relative);
					break;

				case BaseObject.eCDC_ConsoleType.Virtual7:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC sevens on white.png", UriKind.Relative);
					break;

				case BaseObject.eCDC_ConsoleType.Eight:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
					break;

				// Any other console type falls back to the same logo as Eight.
				default:
					ImageSource.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
					break;

			}

	        ImageSource.EndInit();

	        ProduceName.Source = ImageSource;
        }

        /// <summary>
        /// Sets control properties directly, so it has to be called on the window's UI thread.
        /// </summary>
        public void Update(Int32 value, String comment)
        {
            progress.Value = value;
            progressLabel.Content = comment;
        }
    }
}
