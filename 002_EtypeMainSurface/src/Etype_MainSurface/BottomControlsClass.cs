/*
 * Holds the state of one bottom control: its strip index, whether it is the selected one, and
 * whether the strip is custom. Changes made through the StripIndex and CurrentlySelectedBottom
 * properties raise PropertyChanged with the property's name, so bound views refresh.
 */
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class BottomControlsClass : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are public, so writing them directly skips the change notification that the
        /// matching properties raise.
        /// </summary>
        public int     stripindex;
        public bool    currentlyselectedbottom		= false;
        /// <summary>
        /// CustomStrip has no property wrapper, so changing it never notifies bound views.
        /// </summary>
        public bool    CustomStrip					= false;

        public BottomControlsClass(int ind, bool curselect, bool IsCustom)
        {
            // The constructor goes through the properties, but no handler can be subscribed yet,
            // so these assignments raise no event.
            StripIndex               = ind;
            CurrentlySelectedBottom  = curselect;
            CustomStrip              = IsCustom;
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
            // With no subscribers the event is null, and the notification is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
