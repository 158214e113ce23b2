using System.Collections;
using System.Text.RegularExpressions;
using System.Windows;

namespace RemoteMeters
{
    /// <summary>
    /// Reads arguments of the form /name:value into CommandLineArgs, keyed with the leading slash
    /// ("/Name", "/Server"), before StartupUri opens MainWindow.
    /// </summary>
    public partial class App : Application
    {
        public static Hashtable CommandLineArgs = new Hashtable();

        private void App_Startup(object sender, StartupEventArgs e)
        {
            string strRegex = @"(?<argname>/\w+):(?<argvalue>\w+)";

            foreach (string arg in e.Args)
            {
                Match m = Regex.Match(arg, strRegex);
                if (m.Success)
                {
                    CommandLineArgs[m.Groups["argname"].Value] = m.Groups["argvalue"].Value;
                }
            }
        }
    }
}
