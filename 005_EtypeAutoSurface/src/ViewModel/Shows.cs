using System.Collections.ObjectModel;

namespace Etype_AutoSurface.ViewModel {
	/// <summary>
	/// The show buttons of a project (all its shows, or the active project's): at most one is checked (the selected
	/// show) and one marked active.
	/// </summary>
	public class Shows : ObservableCollection<ShowDetails> {
		/// <summary>
		/// Adds an item and sets its back reference, which IsChecked needs.
		/// </summary>
		public new void Add(ShowDetails item) {
			item.Parent = this;
			base.Add(item);
		}

		/// <summary>
		/// Returns null when nothing is checked or the collection is empty.
		/// </summary>
		public ShowDetails FindFirstSelected() {
			foreach (ShowDetails item in this) {
				if (item.IsChecked) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match; null if no show has this name.
		/// </summary>
		public ShowDetails FindShow(string name) {
			foreach (ShowDetails item in this) {
				if (item.ShowName == name) {
					return item;
				}
			}
			return null;
		}

		public void ItemWasChecked(ShowDetails checkedItem) {
			foreach (ShowDetails item in this) {
				if (item != checkedItem) {
					item.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Marks the show of this name active and every other one inactive.
		/// </summary>
		public void IndicateActive(string activeName) {
			foreach (ShowDetails item in this) {
				item.IsActive = item.ShowName == activeName;
			}
		}

		/// <summary>
		/// Checks the show of this name, which unchecks the others; no match changes nothing.
		/// </summary>
		public void IndicateSelected(string selectedName) {
			foreach (ShowDetails item in this) {
				if (item.ShowName == selectedName) {
					item.IsChecked = true;
				}
			}
		}
	} //Shows
} //namespace
