using LorroFen;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Xml;



namespace Etype_MainSurface.MultiLang {
	public class SelectLanguage : IDisposable {
		private enum enumCultureMatch { None, Language, Neutral, Region }
		public enum enumStartupMode { UseDefaultCulture, UseSavedCulture, ShowDialog }

		private enumStartupMode StartupMode;
		private CultureInfo SelectedCulture;
		private XmlReader Xmlreader;

		public void Dispose() {
			GC.SuppressFinalize(this);
		}

		public void LoadSettingsAndShow() {
			LoadSettings();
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
                string path = String.Format(@"{0}\{1}", Path.Combine(winDrive.Root.Name, EcoProp.ParentDirLocation), "CultureSettings.xml");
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
	}
}
