/*
 * Wraps one LorroFen cue in a bindable view model for the centre-surface UI. The static Create
 * method copies the cue's fields across and derives the HasFilter, HasEvents and HasAutoFade flags
 * from the cue data. Most setters raise OnPropertyChanged with the property's own name so bound
 * controls refresh. Number, Time, Valid, Reference, ReplayScopeMask and the fade byte arrays are
 * plain stores that raise nothing, so later changes to them do not reach the UI by themselves.
 */
namespace Etype_CentreSurface.ViewModel
{
    using LorroFen;
    using LorroFen.Model;
    using SharedResources;
    using SharedUserControls;
    using System.Collections.Generic;
    using Etype_CentreSurface.UIDataShare;
    using System.Windows;

    public class CueVM : ViewModelBase
    {
        string _Reference;
        /// <summary>
        /// Each of these strings must match its property name exactly, or OnPropertyChanged names a
        /// property the bindings never refresh.
        /// </summary>
        private const string STR_DisplayCueNumber = "DisplayCueNumber";
        private const string STR_IsCurrent = "IsCurrent";
        private const string STR_IsPrevious = "IsPrevious";
        private const string STR_IsNext = "IsNext";
        private const string STR_RecallProgress = "RecallProgress";
        private const string STR_Status = "Status";

        string displayCueNum;
        /// <summary>
        /// The private constructor means instances can only come from Create, so every CueVM starts
        /// from a cue's data.
        /// </summary>
        private CueVM() { }

        public static CueVM Create(LorroFen.Model.Cue cue)
        {
            // AutofadeUpTime is assigned before AutofadeDownTime, and each setter checks both
            // values. For example, up 0 and down 500: the up setter sees both at 0 and does
            // nothing, then the down setter sees 500 and sets HasAutoFade.
            var vm = new CueVM
            {
                Number = cue.Number,
                Description = cue.Description,
                Valid = cue.Valid,
                Name = cue.Name,
                Time = cue.Time,
                Reference = cue.Reference,
                RecallProgress = false, // init to false
                Status = cue.Status,
                ReplayScopeMask = cue.ReplayScopeMask,
                AutofadeUpTime = cue.AutofadeUpTime,
                AutofadeDownTime = cue.AutofadeDownTime,
                AutoFadeChannels = cue.AutoFadeChannels,
                AutoFadeBusses = cue.AutoFadeBusses,
                DisplayCueNumber = cue.Number
            };
            // The mask is at least 8 exactly when a bit at position 3 or higher is set. For
            // example, a mask of 7 gives false and a mask of 8 gives true.
            vm.HasFilter = cue.ReplayScopeMask >= 8UL;
            // Any non-null EventList counts, so an empty list still sets HasEvents to true.
            vm.HasEvents = cue.EventList != null ;
            // The list is a reference type, so this view model and the cue share the same list
            // object.
            vm.FilterSelectionList = cue.FilterSelectionList;
            vm.IsLocked = cue.IsLocked;
            vm.OnPropertyChanged(STR_IsCurrent); // update property binding in converters and checkbox checking
            vm.OnPropertyChanged(STR_IsPrevious);
            vm.OnPropertyChanged(STR_IsNext);


            return vm;
        }

        /// <summary>
        /// This property raises no change notification, so assigning a new list after Create will
        /// not refresh bindings.
        /// </summary>
        public List<CueFilterSelection> FilterSelectionList { get; set; }

        private bool isCurrent;
        public bool IsCurrent
        {
            get { return isCurrent; }
            set
            {
                isCurrent = value;
                OnPropertyChanged(STR_IsCurrent);
            }
        }

        private bool isPrevious;
        public bool IsPrevious
        {
            get { return isPrevious; }
            set
            {
                isPrevious = value;
                OnPropertyChanged(STR_IsPrevious);
            }
        }

        private bool isNext;
        public bool IsNext
        {
            get { return isNext; }
            set
            {
                isNext = value;
                OnPropertyChanged(STR_IsNext);
            }
        }

        private bool recallProgress;
        public bool RecallProgress
        {
            get { return recallProgress; }
            set
            {
                recallProgress = value;
                OnPropertyChanged(STR_RecallProgress);
            }
        }

        /// <summary>
        /// Unlike most properties here, Reference raises no change notification.
        /// </summary>
        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }

        public ulong ReplayScopeMask { get; set; }

        private StaticCueData.CueStatus status;
        public StaticCueData.CueStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged(STR_Status);
            }
        }

        public string Time { get; set; }

        public bool Valid { get; set; }

        /// <summary>
        /// Name starts as an empty string rather than null, so Name stays non-null until a null is
        /// assigned to it.
        /// </summary>
        private string name = "";
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public string Number { get; set; }


        bool _IsLocked;
        public bool IsLocked
        {
            get
            {
                return _IsLocked;
            }
            set
            {
                _IsLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        bool hasFilter;
        public bool HasFilter
        {
            get
            {
                return hasFilter;
            }
            set
            {
                hasFilter = value;
                OnPropertyChanged("HasFilter");
            }

        }

        /// <summary>
        /// DisplayCueNumber starts equal to Number but is stored and notified on its own, so it can
        /// be changed without touching Number.
        /// </summary>
        public string DisplayCueNumber
        {
            get { return displayCueNum; }
            set
            {
                displayCueNum = value;
                OnPropertyChanged(STR_DisplayCueNumber);
            }
        }



        int _AutofadeUpTime;
        /// <summary>
        /// This setter never raises a notification of its own. It can only set HasAutoFade to true
        /// and never clears it.
        /// </summary>
        public int AutofadeUpTime
        {
            get
            {
                return _AutofadeUpTime;
            }
            set
            {
                _AutofadeUpTime = value;
                if (_AutofadeUpTime > 0 || _AutofadeDownTime > 0)
                    HasAutoFade = true;
            }
        }

        int _AutofadeDownTime;
        /// <summary>
        /// This setter mirrors AutofadeUpTime: either time above zero turns HasAutoFade on.
        /// </summary>
        public int AutofadeDownTime
        {
            get
            {
                return _AutofadeDownTime;
            }
            set
            {
                _AutofadeDownTime = value;
                if (_AutofadeUpTime > 0 || _AutofadeDownTime > 0)
                    HasAutoFade = true;
            }
        }

        bool _HasAutoFade;
        /// <summary>
        /// This is the only setter that raises the "HasAutoFade" notification, so bindings learn of
        /// the fade state through this property.
        /// </summary>
        public bool HasAutoFade
        {
            get
            {
                return _HasAutoFade;
            }
            set
            {
                _HasAutoFade = value;
                OnPropertyChanged("HasAutoFade");
            }
        }

        bool hasEvents;
        public bool HasEvents
        {
            get { return hasEvents; }
            set
            {
                hasEvents = value;
                OnPropertyChanged("HasEvents");
            }
        }

        public byte[] AutoFadeChannels { get; set; }
        public byte[] AutoFadeBusses { get; set; }
    }
}
