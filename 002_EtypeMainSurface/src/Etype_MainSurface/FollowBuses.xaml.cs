using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Galritra;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for FollowBuses.xaml
    /// </summary>
    public partial class FollowBuses : Window
    {
        public FollowBuses()
        {
            InitializeComponent();
        }

        /// <summary>
        /// It is bound to the window's PreviewKeyDown, so marking each key handled keeps it from
        /// reaching label1 or anything inside.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // This will eat whatever is sent to it
            // turn off any Alt Codes and stop others from interfereing...
            e.Handled = true;
            System.Windows.Input.Key pressedkey = e.Key;
        }
    }
}
