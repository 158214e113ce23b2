using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for SetDateandTime.xaml: a row of drums (Tumblers). When the position on a
    /// drum changes, SelectedTimeSection tells which drum and TimeData its new position, and the
    /// change is notified as "TimeData". Setting the drums is notified once as "Tumblers".
    /// </summary>
    public partial class SetDateandTime : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty TumblersProperty =
            DependencyProperty.Register("Tumblers", typeof(List<SetTimeTumblerData>), typeof(SetDateandTime),
            new PropertyMetadata(null, OnTumblersChanged));

        public SetDateandTime()
        {
            InitializeComponent();
        }

        public List<SetTimeTumblerData> Tumblers
        {
            get { return (List<SetTimeTumblerData>)GetValue(TumblersProperty); }
            set { SetValue(TumblersProperty, value); }
        }

        public int SelectedTimeSection { get; private set; }

        public int TimeData { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Redraws the drums after the values of one of them were rebuilt.
        /// </summary>
        public void TumblerUpdate()
        {
            TumblerItems.Items.Refresh();
        }

        static void OnTumblersChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SetDateandTime me = (SetDateandTime)sender;
            if (e.OldValue != null)
            {
                foreach (SetTimeTumblerData tumbler in (List<SetTimeTumblerData>)e.OldValue)
                    tumbler.PropertyChanged -= me.OnTumblerChanged;
            }
            if (e.NewValue != null)
            {
                foreach (SetTimeTumblerData tumbler in (List<SetTimeTumblerData>)e.NewValue)
                    tumbler.PropertyChanged += me.OnTumblerChanged;
            }
            me.NotifyUpdate("Tumblers");
        }

        void OnTumblerChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SelectedValueIndex")
                return;

            SelectedTimeSection = Tumblers.IndexOf((SetTimeTumblerData)sender);
            TimeData = ((SetTimeTumblerData)sender).SelectedValueIndex;
            NotifyUpdate("TimeData");
        }

        private void NotifyUpdate(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
