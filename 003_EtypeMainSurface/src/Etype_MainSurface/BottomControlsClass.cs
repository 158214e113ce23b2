/*
 * Holds the selection state, strip index and custom flag for one bottom control strip. It raises
 * PropertyChanged when the selection or strip index property is set, so bound views refresh.
 */
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class BottomControlsClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Writing these public fields directly skips the change notification that the properties
        /// raise.
        /// </summary>
        public bool currentlyselectedbottom;
        public int stripindex;
        /// <summary>
        /// CustomStrip is a plain field and raises no notification when it changes.
        /// </summary>
        public bool CustomStrip;

        /// <summary>
        /// Assigns through the properties, so notifications are raised here, but no handler can be
        /// subscribed yet.
        /// </summary>
        public BottomControlsClass(int ind, bool curselect, bool IsCustom)
        {
            StripIndex = ind;
            CurrentlySelectedBottom = curselect;
            CustomStrip = IsCustom;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool CurrentlySelectedBottom
        {
            get { return currentlyselectedbottom; }
            set
            {
                currentlyselectedbottom = value;
                NotifyUpdate("CurrentlySelectedBottom");
            }
        }

        public int StripIndex
        {
            get { return stripindex; }
            set
            {
                stripindex = value;
                NotifyUpdate("StripIndex");
            }
        }

        private void NotifyUpdate(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
