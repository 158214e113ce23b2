using System.Linq;
using System.Xml.Linq;

namespace ConsoleLauncher
{
    /// <summary>
    /// The cold/warm start decision that MainWindow takes at start-up from the last shutdown
    /// record (Id 1074) of the System event log and the power switch board.
    /// </summary>
    public static class ConsoleStartMode
    {
        /// <summary>
        /// The shutdown type of a 1074 record: the fifth Data element (index 4) under EventData,
        /// lowercased, such as "power off", "restart" or "shutdown". Null when the record has no
        /// such element; malformed XML throws.
        /// </summary>
        public static string ShutdownActionType(string eventXml)
        {
            var newstring = from el in XDocument.Parse(eventXml).Root.Elements()
                            select el;

            foreach (var el in newstring)
            {
                if (el.Name.LocalName == "EventData")
                {
                    var newstring2 = from el2 in el.Elements()
                                     select el2;
                    int i = 0;
                    foreach (var el2 in newstring2)
                    {
                        if (i == 4)
                        {
                            return el2.Value.ToLower();
                        }
                        i++;
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the console asks for a warm start after the given shutdown type; lastStart
        /// gets the text shown as the last start mode. Any other type, an empty one included,
        /// gives "Unknown Power Code" and a cold start.
        /// </summary>
        public static bool WarmStart(string RaelPowerState, bool WarnResetStatus, out string lastStart)
        {
            if (RaelPowerState == "power off")
            {
                lastStart = "Hard Power OFF";
                // When the power switch board warned of a reset, a power-off is treated as a
                // warm start.
                if (WarnResetStatus == true)
                {
                    lastStart = "Hard Power OFF + PS";
                    return true;
                }
                return false;
            }
            else if (RaelPowerState == "restart")
            {
                lastStart = "User Restart";
                return true;
            }
            else if (RaelPowerState == "shutdown")
            {
                lastStart = "Soft Power Down";
                if (WarnResetStatus == true)
                {
                    lastStart = "Soft Power Down + PS";
                    return true;
                }
                return false;
            }
            lastStart = "Unknown Power Code";
            return false;
        }
    }
}
