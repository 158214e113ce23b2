using System;
using System.Configuration;
using System.IO;

using LorroFen.Properties;

namespace Galritra.Tests
{
    /// <summary>
    /// Points the LorroFen folders at a new temporary folder and puts them back when disposed.
    /// </summary>
    public sealed class TempConsoleFolder : IDisposable
    {
        private readonly string _savedParentDir;

        public TempConsoleFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "GalritraTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // Each test starts from the default settings. Every value is read once so that
            // Mono's settings provider writes them all back on Save, not only the ones read.
            Settings.Default.Reset();
            foreach (SettingsProperty property in Settings.Default.Properties)
            {
                object unused = Settings.Default[property.Name];
            }
            _savedParentDir = Settings.Default.ParentDirLocation;
            Settings.Default.ParentDirLocation = Root;
        }

        public string Root { get; private set; }

        public void Dispose()
        {
            Settings.Default.ParentDirLocation = _savedParentDir;
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }
}
