/*
 * Holds the on/off state of the centre touch screen's controls as one process-wide instance, with
 * every property read and write taken under the single shared lock _LockIt. Most flags are stored
 * and returned unchanged. Menu display and menu button enablement are tied together: while the
 * button is disabled, the menu is kept hidden and any requested menu state is remembered so it can
 * be restored when the button is enabled again.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;

namespace Etype_CentreSurface
{
	public sealed class CentreTouchScreenStatus
	{
		#region Constructor
		private CentreTouchScreenStatus()
		{

		}
		#endregion

		#region Singleton
		/// <summary>
		/// The instance is created once by the static field initializer, and the constructor is
		/// private, so every caller shares the same flags.
		/// </summary>
		public static CentreTouchScreenStatus SingletonInstance
		{
			get
			{
				return _instance;
			}
		}

		#endregion

		#region Public Methods
		public bool MenuDisplay
		{
			get
			{
				bool result;
				// The value is copied inside the lock and returned after the lock is released,
				// which is the pattern every getter here follows.
				lock (_LockIt)
				{
					result = menuDisplay;
				}
				return result;
			}
			// While the button is disabled, the requested value is kept in menuSavededStatus and
			// the menu is forced hidden. For example, setting true while disabled leaves
			// MenuDisplay false until isMenuButtonEnabled becomes true.
			set
			{
				lock (_LockIt)
				{
					if (IsMenuButtonEnabled == true)
					{
						menuDisplay = value;
					} else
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
				bool result;
				lock (_LockIt)
				{
					result = IsMenuButtonEnabled;
				}
				return result;
			}
			// The flag must be set before restoring, so the MenuDisplay setter sees the button
			// enabled and writes the saved value to menuDisplay instead of saving it again.
			set
			{
				lock (_LockIt)
				{
					IsMenuButtonEnabled = value;
					if (value == true)
					{
						// This re-enters _LockIt on the same thread, which C# locks allow. Trace:
						// menu shown, button disabled saves true and hides it, and enabling shows
						// it again. If MenuDisplay was set false while disabled, enabling leaves
						// it hidden.
						MenuDisplay = menuSavededStatus;
					} else
					{
						menuSavededStatus = MenuDisplay;
						// The field is written directly so the value remembered above is kept.
						menuDisplay = false;
					}
				}
			}
		}

		public bool Back
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = back;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					back = value;
				}
			}
		}

		public bool CueListDisplay
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = cueListDisplay;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					cueListDisplay = value;
				}
			}
		}

		public bool Store
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = store;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					store = value;
				}
			}
		}

		public bool IsPreviousEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = isPreviousEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					isPreviousEnabled = value;
					// The write is logged while the lock is still held, so other property access
					// waits for the logging call.
					Logger.Write($"IsPreviousEnabled set to {value}");
				}
			}
		}

		public bool Previous
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = previous;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					previous = value;
				}
			}
		}

		public bool IsNextEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = isNextEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					isNextEnabled = value;
				}
			}
		}

		public bool Next
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = next;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					next = value;
				}
			}
		}
		public bool CanScrollDown
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = canScrollDown;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					canScrollDown = value;
				}
			}
		}

		public bool CanScrollUp
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = canScrollUp;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					canScrollUp = value;
				}
			}
		}

		public bool IsUpdateEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = isUpdateEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					isUpdateEnabled = value;
				}
			}
		}

		public bool Update
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = update;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					update = value;
				}
			}
		}

		public bool VcaEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = vcaEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					vcaEnabled = value;
				}
			}
		}

		public bool MuteEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = muteEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					muteEnabled = value;
				}
			}
		}

		public bool DelayGroupEnabled
		{
			get
			{
				bool result;
				lock (_LockIt)
				{
					result = delayGroupEnabled;
				}
				return result;
			}
			set
			{
				lock (_LockIt)
				{
					delayGroupEnabled = value;
				}
			}
		}
		/// <summary>
		/// One lock object guards all flags, so access to different properties is serialized, and
		/// because it is public, other code can take it too.
		/// </summary>
		public static Object _LockIt = new Object();
		#endregion

		#region Private Fields
		static readonly CentreTouchScreenStatus _instance = new CentreTouchScreenStatus();
		private bool menuDisplay = false;
		private bool menuSavededStatus = false;
		/// <summary>
		/// This is the backing field for the isMenuButtonEnabled property; the differing
		/// capitalisation is what separates the field from the property.
		/// </summary>
		private bool IsMenuButtonEnabled = false;
		private bool back = false;
		private bool cueListDisplay = false;
		private bool store = false;
		private bool isPreviousEnabled = false;
		private bool previous = false;
		private bool isNextEnabled = false;
		private bool next = false;
		private bool isUpdateEnabled = false;
		private bool update = false;
		private bool canScrollDown = false;
		private bool canScrollUp = false;
		/// <summary>
		/// Unlike the other flags, these three start as true.
		/// </summary>
		private bool vcaEnabled = true;
		private bool muteEnabled = true;
		private bool delayGroupEnabled = true;
		#endregion
	}
}
