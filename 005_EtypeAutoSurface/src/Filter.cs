/*
 * Represents one replay-type filter: a flag, a label, a category, a colour, a checked state and a
 * per-channel byte array, where any value above zero counts as selected. Construction checks the
 * filter and sets every channel to 1. NumChannelsSelections summarises the array as a count or
 * "All". Its setter only raises a change notification, so bindings reread it after the array is
 * edited.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

// ReSharper disable CheckNamespace

namespace Etype_AutoSurface
{
    public class Filter : INotifyPropertyChanged
    {
        private bool _IsChecked = false;

        // Always construct with at least a channel selection list as this is what is shown in panel
        internal Filter(ulong flag, string name, string category, Color colour, int noSelectableChannels)
        {
            Flag = flag;
            Name = name;
            Category = category;
            Colour = colour;
            IsChecked = true;
            ChannelSelection = new byte[noSelectableChannels];
            for (int i = 0; i < ChannelSelection.Length; i++)
                ChannelSelection[i] = 1;
            // Nothing can have subscribed yet, so this notification and the one from the IsChecked
            // assignment reach no handler.
            OnPropertyChanged("NumChannelsSelections");
        }
        public UInt64 Flag { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public Color Colour { get; set; }
        public string NumChannelsSelections
        {
            get
            {
                int selcnt = 0;
                string info;
                foreach (var sel in ChannelSelection)
                    if (sel > 0) selcnt++;

                // For example, 64 entries with 10 nonzero give "10", and all nonzero give "All". A
                // zero-length array also gives "All", because 0 < 0 is false.
                if (selcnt < ChannelSelection.Length) // not all selected
                    info = string.Format("{0}", selcnt);
                else info = "All";
                return info;
            }
            set
            {
                // The assigned value is ignored, and assigning anything just prompts bindings to
                // recompute the summary.
                OnPropertyChanged("NumChannelsSelections");
            }
        }
        public byte[] ChannelSelection { get; set; }
       
        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
// ReSharper restore CheckNamespace
