/*
 * Builds a display-side view of a Cue that can only be obtained through the static Create method,
 * which copies the cue's fields and derives the HasFilter, HasEvents and HasAutoFade flags from
 * them. Most settable display properties store their value and then raise a change notification by
 * name through the base class's OnPropertyChanged. The auto-properties, Reference and the two
 * autofade times raise none. The current, previous and next position flags start false and are
 * only changed by later assignments.
 */
namespace Etype_CentreSurface.ViewModel
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using LorroFen;
    using SharedResources;
    using SharedUserControls;

    using LorroFen.Model;

    public class CueVM : ViewModelBase
    {
// ReSharper disable InconsistentNaming
        private const string STR_DisplayCueNumber = "DisplayCueNumber";
        private const string STR_IsCurrent = "IsCurrent";
        private const string STR_IsPrevious = "IsPrevious";
        private const string STR_IsNext = "IsNext";
        private const string STR_RecallProgress = "RecallProgress";
        private const string STR_Status = "Status";
// ReSharper restore InconsistentNaming
        #region **********************************************  Properties  ***********************************************

        #region GUI Properties [DisplayCueNumber, IsCurrent, IsPrevious, IsNext]

        private string displayCueNum;

        public string DisplayCueNumber
        {
            get
            {
                return this.displayCueNum;
            }
            set
            {

                this.displayCueNum = value;
                this.OnPropertyChanged(CueVM.STR_DisplayCueNumber);
            }
        }


        private bool isCurrent;


        public bool IsCurrent
        {
            get
            {
                return this.isCurrent;

            }
            set
            {
                this.isCurrent = value;
                this.OnPropertyChanged(CueVM.STR_IsCurrent);
            }
        }


        private bool isPrevious;


        public bool IsPrevious
        {
            get
            {
                return this.isPrevious;

            }
            set
            {

                this.isPrevious = value;
                this.OnPropertyChanged(CueVM.STR_IsPrevious);

            }
        }


        private bool isNext;


        public bool IsNext
        {
            get
            {
                return this.isNext;

            }
            set
            {
                this.isNext = value;
                this.OnPropertyChanged(CueVM.STR_IsNext);

            }
        }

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
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }



        /// <summary>
        /// Set only from the cue in Create; the setter notifies like the other display flags.
        /// </summary>
        private bool _IsLocked;

        public bool IsLocked
        {
            get
            {
                return this._IsLocked;

            }
            set
            {
                this._IsLocked = value;
                this.OnPropertyChanged("IsLocked");
            }
        }



        private bool hasFilter = false;

        public bool HasFilter
        {
            get
            {
                return this.hasFilter;

            }
            set
            {
                this.hasFilter = value;
                this.OnPropertyChanged("HasFilter");
            }
        }



        /// <summary>
        /// Holds the fade-up time as given by the cue; no unit is stated or converted here.
        /// </summary>
        private int _AutofadeUpTime;

        public int AutofadeUpTime
        {
            get
            {
                return this._AutofadeUpTime;
            }

            // No change notification is raised for this value, only for HasAutoFade when the
            // condition holds. The setter can only turn HasAutoFade on; setting both times back to
            // 0 leaves it true.
            set
            {
                this._AutofadeUpTime = value;
                if (this._AutofadeUpTime > 0 || this._AutofadeDownTime > 0)
                    this.HasAutoFade = true;
            }
        }
        private int _AutofadeDownTime;

        public int AutofadeDownTime
        {
            get
            {
                return this._AutofadeDownTime;
            }
            // Tests the already stored up time together with the new down time. Create assigns the
            // up time first, so a cue with up 0 and down 200 leaves the flag unchanged on the
            // first setter (0 or 0) and sets it on this one (0 or 200).
            set
            {
                this._AutofadeDownTime = value;
                if (this._AutofadeUpTime > 0 || this._AutofadeDownTime > 0)
                    this.HasAutoFade = true;
            }
        }


        /// <summary>
        /// Defaults to false and stays false for a cue whose fade times are both 0 or negative.
        /// </summary>
        private bool _HasAutoFade;

        public bool HasAutoFade
        {
            get
            {
                return this._HasAutoFade;
            }
            set
            {
                this._HasAutoFade = value;
                this.OnPropertyChanged("HasAutoFade");
            }
        }


        private bool hasEvents;

        public bool HasEvents
        {
            get
            {
                return this.hasEvents;
            }
            set
            {
                this.hasEvents = value;
                this.OnPropertyChanged("HasEvents");
            }
        }

        #endregion GUI Properties



        #region cue properties
        public string Number
        {
            get;
            set;
        }

        public byte[] AutoFadeChannels
        {
            get;
            set;
        }

        public byte[] AutoFadeBusses
        {
            get;
            set;
        }

        /// <summary>
        /// Taken directly from the cue in Create; this class only stores it.
        /// </summary>
        public List<CueFilterSelection> FilterSelectionList
        {
            get;
            set;
        }

        /// <summary>
        /// Create derives HasFilter from this value: anything below 8 gives false, 8 or more gives
        /// true, so 7 gives false and 8 gives true.
        /// </summary>
        public ulong ReplayScopeMask
        {
            get;
            set;
        }

        private bool recallProgress;
        public bool RecallProgress
        {
            get
            {
                return recallProgress;
            }
            set
            {
                recallProgress = value;
                this.OnPropertyChanged(CueVM.STR_RecallProgress);

            }
        }



        private string _Reference;
        /// <summary>
        /// Unlike the neighbouring display properties, assigning Reference raises no change
        /// notification.
        /// </summary>
        public string Reference
        {
            get
            {
                return _Reference;
            }
            set
            {
                _Reference = value;
            }
        }

        private StaticCueData.CueStatus status;

        /// <summary>
        /// The setter notifies on every assignment, even when the status does not change.
        /// </summary>
        public StaticCueData.CueStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                this.OnPropertyChanged(CueVM.STR_Status);

            }
        }

        public string Time
        {
            get;
            set;
        }

        public bool Valid
        {
            get;
            set;
        }

        #endregion

        #endregion *******************************************************************************************************




        /// <summary>
        /// The private constructor leaves Create as the only way to build an instance, so the
        /// derived flags are always filled in.
        /// </summary>
        private CueVM()
        {
        }


        /// <summary>
        /// Copies the cue into a new view model, derives the display flags and returns it;
        /// DisplayCueNumber starts as the same text as Number.
        /// </summary>
        public static CueVM Create(Cue cue)
        {
            // The assertion only runs in debug builds. In a release build a null cue fails with a
            // NullReferenceException on its first field read in the initializer.
            Debug.Assert(cue != null, "cue is null.");

            // The initializer runs the setters in the listed order. That order is why
            // AutofadeUpTime is stored before AutofadeDownTime re-evaluates HasAutoFade.
            // RecallProgress is explicitly reset to false regardless of the cue.
            CueVM newDestinationVm = new CueVM()
            {
                Number = cue.Number,
                Description = cue.Description,
                Valid = cue.Valid,
                Name = cue.Name,
                Time = cue.Time,
                Reference = cue.Reference,
                RecallProgress = false,
                Status = cue.Status,
                ReplayScopeMask = cue.ReplayScopeMask,
                AutofadeUpTime = cue.AutofadeUpTime,
                AutofadeDownTime = cue.AutofadeDownTime,
                AutoFadeChannels = cue.AutoFadeChannels,
                AutoFadeBusses = cue.AutoFadeBusses,

                DisplayCueNumber = cue.Number
            };
            newDestinationVm.HasFilter = cue.ReplayScopeMask < 8 ? false : true;

            // HasEvents depends only on the list being non-null, so a cue with an empty, non-null
            // EventList still reports true.
            newDestinationVm.HasEvents = cue.EventList == null ? false : true;

            newDestinationVm.FilterSelectionList = cue.FilterSelectionList;

            newDestinationVm.IsLocked = cue.IsLocked;

            // The three position flags are never assigned in Create and remain false. These calls
            // raise notifications for them anyway, alongside those already raised by the
            // initializer's setters.
            newDestinationVm.OnPropertyChanged(CueVM.STR_IsCurrent);
            newDestinationVm.OnPropertyChanged(CueVM.STR_IsPrevious);
            newDestinationVm.OnPropertyChanged(CueVM.STR_IsNext);

            return newDestinationVm;
        }
    }
}
