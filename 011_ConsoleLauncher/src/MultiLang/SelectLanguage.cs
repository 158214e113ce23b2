using LorroFen;
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;

namespace MultiLang
{
    /// <summary>
    /// The launcher's language choice, kept in CultureSettings.xml as the surfaces' own
    /// SelectLanguage reads it: the startup mode as the enum's integer and the culture name.
    /// </summary>
    public class SelectLanguage : IDisposable
    {
        public enum enumStartupMode { UseDefaultCulture, UseSavedCulture, ShowDialog }

        private enumStartupMode StartupMode;
        private CultureInfo SelectedCulture;

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        private static string SettingsPath()
        {
            DirectoryInfo winDrive = new DirectoryInfo(Environment.SystemDirectory);
            return String.Format(@"{0}\{1}", Path.Combine(winDrive.Root.Name, EcoProp.ParentDirLocation), "CultureSettings.xml");
        }

        public void LoadSettingsAndShow()
        {
            LoadSettingsAndShow(false);
        }

        /// <summary>
        /// The language list is shown when the saved mode asks for it, or always when showDialog
        /// is true; a choice made there is saved and used from then on.
        /// </summary>
        public void LoadSettingsAndShow(bool showDialog)
        {
            LoadSettings();
            if (showDialog || StartupMode == enumStartupMode.ShowDialog)
            {
                ShowLanguageList();
            }
            if (StartupMode != enumStartupMode.UseDefaultCulture && SelectedCulture != null)
            {
                CultureInfo.DefaultThreadCurrentCulture = SelectedCulture;
                CultureInfo.DefaultThreadCurrentUICulture = SelectedCulture;
                Thread.CurrentThread.CurrentUICulture = SelectedCulture;
                Thread.CurrentThread.CurrentCulture = SelectedCulture;
            }
        }

        private void LoadSettings()
        {
            StartupMode = enumStartupMode.ShowDialog;
            SelectedCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings() { IgnoreComments = true, IgnoreWhitespace = true };
                using (XmlReader reader = XmlReader.Create(SettingsPath(), settings))
                {
                    while (reader.Read())
                    {
                        switch (reader.Name)
                        {
                            case "StartupMode":
                                StartupMode = (enumStartupMode)int.Parse(reader.ReadString());
                                break;
                            case "Culture":
                                SelectedCulture = new CultureInfo(reader.ReadString());
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void SaveSettings()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath()));
                using (XmlWriter writer = XmlWriter.Create(SettingsPath(), new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement("CultureSettings");
                    writer.WriteElementString("StartupMode", ((int)StartupMode).ToString());
                    writer.WriteElementString("Culture", SelectedCulture.Name);
                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Lists the input languages installed on this machine; OK takes the selected one.
        /// </summary>
        private void ShowLanguageList()
        {
            Window window = new Window { Title = "Select Language", Width = 300, Height = 400, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            DockPanel panel = new DockPanel();
            Button okButton = new Button { Content = "OK", IsDefault = true };
            DockPanel.SetDock(okButton, Dock.Bottom);
            ListBox cultureList = new ListBox { DisplayMemberPath = "NativeName" };
            foreach (CultureInfo culture in InputLanguageManager.Current.AvailableInputLanguages)
            {
                cultureList.Items.Add(culture);
            }
            cultureList.SelectedItem = SelectedCulture;
            okButton.Click += (s, e) => { window.DialogResult = cultureList.SelectedItem != null; };
            panel.Children.Add(okButton);
            panel.Children.Add(cultureList);
            window.Content = panel;
            if (window.ShowDialog() == true)
            {
                SelectedCulture = (CultureInfo)cultureList.SelectedItem;
                StartupMode = enumStartupMode.UseSavedCulture;
                SaveSettings();
            }
        }
    }
}
