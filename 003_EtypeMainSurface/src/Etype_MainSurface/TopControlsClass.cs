/*
 * Holds a strip index and a selection flag for a top control, raising PropertyChanged when either
 * is set through its property so bound views refresh.
 */
using System.Windows.Controls;
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class TopControlsClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Writing this public field directly skips the notification that CurrentlySelectedTop
        /// raises.
        /// </summary>
        public bool currentlyselectedtop;
        private int stripindex;
        public bool CustomStrip;

        public TopControlsClass(int ind, bool curselect, bool isCustom)
        {
            StripIndex = ind;
            currentlyselectedtop = curselect;
            CustomStrip = isCustom;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool CurrentlySelectedTop
        {
            get { return currentlyselectedtop; }
            set { currentlyselectedtop = value; NotifyUpdate("CurrentlySelectedTop"); }
        }

        public int StripIndex
        {
            get { return stripindex; }
            set { stripindex = value; NotifyUpdate("StripIndex"); }
        }

        private void NotifyUpdate(string fieldName)
        {
            // No handler is attached yet during construction, so this check lets the constructor's
            // StripIndex assignment pass without raising.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
