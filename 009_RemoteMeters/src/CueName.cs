using System.ComponentModel;

namespace RemoteMeters
{
    /// <summary>
    /// One entry of the remote cue list: its number and name, and whether it is the current, the
    /// next or the last cue. Text is what the list shows, with a marker for each flag.
    /// </summary>
    public class CueName : INotifyPropertyChanged
    {
        private bool cCurrent;
        private bool cIsNext;
        private bool cIsLast;

        public CueName(string name, bool current, int number, bool isNext, bool isLast)
        {
            Name = name;
            Number = number;
            cCurrent = current;
            cIsNext = isNext;
            cIsLast = isLast;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public int Number { get; private set; }

        public bool CCurrent
        {
            get { return cCurrent; }
            set { cCurrent = value; OnPropertyChanged("CCurrent"); }
        }

        public bool CIsNext
        {
            get { return cIsNext; }
            set { cIsNext = value; OnPropertyChanged("CIsNext"); }
        }

        public bool CIsLast
        {
            get { return cIsLast; }
            set { cIsLast = value; OnPropertyChanged("CIsLast"); }
        }

        public string Text
        {
            get
            {
                string marker = cCurrent ? "> " : cIsNext ? "+ " : cIsLast ? "- " : "  ";
                return string.Format("{0}{1} {2}", marker, Number, Name);
            }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
                handler(this, new PropertyChangedEventArgs("Text"));
            }
        }
    }
}
