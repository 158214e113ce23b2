/*
 * Tracks one middle control's strip index, selection state and custom-strip flag. Changing the
 * index or selection through the properties raises PropertyChanged so that bound views update.
 */
using System.ComponentModel;

namespace Etype_MainSurface
{
    public class MiddleControlsClass : INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike the bottom-control class, these fields are private, so outside code can only
        /// change them through the notifying properties.
        /// </summary>
        private int stripindex;
        private bool currentlyselectedmiddle = false;
        /// <summary>
        /// A plain public field with no notifying property, so changing it never notifies bound
        /// views.
        /// </summary>
        public bool CustomStrip = false;


        public MiddleControlsClass(int ind, bool curselect, bool isCustom)
        {
            // The constructor writes the fields directly, so creating an instance raises no change
            // events.
            stripindex               = ind;
            currentlyselectedmiddle  = curselect;
            CustomStrip              = isCustom;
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
            // When nothing has subscribed, PropertyChanged is null and the notification is
            // skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
