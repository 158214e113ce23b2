/*
 * Keeps the selection state, strip index and custom flag of one middle control strip. It raises
 * PropertyChanged when the selection or strip index property is set.
 */
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class MiddleControlsClass : INotifyPropertyChanged
    {
        bool currentlyselectedmiddle;
        private int stripindex;
        /// <summary>
        /// CustomStrip is public and raises no change notification.
        /// </summary>
        public bool CustomStrip;

        /// <summary>
        /// The constructor writes the backing fields directly, so no notification fires during
        /// construction.
        /// </summary>
        public MiddleControlsClass(int ind, bool curselect, bool isCustom)
        {
            stripindex = ind;
            currentlyselectedmiddle = curselect;
            CustomStrip = isCustom;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool CurrentlySelectedMiddle
        {
            get { return currentlyselectedmiddle; }
            set
            {
                currentlyselectedmiddle = value;
                NotifyUpdate("CurrentlySelectedMiddle");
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
