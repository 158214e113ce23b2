using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Text.RegularExpressions;
using MultiLang;

namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public static Hashtable CommandLineArgs = new Hashtable();

        // There is no MainWindow.xaml for a StartupUri: the window is created once App_Startup
        // has read the command line that its constructor uses.
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindow().Show();
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.None;
            var originalMode = ShutdownMode;
            ShutdownMode = ShutdownMode.OnExplicitShutdown; // so we don't accidentally shut down App if
            // the language selection dialog gets shut
            var langSelect = new SelectLanguage();
            langSelect.LoadSettingsAndShow();
            ShutdownMode = originalMode;

            if (e.Args.Length == 0)
            {
                return;
            }

            // Matches "/name:value" anywhere in the argument; for example, "/mode:service" stores
            // key "/mode". Values with spaces, dots or slashes are cut or ignored.
            string strRegex = @"(?<argname>/\w+):(?<argvalue>\w+)";

            foreach (var arg in e.Args)
            {
                Match m = Regex.Match(arg, strRegex);

                if (m.Success)
                {
                    // A repeated switch overwrites the earlier value.
                    CommandLineArgs[m.Groups["argname"].Value] = m.Groups["argvalue"].Value;
                }
            }
            
        }
    }
}
