using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// One drum of the SetDateandTime control (day, month, year, hour or minute). The selection is a
    /// 1-based position on the drum: position 1 is the first value, so with the hours 00..23 the
    /// hour 14 is position 15; 0, or a position past the end, selects no value.
    /// </summary>
    public class SetTimeTumblerData : INotifyPropertyChanged
    {
        private int selectedValueIndex;

        public SetTimeTumblerData(IEnumerable values, int selectedValueIndex, string delimiter)
        {
            Values = new ObservableCollection<object>();
            UpdateValues(values);
            this.selectedValueIndex = selectedValueIndex;
            Delimiter = delimiter;
        }

        public ObservableCollection<object> Values { get; private set; }

        /// <summary>
        /// Text shown after the drum, e.g. ":" between the hours and the minutes.
        /// </summary>
        public string Delimiter { get; private set; }

        public int SelectedValueIndex
        {
            get { return selectedValueIndex; }
            set
            {
                if (selectedValueIndex == value)
                    return;
                selectedValueIndex = value;
                OnPropertyChanged("SelectedValueIndex");
                OnPropertyChanged("SelectedValue");
            }
        }

        /// <summary>
        /// The value at the selected position. Setting a value of the drum selects its position; a
        /// null (the view's list emptied while the days are rebuilt) leaves the position as it is.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return (selectedValueIndex >= 1 && selectedValueIndex <= Values.Count) ? Values[selectedValueIndex - 1] : null;
            }
            set
            {
                if (value != null)
                    SelectedValueIndex = FindIndex(value);
            }
        }

        /// <summary>
        /// Adds the values to the drum; the callers clear it first when they rebuild it.
        /// </summary>
        public void UpdateValues(IEnumerable values)
        {
            foreach (object value in values)
                Values.Add(value);
        }

        /// <summary>
        /// The position of the value on the drum, or 0 when it is not on it.
        /// </summary>
        public int FindIndex(object value)
        {
            return Values.IndexOf(value) + 1;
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
