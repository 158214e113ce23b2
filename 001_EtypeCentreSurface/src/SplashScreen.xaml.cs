/*
 * Builds the startup splash window. It is sized to the central screen dimensions held in
 * BaseObject, centred on the screen given by screenIndex, kept topmost, and shows a logo picked by
 * console type. Update later moves its progress bar and label.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Galritra;
using Galritra.Objects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using MelriRa;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen(int screenIndex)
        {
            this.InitializeComponent();
            
            BaseObject.GetConsoleSize();
            
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            
            this.MetaContainer.Height = BaseObject.CentralScrenHeight;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;

            // Centring adds the screen origin to half the screen size minus half the window size.
            // For example, X = 1920, W = 1920 and Width = 1280 give Left = 1920 + 960 - 640 =
            // 2240; Top is derived the same way from Y and H.
            this.Left = SharedResources.ScreenData.X(screenIndex) + ((SharedResources.ScreenData.W(screenIndex) / 2) - (this.Width / 2));
            this.Top = SharedResources.ScreenData.Y(screenIndex) + ((SharedResources.ScreenData.H(screenIndex) / 2) - (this.Height / 2));

            this.Topmost = true;

            // UriSource must be set between BeginInit and EndInit.
            var logo = new System.Windows.Media.Imaging.BitmapImage();
            logo.BeginInit();
            // Each listed console type maps to its own packed resource image. Any other type falls
            // back to the same image as CDC8_EIGHT.
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.CDC4_SIX:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC five blue on white.png", UriKind.Relative);
                    }
                    break;
                case BaseObject.eCDC_ConsoleType.CDC5_SIX:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC six blue on white.png", UriKind.Relative);
                    }
                    break;
                case BaseObject.eCDC_ConsoleType.CDC6_SIXS:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC six-s white.png", UriKind.Relative);
                    }
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7_SEVEN:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC seven on white.png", UriKind.Relative);
                    }
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7s_SEVEN:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC sevens on white.png", UriKind.Relative);
                    }
                    break;
                case BaseObject.eCDC_ConsoleType.CDC8_EIGHT:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                    }
                    break;
                default:
                    {
                        logo.UriSource = new Uri(@"/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                    }
                    break;
            }
            logo.EndInit();
            this.ProduceName.Source = logo;
        }

        /// <summary>
        /// Sets the progress bar and its label. They are window controls, so call this on the
        /// window's dispatcher thread.
        /// </summary>
        public void Update(int value, string comment)
        {
            progress.Value = value;
            progressLabel.Content = comment;
        }
    }
}
