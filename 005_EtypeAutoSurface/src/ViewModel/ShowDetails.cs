using System.ComponentModel;
using System.Windows.Input;
using Galritra.Utils.Commands;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.ViewModel {
	/// <summary>
	/// One show button, in the active project's list or in the show edit list; the show's
	/// counterpart of ProjectDetails.
	/// </summary>
	public class ShowDetails : INotifyPropertyChanged {

        #region Constructors
        /// <summary>
        /// The checked flag goes to the field, not through IsChecked, so construction never calls
        /// Parent.ItemWasChecked and works before Parent is set.
        /// </summary>
        public ShowDetails(string name, bool isChecked, bool isActive, bool isEnabled, AutomationVM ViewModel) {
            ShowName = name;
			this.isChecked = isChecked;
            IsActive = isActive;
            IsEnabled = isEnabled;
			myViewModel = ViewModel;
			modeImage = STR_NullImage;
        }
        #endregion Constructors

        #region Properties
		const string STR_NullImage = @"..\Images/Transparent.png";

		private bool   isActive;
        private bool   isChecked;
		private bool   isEnabled;
		private string modeImage;
		private RelayCommand<object> showButtonClickedCommand;
        private string showName;
        private AutomationVM myViewModel;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        public bool IsChecked {
            get { return isChecked; }
            // Setting true needs Parent set (Shows.Add sets it).
            set {
                // Raises the change and calls ItemWasChecked even when the value is unchanged, so
                // checking an already checked show notifies the parent again.
                isChecked = value;
                OnPropertyChanged("IsChecked");
				if (isChecked) {
					Parent.ItemWasChecked(this);
				}
            }
        }

		public string ModeImage {
			get { return modeImage; }
			set {
				modeImage = value;
				OnPropertyChanged("ModeImage");
			}
		}

		public bool IsEnabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}

		/// <summary>
		/// Only the owning list is meant to set this; nothing outside reads it.
		/// </summary>
		public Shows Parent { private get; set; }

        public ICommand ShowButtonClickedCommand {
            get {
                // Built once on first use; the command can always execute.
                return showButtonClickedCommand ?? (showButtonClickedCommand = new RelayCommand<object>(
                        param => true,
                        param => ShowButtonClicked()));
            }
        }

        public string ShowName {
            get { return showName; }
            set {
                showName = value;
                OnPropertyChanged("ShowName");
            }
        }
        #endregion Properties

        #region Methods
		/// <summary>
		/// Selects this show, then lets the view model act on it: a button of the active
		/// project's list activates the show, one of the edit list runs the current mode.
		/// </summary>
		public void ShowButtonClicked() {
            Logger.Write(string.Format("ShowName = {0}, IsActive = {1}, IsSelected = {2}", ShowName, IsActive, IsChecked));
            // This comes first: it calls Parent.ItemWasChecked and throws if Parent is unset.
            IsChecked = true;
            // The selected name is written before either view model command runs, so they find it
            // already set.
            AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.ShowSelectedName, ShowName);
            // A reference comparison: only the list object held as ActiveProjectShows takes the
            // project path.
            if (Parent == myViewModel.ActiveProjectShows) {
                myViewModel.ProjShowButtonClickedCommand();
            } else {
                myViewModel.ShowButtonClickedCommand();
            }
            AutoSurfaceDm.DM.AutoDump();
        }

		public override string ToString() {
			return ShowName;
		}

		private void OnPropertyChanged(string propertyName) {
			// No handler attached means no event.
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion Methods
	} //ShowDetails
} //namespace
