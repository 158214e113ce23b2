using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

namespace Etype_AutoSurface.ViewModel {
	public class UsbExportFiles : ObservableCollection<UsbExportFileDetails>,INotifyPropertyChanged {
		//=========
		const string STR_ActiveAutoElement = "ActiveAutoElement";

		private bool activeAutoElement;
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="UsbExportFiles"/> class.
		/// </summary>
		public UsbExportFiles() {
			CollectionChanged += Export_CollectionChanged;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UsbExportFiles"/> class that
		/// contains elements copied from the specified list.
		/// </summary>
		/// <param name="list">The list whose elements are copied to the new list.</param>
		public UsbExportFiles(List<UsbExportFileDetails> list)
			: base(list) {
		}

		/// <summary>
		/// Initializes a new instance of the Collection class that contains
		/// elements copied from the specified collection.
		/// </summary>
		/// <param name="collection">The collection whose elements are copied to the new list.</param>
		/// <remarks>
		/// This constructor is an O(n) operation, where n is the number of elements in collection.
		/// </remarks>
		public UsbExportFiles(IEnumerable<UsbExportFileDetails> collection)
			: base(collection) {
		}
		#endregion Constructors

		#region Methods
		public event PropertyChangedEventHandler PropertyChanged;

		public bool ActiveAutoElement {
			get { return activeAutoElement; }
			set {
				activeAutoElement = value;
				OnPropertyChanged(STR_ActiveAutoElement);
			}
		}

		/// <summary>
		/// Adds an item to the collection. We override this to set our back reference.
		/// </summary>
		/// <param name="item"></param>
		public new void Add(UsbExportFileDetails item) {
			// The back reference must be set before the item can be checked, because IsChecked
			// calls Parent. Adding through a base-type reference skips this method and leaves
			// Parent null.
			item.Parent = this;
			base.Add(item);
			item.PropertyChanged += item_PropertyChanged;
		}

		/// <summary>
		/// Returns null when nothing is checked or the collection is empty.
		/// </summary>
		public UsbExportFileDetails FindFirstSelected() {
			foreach (UsbExportFileDetails item in this) {
				if (item.IsChecked) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match; the first of any duplicate names is returned, and null if
		/// none matches.
		/// </summary>
		public UsbExportFileDetails FindExportFile(string exportFileName) {
			foreach (UsbExportFileDetails item in this) {
				if (item.ExportFileName == exportFileName) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Setting false on the others does not call back here, because the setter only notifies
		/// the parent on true.
		/// </summary>
		public void ItemWasChecked(UsbExportFileDetails checkedItem) {
			//Uncheck all the other export files
			foreach (UsbExportFileDetails item in this) {
				if (item != checkedItem) {
					item.IsChecked = false;
				}
			}
		}

		public int ProjectCount{
			get {
				var Count = 0;
				// Items whose path had no recognised extension count as projects, since Project is
				// the default FileType.
				foreach(var S in this) if(S.FileType == UsbExportFileDetails.ExportFileType.Project) Count++;
				return Count;
			}
		}

		public int ShowCount{
			get {
				var Count = 0;
				foreach(var S in this) if(S.FileType == UsbExportFileDetails.ExportFileType.Show) Count++;
				return Count;
			}
		}


		/// <summary>
		/// Checks the given export file and unchecks all the others.
		/// </summary>
		/// <param name="selectableExportFile">The export file to check.</param>
		public void Select(UsbExportFileDetails selectableExportFile) {
			// The setter already unchecks the others through Parent; the explicit call also covers
			// items whose Parent is not set.
			selectableExportFile.IsChecked = true;
			ItemWasChecked(selectableExportFile);
		}

		public void SetHighlight(bool highlighted) {
			// The setter already raises the change, so listeners get the same notification twice.
			ActiveAutoElement = highlighted;
			OnPropertyChanged(STR_ActiveAutoElement);
		}
		#endregion Methods
		#region privates
		/// <summary>
		/// Items the property changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			Debug.Assert(sender != null, "sender is null.");
			Debug.Assert(e != null, "e is null.");
			Debug.Assert(sender is UsbExportFileDetails);
		}

		private void OnPropertyChanged(string propertyName) {
			//If anything is listening
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void Export_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
		} //Export_CollectionChanged
		#endregion // privates
	}//UsbExportFiles
} //namespace
