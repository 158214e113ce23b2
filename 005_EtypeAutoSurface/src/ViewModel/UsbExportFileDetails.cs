/*
 * Holds one file found for USB export as a bindable item, raising PropertyChanged for each
 * displayed value. Setting its path classifies it as a project or show file and picks its icon.
 * Checking it asks its parent collection to uncheck the others, and a button click checks it and
 * then tells the automation view model. The parent must be assigned, as UsbExportFiles.Add does,
 * before the item is checked.
 */
#region Using statements
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Galritra.Utils.Commands;
using Microsoft.Practices.EnterpriseLibrary.Logging;
#endregion Using statements
namespace Etype_AutoSurface.ViewModel{
    public class UsbExportFileDetails : INotifyPropertyChanged {
		#region constructors
		public UsbExportFileDetails(AutomationVM ViewModel)
		{
			_myViewModel      = ViewModel;
			// The mode icon starts as the transparent image until another value is set.
			modeImage = STR_NullImage;
		}
        #endregion constructors

        #region Properties 
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsChecked {
            get { return _IsChecked; }
            set {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
                // Only a true value calls the parent, so no further calls follow when
                // ItemWasChecked sets the other items to false; a null Parent makes this throw.
                if (_IsChecked) {
					Parent.ItemWasChecked(this);
				}
            }
        }

		public UsbExportFiles Parent { get; set; }

		public ICommand ExportFileButtonClickedCommand {
			get {
				// Created on first access and then reused; ValidateExportFile returns true, so the
				// command can always execute.
				return _exportFileButtonClickedCommand ?? (_exportFileButtonClickedCommand = new RelayCommand<object>(
					   param => ValidateExportFile(),
					   param => ExportFileButtonClicked()));
			}
		}

		public string ExportFileName {
            get { return _exportFileName; }
            set {
                _exportFileName = value;
                OnPropertyChanged("ExportFileName");
            }
        }

		/// <summary>
		/// This and the next two flags are stored values that notify on change; this class never
		/// sets them itself.
		/// </summary>
		public bool HasProjectSettings {
            get { return _HasProjectSettings; }
            set {
                _HasProjectSettings = value;
                OnPropertyChanged("HasProjectSettings");
            }
        }

        public bool HasSettingsLib {
            get { return _HasSettingsLib; }
            set {
                _HasSettingsLib = value;
                OnPropertyChanged("HasSettingsLib");
            }
        }

        public bool HasUserDefLayers {
            get { return _HasUserDefLayers; }
            set {
                _HasUserDefLayers = value;
                OnPropertyChanged("HasUserDefLayers");
            }
        }

        public string ExportFilePath {
            private get { return _ExportFilePath; }
            set {
                _ExportFilePath = value;
                // The extension check is case-sensitive: "a.cpf" becomes a project and "b.csf" a
                // show, while "c.CPF", a null path or any other extension leaves FileType and
                // MainImage as they were.
                if (Path.GetExtension(_ExportFilePath) == ".cpf") {
                    FileType = ExportFileType.Project;
                    MainImage = STR_ProjectImage;
                }
                else if (Path.GetExtension(_ExportFilePath) == ".csf") {
                    FileType = ExportFileType.Show;
                    MainImage = STR_ShowImage;
                }
            }
        }

        /// <summary>
        /// Defaults to Project, the first enum member, until a recognised path is set.
        /// </summary>
        public ExportFileType FileType { get; set; }

        #endregion Properties

        #region Commands

		public void ExportFileButtonClicked() {
            Logger.Write(string.Format("ExportFileName = {0}, IsSelected = {1}", ExportFileName, IsChecked));
            // Checking first makes the parent uncheck every other file before the view model is
            // told of the click.
            IsChecked = true;
			_myViewModel.UsbFileButtonClickedCommand();
        }
        #endregion Commands
		//================================================
		const string STR_NullImage   = @"..\Images/Transparent.png";
		const string STR_ShowImage   = @"..\Images/zip-folder-green.png";
		const string STR_ProjectImage = @"..\Images/zip-folder-blue.png";
        #region Fields
        private bool               _IsChecked;
		private AutomationVM       _myViewModel;
		private RelayCommand<object> _exportFileButtonClickedCommand;
		private string             _exportFileName;
		private bool               _HasProjectSettings;
        private bool               _HasSettingsLib;
        private bool               _HasUserDefLayers;
		private string _ExportFilePath;

        #endregion Fields
		#region Converter

		//=============
		public bool IsEnabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				OnPropertyChanged("IsEnabled");
			}
		}

		public bool IsActive {
            get { return isActive; }
            set {
                isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        public string ModeImage {
            get { return modeImage; }
            set {
                modeImage = value;
                OnPropertyChanged("ModeImage");
            }
        }

        public string SourcePlatform {
			get { return _SourcePlatform; }
			set {
				_SourcePlatform = value;
				OnPropertyChanged("SourcePlatform");
			}
		}

        public string MainImage {
            get { return mainImage; }
            set {
                mainImage = value;
                OnPropertyChanged("MainImage");
            }
        }
		#endregion Converter
		#region Methods
		public override string ToString() {
			return ExportFileName;
		}

	    /// <summary>
	    /// Raises PropertyChanged only when a handler is attached; the name passed must match the
	    /// property for bindings to refresh.
	    /// </summary>
	    private void OnPropertyChanged(string propertyName) {
		    if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private bool ValidateExportFile() {
			return true;
		}
        #endregion Methods
        #region Enums
        /// <summary>
        /// Only the two extensions recognised by ExportFilePath map to these values.
        /// </summary>
        public enum ExportFileType {
			Project,
			Show,
        }
		#endregion Enums
		#region Contraints

	    private bool isEnabled;
        private bool isActive;
        private string modeImage;
	    private string _SourcePlatform;
	    private string mainImage;
        #endregion Contraints
    } //UsbExportFileDetails
} //namespace
