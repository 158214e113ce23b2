using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ConsoleInstaller
{
    /// <summary>
    /// Interaction logic for ServerWindow.xaml
    /// </summary>
    public partial class ServerWindow : Window
    {
        private string SelectionResult;

        /// <summary>
        /// Duplicate server names are collapsed. "REFRESH LIST" always comes first, and choosing it
        /// returns that text as the selection.
        /// </summary>
        public ServerWindow(List<string> EcoServerList)
        {
            InitializeComponent();

            var VitalsData = new ObservableCollection<DemoModel>();
            VitalsData.Add(new DemoModel() { Text = "REFRESH LIST" });

            foreach (string sel in EcoServerList.Distinct())
            {
                VitalsData.Add(new DemoModel() { Text = sel });
            }

            ServerDataGrid.ItemsSource = VitalsData;
        }

        private class DemoModel : INotifyPropertyChanged
        {
            protected string _text;

            public string Text
            {
                get { return _text; }
                set
                {
                    _text = value;
                    RaisePropertyChanged("Text");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public void RaisePropertyChanged(string propertyName)
            {
                PropertyChangedEventHandler handler = PropertyChanged;

                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        private void ChangeText(object sender, RoutedEventArgs e)
        {
            // Each row's button has its DemoModel as DataContext, so the clicked text becomes the
            // result.
            DemoModel theData = ((sender as Button).DataContext) as DemoModel;
            SelectionResult = theData.Text;
            this.Close();
        }

        /// <summary>
        /// Returns null if the window is closed without a button being pressed.
        /// </summary>
        public String OpenDialog()
        {
            ShowDialog();
            return SelectionResult;
        }
    }
}
