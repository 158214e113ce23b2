/*
 * Process-wide store of the central touch screen's button and display flags, reached through
 * SingletonInstance, which the static initializer creates once. Every property reads and writes
 * under the one static _LockIt, so access to each flag is serialized. The lock is public, so other
 * code can take it as well. Most properties are plain flags, but MenuDisplay and
 * isMenuButtonEnabled work as a pair: the menu can show only while the menu button is enabled, and
 * a request made while the button is disabled is saved and applied once it is enabled again.
 */
using System;
using Galritra.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public sealed class CentreTouchScreenStatus
    {
        /// <summary>
        /// Monitor locks are reentrant, so the isMenuButtonEnabled setter can call the MenuDisplay
        /// setter while it already holds this lock.
        /// </summary>
        public static Object _LockIt = new Object();


        /// <summary>
        /// The static readonly initializer creates the single instance, and the private constructor
        /// stops other code from making more.
        /// </summary>
        private static readonly CentreTouchScreenStatus _instance = new CentreTouchScreenStatus();
        private CentreTouchScreenStatus()
        {
        }

        public static CentreTouchScreenStatus SingletonInstance
        {
            get
            {
                return _instance;
            }
        }

        private bool menuDisplay;
        /// <summary>
        /// Holds the menu state that was requested while the button was disabled, or the state that
        /// was showing when the button was last disabled.
        /// </summary>
        private bool menuSavededStatus = false;
        /// <summary>
        /// Starts false, so the menu stays hidden until isMenuButtonEnabled is set to true.
        /// </summary>
        private bool IsMenuButtonEnabled = false;
        public bool MenuDisplay
        {
            get
            {
                lock (_LockIt)
                {
                    return menuDisplay;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    // For example, while the button is disabled, setting true saves true and keeps
                    // the menu hidden. When isMenuButtonEnabled is later set to true, that saved
                    // true is applied and the menu shows.
                    if (IsMenuButtonEnabled == true)
                        menuDisplay = value;
                    else
                    {
                        menuSavededStatus = value;
                        menuDisplay = false;
                    }
                }
            }
        }
        public bool isMenuButtonEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return IsMenuButtonEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    // The flag is set before MenuDisplay is assigned, so that the setter takes the
                    // enabled branch and applies the saved state. In the reverse order, the saved
                    // value would just be copied onto itself and the menu would stay hidden.
                    IsMenuButtonEnabled = value;
                    if (value == true)
                    { 
                        MenuDisplay = menuSavededStatus; 
                    }
                    else
                    {
                        // Disabling keeps what was showing, so a menu that was shown, then
                        // disabled and enabled again, shows once more.
                        menuSavededStatus = MenuDisplay;
                        menuDisplay = false;
                    }
                }
            }
        }

        private bool back;
        public bool Back
        {
            get
            {
                lock (_LockIt)
                {
                    return back;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    back = value;
                }
            }
        }

        private bool cueListDisplay;
        public bool CueListDisplay
        {
            get
            {
                lock (_LockIt)
                {
                    return cueListDisplay;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    cueListDisplay = value;
                }
            }
        }

        private bool store;
        public bool Store
        {
            get
            {
                lock (_LockIt)
                {
                    return store;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    store = value;
                }
            }
        }

        private bool isPreviousEnabled;
        public bool IsPreviousEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return isPreviousEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    isPreviousEnabled = value;
                    // Logs every assignment, including ones that leave the value unchanged.
                    Logger.Write("IsPreviousEnabled set to " + value.ToString());
                }
            }
        }

        private bool previous;
        public bool Previous
        {
            get
            {
                lock (_LockIt)
                {
                    return previous;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    previous = value;
                }
            }
        }

        private bool isNextEnabled;
        public bool IsNextEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return isNextEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    isNextEnabled = value;
                }
            }
        }

        private bool next;
        public bool Next
        {
            get
            {
                lock (_LockIt)
                {
                    return next;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    next = value;
                }
            }
        }


        private bool canScrollDown;
        public bool CanScrollDown
        {
            get
            {
                lock (_LockIt)
                {
                    return canScrollDown;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    canScrollDown = value;
                }
            }
        }

        private bool canScrollUp;
        public bool CanScrollUp
        {
            get
            {
                lock (_LockIt)
                {
                    return canScrollUp;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    canScrollUp = value;
                }
            }
        }

        private bool isUpdateEnabled;
        public bool IsUpdateEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return isUpdateEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    isUpdateEnabled = value;
                }
            }
        }

        private bool update;
        public bool Update
        {
            get
            {
                lock (_LockIt)
                {
                    return update;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    update = value;
                }
            }
        }


        /// <summary>
        /// The VCA, mute and delay-group flags start true; every other flag in this class starts
        /// false.
        /// </summary>
        private bool vcaEnabled = true;
        public bool VcaEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return vcaEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    vcaEnabled = value;
                }
            }
        }

        private bool muteEnabled = true;
        public bool MuteEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return muteEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    muteEnabled = value;
                }
            }
        }

        private bool delayGroupEnabled = true;
        public bool DelayGroupEnabled
        {
            get
            {
                lock (_LockIt)
                {
                    return delayGroupEnabled;
                }
            }
            set
            {
                lock (_LockIt)
                {
                    delayGroupEnabled = value;
                }
            }
        }
    }

}
