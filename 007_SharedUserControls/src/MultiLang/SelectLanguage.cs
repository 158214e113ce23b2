using LorroFen;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;



namespace MultiLang {
	public class SelectLanguage : IDisposable {
		private enum enumCultureMatch { None, Language, Neutral, Region }
		public enum enumStartupMode { UseDefaultCulture, UseSavedCulture, ShowDialog }

		private enumStartupMode StartupMode;
		private CultureInfo SelectedCulture;
		private XmlReader Xmlreader;
		private string path;

		public void Dispose() {
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The language list is shown when the saved mode asks for it, or always when showDialog
		/// is true (the launcher's language button); a choice made there is saved.
		/// </summary>
		public void LoadSettingsAndShow(bool showDialog = false) {
			LoadSettings();
			if (showDialog || StartupMode == enumStartupMode.ShowDialog) {
				ShowLanguageList();
			}
			// UseDefaultCulture changes no culture.
			if (StartupMode != enumStartupMode.UseDefaultCulture && SelectedCulture != null) {
				// Apply default culture to all threads created from now on
				CultureInfo.DefaultThreadCurrentCulture = SelectedCulture;
				CultureInfo.DefaultThreadCurrentUICulture = SelectedCulture;
				// Apply culture to the current thread
				Thread.CurrentThread.CurrentUICulture = SelectedCulture;
				Thread.CurrentThread.CurrentCulture = SelectedCulture;
			}
		}

		/// <summary>
		/// Starts from ShowDialog and the current UI culture. A missing or bad file keeps whatever
		/// was read before the exception.
		/// </summary>
		private void LoadSettings() {
			StartupMode = enumStartupMode.ShowDialog;
			SelectedCulture = Thread.CurrentThread.CurrentUICulture;
			try {
				DirectoryInfo winDrive = new DirectoryInfo(Environment.SystemDirectory);
                // The file sits at the system drive root, e.g. C:\ joined with ParentDirLocation,
                // then \CultureSettings.xml.
                path = String.Format(@"{0}\{1}", Path.Combine(winDrive.Root.Name, EcoProp.ParentDirLocation), "CultureSettings.xml");
				XmlReaderSettings settings = new XmlReaderSettings() {
					IgnoreComments = true,
					IgnoreWhitespace = true
				};
				Xmlreader = XmlReader.Create(path, settings);
				while (Xmlreader.Read()) {
					switch (Xmlreader.Name) {
						case "StartupMode":
							// The mode is stored as the enum's integer: 0 default, 1 saved, 2
							// dialog.
							StartupMode = (enumStartupMode)int.Parse(Xmlreader.ReadString());
							break;
						case "Culture":
							CultureInfo culture = new CultureInfo(Xmlreader.ReadString());
							SelectedCulture = culture;
							break;
					}
				}
			}
			catch (Exception) {
				return;
			}
			Xmlreader.Close();
		}

		/// <summary>
		/// Writes the file that LoadSettings reads: the mode as the enum's integer and the culture
		/// name.
		/// </summary>
		private void SaveSettings() {
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				using (XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true })) {
					writer.WriteStartElement("CultureSettings");
					writer.WriteElementString("StartupMode", ((int)StartupMode).ToString());
					writer.WriteElementString("Culture", SelectedCulture.Name);
					writer.WriteEndElement();
				}
			}
			catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Lists the input languages installed on this machine; OK takes the selected one and
		/// keeps it from then on.
		/// </summary>
		private void ShowLanguageList() {
			Window window = new Window { Title = "Select Language", Width = 300, Height = 400, WindowStartupLocation = WindowStartupLocation.CenterScreen };
			DockPanel panel = new DockPanel();
			Button okButton = new Button { Content = "OK", IsDefault = true };
			DockPanel.SetDock(okButton, Dock.Bottom);
			ListBox cultureList = new ListBox { DisplayMemberPath = "NativeName" };
			foreach (CultureInfo culture in InputLanguageManager.Current.AvailableInputLanguages) {
				cultureList.Items.Add(culture);
			}
			cultureList.SelectedItem = SelectedCulture;
			okButton.Click += (s, e) => { window.DialogResult = cultureList.SelectedItem != null; };
			panel.Children.Add(okButton);
			panel.Children.Add(cultureList);
			window.Content = panel;
			if (window.ShowDialog() == true) {
				SelectedCulture = (CultureInfo)cultureList.SelectedItem;
				StartupMode = enumStartupMode.UseSavedCulture;
				SaveSettings();
			}
		}
	}
}
