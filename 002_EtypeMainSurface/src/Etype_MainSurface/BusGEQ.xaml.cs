using System.ComponentModel;
using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// The graphic EQ of the selected bus, shown under the multi-bus info bar. Either Done button
    /// toggles Toggle_GEQ_Property_Value, which the info bar turns into its toggle-GEQ event.
    /// </summary>
    public partial class BusGEQ : Window, INotifyPropertyChanged
    {
        private readonly MainSurfaceDm MyDm;
        private bool toggleGEQ;

        public event PropertyChangedEventHandler PropertyChanged;

        public BusGEQ(MainSurfaceDm dm)
        {
            MyDm = dm;
            InitializeComponent();
        }

        public bool Toggle_GEQ_Property_Value
        {
            get { return toggleGEQ; }
            set
            {
                toggleGEQ = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Toggle_GEQ_Property_Value"));
            }
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            Toggle_GEQ_Property_Value = !Toggle_GEQ_Property_Value;
        }
    }
}
