using System.Collections.ObjectModel;

namespace Etype_AutoSurface.ViewModel {
	/// <summary>
	/// The project buttons of the project/show manager: at most one is checked (the selected
	/// project) and one marked active.
	/// </summary>
	public class Projects : ObservableCollection<ProjectDetails> {
		/// <summary>
		/// Adds an item and sets its back reference, which IsChecked needs.
		/// </summary>
		public new void Add(ProjectDetails item) {
			item.Parent = this;
			base.Add(item);
		}

		/// <summary>
		/// Returns null when nothing is checked or the collection is empty.
		/// </summary>
		public ProjectDetails FindFirstSelected() {
			foreach (ProjectDetails item in this) {
				if (item.IsChecked) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match; null if no project has this name.
		/// </summary>
		public ProjectDetails FindProject(string name) {
			foreach (ProjectDetails item in this) {
				if (item.ProjectName == name) {
					return item;
				}
			}
			return null;
		}

		public void ItemWasChecked(ProjectDetails checkedItem) {
			foreach (ProjectDetails item in this) {
				if (item != checkedItem) {
					item.IsChecked = false;
				}
			}
		}

		/// <summary>
		/// Marks the project of this name active and every other one inactive.
		/// </summary>
		public void IndicateActive(string activeName) {
			foreach (ProjectDetails item in this) {
				item.IsActive = item.ProjectName == activeName;
			}
		}

		/// <summary>
		/// Checks the project of this name, which unchecks the others; no match changes nothing.
		/// </summary>
		public void IndicateSelected(string selectedName) {
			foreach (ProjectDetails item in this) {
				if (item.ProjectName == selectedName) {
					item.IsChecked = true;
				}
			}
		}
	} //Projects
} //namespace
