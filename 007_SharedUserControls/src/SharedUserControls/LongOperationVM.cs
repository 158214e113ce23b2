/*
 * A single shared view model for a long-running operation, holding a progress value and a title
 * that raise change notifications. The constructor is private, so Factory is the only way to get
 * the instance: the first call creates it, and every call replaces the title and resets
 * LongOpCancelled to false. CommandCancel's execute action raises EventLongOpCancelRequested.
 * Because the instance lives on, handlers attached to that event stay attached across Factory
 * calls. CancelLongOp does not set LongOpCancelled itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using SharedUserControls;
using Galritra.Utils.Commands;

namespace SharedUserControls
{
    public class LongOperationVM : ViewModelBase, INotifyPropertyChanged
    {
        const string STR_LongOpValue = "LongOpValue";
        const string STR_LongOpTitle = "LongOpTitle";

        public event EventHandler EventLongOpCancelRequested;

        private int longOpValue;
        public ICommand CommandCancel
        {
            get
            {
                // Created lazily on first read and reused after that. Because CommandCancelRC has
                // a public setter, a value assigned there replaces this command.
                if (CommandCancelRC == null)
                    CommandCancelRC = new RelayCommand<object>(param => CanCreate(), param => this.CancelLongOp());

                return CommandCancelRC;
            }
        }
        public RelayCommand<object> CommandCancelRC { get; set; }


        public bool LongOpCancelled { get; set; }

        public int LongOpValue
        {
            get
            {
                return this.longOpValue;
            }

            set
            {
                longOpValue = value;
                // Raises the notification on every set, even when the value is unchanged.
                OnPropertyChanged(STR_LongOpValue);
            }
        }
        private string longOpTitle;
        public string LongOpTitle
        {
            get
            {
                return this.longOpTitle;
            }

            set
            {
                longOpTitle = value;
                OnPropertyChanged(STR_LongOpTitle);
            }
        }


        LongOperationVM() { }

        static LongOperationVM instance;
        /// <summary>
        /// With the title "Saving", a first call creates the instance. A later call with "Loading"
        /// returns that same object with its title changed and LongOpCancelled reset, while
        /// LongOpValue keeps its old value.
        /// </summary>
        public static LongOperationVM Factory(string title)
        {
            if (instance == null)
            {
                instance = new LongOperationVM();
            }
            instance.LongOpTitle = title;
            instance.LongOpCancelled = false;
            return instance;
        }

        public void CancelLongOp()
        {
            // With no subscribers the cancel request is dropped; when raised, the sender is always
            // null.
            if (EventLongOpCancelRequested != null)
                EventLongOpCancelRequested(null, EventArgs.Empty);
        }


        /// <summary>
        /// Always true, so the cancel command can always execute.
        /// </summary>
        static bool CanCreate()
        {
            return true;
        }
    }


}
