using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TumblerPickerLib
{
    /// <summary>
    /// The values on one tumbler drum and the index of the one selected. A change of the index is
    /// notified once; an index outside the values (e.g. -1) selects nothing.
    /// </summary>
    public class TumblerData : INotifyPropertyChanged
    {
        private int selectedValueIndex;

        public TumblerData(IEnumerable values, int selectedValueIndex)
        {
            Values = new ObservableCollection<object>();
            foreach (object value in values)
                Values.Add(value);
            this.selectedValueIndex = selectedValueIndex;
        }

        public ObservableCollection<object> Values { get; private set; }

        public int SelectedValueIndex
        {
            get { return selectedValueIndex; }
            set
            {
                if (selectedValueIndex == value)
                    return;
                selectedValueIndex = value;
                OnPropertyChanged("SelectedValueIndex");
            }
        }

        public object SelectedValue
        {
            get
            {
                return (selectedValueIndex >= 0 && selectedValueIndex < Values.Count) ? Values[selectedValueIndex] : null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
