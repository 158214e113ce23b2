using SharedResources;

using LorroFen;
using System;
using System.IO;
using System.Xml.Linq;
using System.Reflection;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using static Etype_CentreSurface.Aes3ConfigDataModel;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Holds the AES port settings read from an XML resource built into the assembly; SaveSettings
    /// changes only this in-memory document.
    /// </summary>
    public class xAESConfigData
    {
        #region Private Const Strings

        const string STR_AESConfig = "AESConfig";
        const string STR_AESPair = "AESPair";
        const string STR_AESClock = "AESClock";
        const string STR_Selection = "Selection";
        const string STR_Number = "PortNumber";
        const string STR_Rate = "SampleRate";
        const string STR_Clock = "ClockSource";

        const string STR_AESsettings = "AESsettings.xml";

        #endregion
        #region Private members

        List<AESPortData> _AESPortSettings = new List<AESPortData>();
        XDocument _xPersistentSettings;

        #endregion
        #region public functions and properies


        /// <summary>
        /// constructor - Load the xml content
        /// </summary>
        public xAESConfigData()
        {
            string xmlPersistentSettings = string.Empty;
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            // The resource name is the assembly name followed by the file name, so renaming either
            // one makes the stream null and the constructor throws.
            using (Stream stream = Assembly.GetExecutingAssembly()
                            .GetManifestResourceStream($"{assemblyName}.{STR_AESsettings}"))
            using (StreamReader sr = new StreamReader(stream))
            {
                xmlPersistentSettings = sr.ReadToEnd();
            }

            _xPersistentSettings = XDocument.Parse(xmlPersistentSettings);
        }

        /// <summary>
        /// Rebuilds the list from the XML on every get, so callers receive the same list object
        /// each time, refilled. If a pair has a missing or non-numeric attribute, the exception is
        /// logged and the list keeps only the pairs read before it.
        /// </summary>
        public List<AESPortData> AESPortSettings
        {
            get
            {
                try
                {
                    _AESPortSettings.Clear();
                    IEnumerable<XElement> descendents = _xPersistentSettings.Element(STR_AESConfig).Descendants(STR_AESPair);
                    foreach (XElement descendent in descendents)
                    {
                        int number = Convert.ToInt32(descendent.Attribute(STR_Number).Value.ToString());
                        int rate = Convert.ToInt32(descendent.Attribute(STR_Rate).Value.ToString());
                        int clock = Convert.ToInt32(descendent.Attribute(STR_Clock).Value.ToString());

                        // The XML stores rate and clock counting from 1, while the enums count
                        // from 0; for example, SampleRate="2" becomes enum value 1.
                        _AESPortSettings.Add(new AESPortData(number, (AESSampleRate)(rate -1), 
                                                             (AESClockSource)(clock - 1)));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}'," +
                       " Line: {1}, message: '{2}'.",
                           System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
                }
                return _AESPortSettings;
            }
        } 

        /// <summary>
        /// Writes the values back in document order, so list index n must match the n-th AESPair.
        /// PortNumber is not written. A list shorter than the number of pairs throws; the exception
        /// is logged after the earlier pairs have already been updated.
        /// </summary>
        public void SaveSettings(List<AESPortData> AESPortSettings)
        {
            try
            {

                IEnumerable<XElement> descendents = _xPersistentSettings.Element(
                    STR_AESConfig).Descendants(STR_AESPair);
                int index = 0;
                foreach (XElement descendent in descendents)
                {
                    // Adds 1 back to match the 1-based values in the XML.
                    descendent.Attribute(STR_Rate).Value = ((int)AESPortSettings[index].SampleRate + 1).ToString();
                    descendent.Attribute(STR_Clock).Value = ((int)AESPortSettings[index].ClockSource + 1).ToString();
                    index++;
                }
            
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}'," +
                   " Line: {1}, message: '{2}'.",
                       System.Reflection.MethodBase.GetCurrentMethod().Name,
                       ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }
        #endregion
    }
}
