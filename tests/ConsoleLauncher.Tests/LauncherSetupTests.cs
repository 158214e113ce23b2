using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CDC_Globals;
using Galritra.Objects;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConsoleLauncher.Tests
{
    /// <summary>
    /// The launcher's setup jobs that read the console's info key: the console type window's mode
    /// buttons and the software check of the start.
    /// </summary>
    public class LauncherSetupTests : IDisposable
    {
        private readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        /// <summary>
        /// Read when the instance is made (once per test), before SetInfo can create the key, so
        /// Dispose knows whether to remove it.
        /// </summary>
        private readonly bool keyExisted = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey) != null;

        /// <summary>
        /// Sets a value of the info key; Dispose puts back what was there.
        /// </summary>
        private void SetInfo(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey))
            {
                // Only the first write of a name keeps the old value; null means the value was
                // absent.
                if (!saved.ContainsKey(name))
                {
                    saved[name] = key.GetValue(name);
                }
                key.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            // The key was made by these tests, so it is removed as a whole.
            if (!keyExisted)
            {
                Registry.CurrentUser.DeleteSubKeyTree(CDC_Strings.STR_CDC_InfoKey, false);
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey))
            {
                foreach (KeyValuePair<string, object> value in saved)
                {
                    if (value.Value == null)
                        key.DeleteValue(value.Key, false);
                    else
                        key.SetValue(value.Key, value.Value);
                }
            }
        }

        [Fact]
        public void ADirectConsoleOpensTheTypeWindowWithDirectLit()
        {
            // Master in both values is shown as Direct, not Master.
            SetInfo(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_MasterMode);
            SetInfo(CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Strings.STR_CDC_MasterMode);

            var window = new ConsoleTypeWindow();

            // Lit is opacity 1; the other buttons are dimmed to 0.3.
            Assert.Equal(1, window.Console_Direct_Mode.Opacity);
            Assert.Equal(0.3, window.Master_Console_Mode_Button.Opacity);
            Assert.Equal(0.3, window.Slave_Console_Mode_Button.Opacity);
        }

        [Fact]
        public void ASlaveWhoseMasterHoldsTheHeadAmpsHasMasterHeadAmpLit()
        {
            // A slave whose head amps the master controls lights the Master button, not Slave.
            SetInfo(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_SlaveMode);
            SetInfo(CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Strings.STR_CDC_MasterMode);

            var window = new ConsoleTypeWindow();

            Assert.Equal(0.3, window.Console_Direct_Mode.Opacity);
            Assert.Equal(1, window.Master_Console_Mode_Button.Opacity);
            Assert.Equal(0.3, window.Slave_Console_Mode_Button.Opacity);
        }

        /// <summary>
        /// A CDC8's bus button reads "56 Bus+LCR"; pressing it stores that count, which the
        /// surfaces read back at their start (BaseObject.GetConsoleSize).
        /// </summary>
        [Fact]
        public void TheLcrBusButtonOfACdc8StoresTheBusCountItShows()
        {
            SetInfo(CDC_Strings.STR_CDC_ConsoleType, "CDC8-32 Single PC");
            bool galritraExisted = Registry.CurrentUser.OpenSubKey(MainWindow.STR_GALRITRA_InfoKey) != null;
            object lcr, bus;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(MainWindow.STR_GALRITRA_InfoKey))
            {
                lcr = key.GetValue(CDC_Strings.STR_Console_LRC);
                bus = key.GetValue(CDC_Strings.STR_ConsoleBusRef);
                // LRC is set to no beforehand, so the window starts from the same state whatever
                // was stored.
                key.SetValue(CDC_Strings.STR_Console_LRC, "no");
            }
            try
            {
                var window = new ConsoleTypeWindow();
                // Private click handler, found by name and called with no sender or event args;
                // renaming it breaks this line.
                typeof(ConsoleTypeWindow).GetMethod("Bus48_LCR_Pressed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });

                Assert.Equal("56 Bus+LCR", window.Console_LRC_Mode.Content);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(MainWindow.STR_GALRITRA_InfoKey))
                {
                    // The count is stored encrypted with the window's version key, so it is
                    // compared after decrypting.
                    Assert.Equal("56", CdcEncryption.Encryption.Decrypt((string)key.GetValue(CDC_Strings.STR_ConsoleBusRef), window.VersionEncryptionKey));
                }
            }
            finally
            {
                // Puts the Galritra key back: removed if it was new, otherwise each value is
                // restored or deleted.
                if (!galritraExisted)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(MainWindow.STR_GALRITRA_InfoKey, false);
                }
                else
                {
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(MainWindow.STR_GALRITRA_InfoKey))
                    {
                        if (lcr == null) key.DeleteValue(CDC_Strings.STR_Console_LRC, false); else key.SetValue(CDC_Strings.STR_Console_LRC, lcr);
                        if (bus == null) key.DeleteValue(CDC_Strings.STR_ConsoleBusRef, false); else key.SetValue(CDC_Strings.STR_ConsoleBusRef, bus);
                    }
                }
            }
        }

        /// <summary>
        /// The software the launcher fetches lies in the console's software folder, where the
        /// centre's upgrade also looks; the start offers a later package found there.
        /// </summary>
        [Fact]
        public void TheStartOffersALaterPackageFromTheConsolesSoftwareFolder()
        {
            // Static settings, set before the window is made; they stay in place for later tests
            // in the process.
            BaseObject.CDC_Consoletype = BaseObject.eCDC_ConsoleType.Console_Type_CDC5;
            BaseObject.MaxOutputChannels = 24;
            MainWindow.iSErrorMsgWindowActive = false;
            var window = new MainWindow();
            // Same date as the package but a lower version, so V1.25 counts as later on the
            // version alone.
            SetInfo(CDC_Strings.STR_CDC_SoftwareVersion, "1.20");
            SetInfo(CDC_Strings.STR_CDC_SoftwareDate, "240315");

            string dir = Path.Combine(Path.GetTempPath(), "launcher" + Guid.NewGuid().ToString("N"));
            string current = Environment.CurrentDirectory;
            Directory.CreateDirectory(Path.Combine(dir, BaseObject.STR_CCDC_Software));
            File.WriteAllText(Path.Combine(dir, BaseObject.STR_CCDC_Software, "CDC5_240315_V1.25.zip"), "");
            // The software folder is looked up under the current directory, which is process-wide.
            // The finally block puts it back, and tests in this assembly run one at a time.
            Environment.CurrentDirectory = dir;
            try
            {
                MethodInfo check = typeof(MainWindow).GetMethod("processSoftwareDir", BindingFlags.NonPublic | BindingFlags.Instance);

                Assert.Equal("CDC5_240315_V1.25.zip", check.Invoke(window, null));
                Assert.Equal("New Version Available CDC6-240315 V1.25", window.NewVersion.Content);
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(dir, true);
            }
        }
    }
}
