using System.ComponentModel;
using System.Windows.Input;
using Galritra.Utils.Commands;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.ViewModel {
	public class ProjectDetails : INotifyPropertyChanged {

        #region Constructors
        public ProjectDetails(string name, bool isChecked, bool isActive, AutomationVM ViewModel) {

            ProjectName = name;
			this.isChecked = isChecked;
            IsActive = isActive;
			myViewModel = ViewModel;
			modeImage = STR_NullImage;
        }
        #endregion Constructors

        #region Properties 
        const string STR_IsActive = "IsActive";
		const string STR_IsChecked = "IsChecked";
        const string STR_ProjectShowName = "ProjectShowName";
		//=============
		const string STR_NullImage = @"..\Images/Transparent.png";

		private bool   isActive;
        private bool   isChecked;
		private RelayCommand<object> projectButtonClickedCommand;
        private string projectName;
        private AutomationVM myViewModel;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                OnPropertyChanged(STR_IsActive);
            }
        }

        public bool IsChecked {
            get { return isChecked; }
            // Setting true needs Parent set, or Parent.ItemWasChecked throws; the constructor sets
            // the field directly, since Parent cannot be assigned before it runs.
            set {
                isChecked = value;
                OnPropertyChanged(STR_IsChecked);
		
				if (isChecked) {
					// Reassigns the same value, so its only effect is another IsActive change
					// notification.
					if (IsActive) {
						IsActive = true;
					}
					Parent.ItemWasChecked(this);
				}
            }
        }

		//=========Converter
		private string modeImage;
		private bool   isModeSet;
		private bool   isEnabled;

		public string ModeImage {
			get { return modeImage; }
			set {
				modeImage = value;
				OnPropertyChanged("ModeImage");
			}
		}

		public bool IsModeSet {
			get { return isModeSet; }
			set {
				isModeSet = value;
				// The notified name matches the property name IsModeSet, so bindings to
				// IsModeSet are refreshed.
				OnPropertyChanged("IsModeSet");
			}
		}
		//=========

		public bool IsEnabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}

		public Projects Parent { private get; set; }

        public ICommand ProjectButtonClickedCommand {
            get {
                if (projectButtonClickedCommand == null) {
                    projectButtonClickedCommand = new RelayCommand<object>(
                        param => ValidateProject(),  //Call Predicate Function
                        param => ProjectButtonClicked()); //Call Click Function when command is called
                }
				return projectButtonClickedCommand;
            }
        }

        public string ProjectName {
            get { return projectName; }
            set {
                projectName = value;
                // Notifies "ProjectShowName", not "ProjectName", so bindings must use that name to
                // update.
                OnPropertyChanged(STR_ProjectShowName);
            }
        }
        #endregion Properties

        #region Methods
        public bool ActivateIfSelected() {
			// Activation follows the check state, so an unchecked project is deactivated here.
			IsActive = IsChecked;
            return IsActive;
        }
				/// <summary>
                /// Handles a click on the project button.
                /// </summary>
                public void ProjectButtonClicked() {
                    Logger.Write(string.Format("ProjectName = {0}, IsActive = {1}, IsSelected = {2}", ProjectName,
                                 IsActive, IsChecked));
                    // Checking first makes this the only checked project before the selected name
                    // is written to the device model.
                    IsChecked = true;

                    AutoSurfaceDm.DM.SetStringValue(AutoSurfaceDeviceIDs.ProjectSelectedName, ProjectName);

                    // Only in the Projects view in normal mode does a press go to the device as a
                    // button press; in every other case it goes to the view model's edit handling.
                    if (myViewModel.CurrentView == AutomationVM.EditListView.VIEW_PROJECTS && myViewModel.CurrentMode == AutomationVM.FunctionMode.NORMAL) {
						// Select the project;
						AutoSurfaceDm.DM.SetSwitchValue(AutoSurfaceDeviceIDs.Out_ProjectAutoButtonPressed, 1);
						// Out is set to 1 and In is cleared to 0 on the same press.
						AutoSurfaceDm.DM.SetSwitchValue(AutoSurfaceDeviceIDs.In_ProjectAutoButtonPressed, 0);
					} else {
                        // edit mode
                        myViewModel.ProjectButtonClickedCommand();
					}

                    // Runs on both paths, after the selection and button values have been set.
                    AutoSurfaceDm.DM.AutoDump();
                }

		/// <summary>
		/// Returns the <see cref="T:System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents this instance.
		/// </returns>
		public override string ToString() {
			return ProjectName;
		}

		/// <summary>
		/// Raises the <see cref="E:PropertyChanged" /> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		private void OnPropertyChanged(string propertyName) {
			//If anything is listening
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Validates
		/// </summary>
		/// <returns>True or false whether or not the button is valid to be pressed</returns>
		private bool ValidateProject() {
			return true;
		}
		#endregion Methods
	} //ProjectDetails
} //namespace
