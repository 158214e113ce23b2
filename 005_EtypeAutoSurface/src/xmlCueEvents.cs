/*
 * Loads the cue event definitions as an XDocument. An XML file in the settings directory on the
 * system drive takes precedence. The copy embedded in the assembly is used when that file is
 * absent or fails to load.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_AutoSurface
{
    class xmlCueEvents
    {
        public static XDocument XCueEventDefinitions()
        {
            bool useDefaults = true;
            XDocument xdoc = null;
            DirectoryInfo d = new DirectoryInfo(Environment.SystemDirectory);
            // The system directory is used only to find its drive root. A system directory on C:
            // gives a path under C:\ joined with the settings directory.
            string xmlFile = Path.Combine(d.Root.ToString(), LorroFen.EcoProp.DefaultSettingsDir, @"CueEventDefinitions.xml");
            if (File.Exists(xmlFile))
            {
                try
                {
                    // Set before loading, so that a throwing Load can switch back to the defaults
                    // in the catch.
                    useDefaults = false;
                    xdoc = XDocument.Load(xmlFile);
                    Logger.Write(string.Format("Default Cue Event Definitions overridden contents by {0}.", xmlFile));
                }
                catch
                {
                    Logger.Write(string.Format("Failed to read Cue Event Definitions from {0}, so resorting to defaults.", xmlFile));
                    useDefaults = true;
                }
            }
            if (useDefaults)
            {
                string body = string.Empty;
                string prefix = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

                // The resource is looked up under the assembly name followed by
                // ".CueEventDefinitions.xml".
                using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(prefix + ".CueEventDefinitions.xml"))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        body = sr.ReadToEnd();
                    }
                }
                xdoc = XDocument.Parse(body);
            }
            return xdoc;
        }
    }
}
