using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Galritra;
using Galritra.Objects;
using System.Threading;
using System.Threading.Tasks;


namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for FaderCalibWindow.xaml
    /// </summary>
    public partial class FaderCalibWindow : Window
    {
        public FaderCalibWindow()  
        {
            InitializeComponent();
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This sets MoveFaderText, so it must run on this window's UI thread. The one-second sleep
        /// blocks that thread before closing.
        /// </summary>
        public void CloseWindow()
        {
            string sCalib = "Faders Calibrated!";
            MoveFaderText.Text = sCalib;
            Thread.Sleep(1000);
            Close();
        }

        private delegate void CloseWindowFunction();

        private void Calibrate_Click(object sender, RoutedEventArgs e)
        {

            MainSurfaceDm MyDeviceManager = (MainSurfaceDm)MainWindow.ClientThread.SurfaceDM;
            // Index 0 drives the left master fader and index 1 the right one.
            FaderDrv MasterFaderLeft = new FaderDrv(MyDeviceManager, 0, 0);
            MasterFaderLeft.UpdateZeroCalibration();
            FaderDrv MasterFaderRight = new FaderDrv(MyDeviceManager, 1, 0);
            MasterFaderRight.UpdateZeroCalibration();
            FaderCalibWindow CalibWindow = new FaderCalibWindow();

            string sCalib = "Faders Calibrated!";
            MoveFaderText.Text = sCalib;
            MoveFaderText.FontSize = 15;
            MoveFaderText.FontWeight = FontWeights.Bold;
            Calibrate.Content = "Ok";
            // The added handler makes the next press of "Ok" close the window. Calibrate_Click
            // is detached, so that press does not zero-calibrate the faders again.
            Calibrate.Click -= Calibrate_Click;
            Calibrate.Click += ((object sender2, RoutedEventArgs e2) => Cancel_Click(sender2, e2));
            Thread.Sleep(1000);
         }

        /// <summary>
        /// It is wired to PreviewKeyDown, so every key, Enter and Space included, is handled before
        /// the buttons see it.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // This will eat whatever is sent to it
            // turn off any Alt Codes and stop others from interfereing...
            e.Handled = true;
            System.Windows.Input.Key pressedKey = e.Key;
        }
    }

    class faderComms
    {
     

    }


}
