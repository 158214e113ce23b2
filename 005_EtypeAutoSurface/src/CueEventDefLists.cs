/*
 * Loads cue event definitions from an XML document and fills this observable collection so the UI
 * can bind to it. Each CueEvent element becomes a CueEventDef with a hexadecimal code, name,
 * colour, channel count and parameter definitions. The finished list is also stored in a static
 * field that every instance shares. The static lookups for colour and channel count read that
 * field, so they return defaults until a load has run. Malformed events or parameters are logged
 * and skipped, so one bad entry does not stop the rest of the file from loading. CueEventItem is
 * the per-cue record that refers to a definition by code.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace Etype_AutoSurface
{
    //*************************************************************************
    /// <summary>
    /// load cue event definitions as class
    /// </summary>
    public class CueEventDefList : System.Collections.ObjectModel.ObservableCollection<CueEventDef>, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all instances and replaced on each load, so the last loaded list is the one
        /// the static lookups see.
        /// </summary>
        private static List<CueEventDef> _EventDefList;

        public CueEventDefList()
        {
        }

        /// <summary>
        /// Returns the collection itself, which gives bindings a property path to the list.
        /// </summary>
        public CueEventDefList CueEventsDefsList
        {
            get
            {
                return this;
            }
        }

        // load the Event Definitions from the XML file
        public void LoadCueEventDefs()
        {
            // The whole list is parsed before anything changes, and only then is it published to
            // the static field and copied into the collection. Clear raises a reset notification,
            // and each Add raises its own notification.
            List<CueEventDef> eventDefList = CreateCueEventDefs();

            _EventDefList = eventDefList;

            this.Clear();
            foreach (CueEventDef eventDef in eventDefList)
                this.Add(eventDef);
        }

        /// <summary>
        /// A linear search in which the first matching code wins. An unknown code, or a lookup made
        /// before any load, yields Transparent. A negative eventCode never matches, because int and
        /// uint are compared as long.
        /// </summary>
        public static Color GetColourFromCode(int eventCode)
        {
            Color eventColor = Colors.Transparent;
            if (_EventDefList != null && _EventDefList.Count > 0)
            {
                foreach (CueEventDef eventDef in _EventDefList)
                {
                    if (eventDef.Code == eventCode)
                    {
                        eventColor = eventDef.Colour;
                        break;
                    }
                }
            }
            return eventColor;
        }

        /// <summary>
        /// Returns 0 both when the code is not found and when no definitions have been loaded. As
        /// with the colour lookup, the first match wins.
        /// </summary>
        public static int GetNumberOfChannelsFromCode(uint eventCode)
        {
            int n = 0;
            if (_EventDefList != null && _EventDefList.Count > 0)
            {
                foreach (CueEventDef eventDef in _EventDefList)
                {
                    if (eventDef.Code == eventCode)
                    {
                        n = eventDef.NoOfChannels;
                        break;
                    }
                }
            }
            return n;
        }

        private List<CueEventDef> CreateCueEventDefs()
        {
            XDocument xVarSettings = xmlCueEvents.XCueEventDefinitions();

            List<CueEventDef> eventDefList = new List<CueEventDef>();

            // Descendants finds CueEvent elements at any depth below the CueEventDefs root.
            var xmlEls = from el in xVarSettings.Element("CueEventDefs").Descendants("CueEvent") select el;

            foreach (var cueEventEl in xmlEls)
            {
                try
                {
                    // The code is read as hexadecimal, so "1A" gives 26. A missing attribute
                    // throws, and the catch below then skips the whole event.
                    UInt32 code = Convert.ToUInt32(cueEventEl.Attribute("Code").Value.ToString(), 16);
                    string name = cueEventEl.Attribute("Name").Value.ToString();
                    string colstring = cueEventEl.Attribute("Color").Value.ToString();
                    // ColorConverter accepts named colours and hex strings such as "#FF0000". A
                    // string it cannot parse throws, and the event is dropped.
                    Color color = (Color)ColorConverter.ConvertFromString(colstring);
                    int nch = int.Parse(cueEventEl.Attribute("NoOfChannels").Value.ToString());
                    int np = int.Parse(cueEventEl.Attribute("NoParams").Value.ToString());

                    CueEventDef cueEvent = new CueEventDef(code, name, color, nch, np);

                    // The list is created even when np is 0, so consumers get an empty list rather
                    // than null.
                    cueEvent.CueEventParamsList = new List<CueEventParamsDef>();

                    // When NoParams is above zero, every Param child is read; the count of
                    // children is not checked against np.
                    if (np > 0)
                    {
                        foreach (var paramEl in cueEventEl.Elements("Param"))
                        {
                            // A bad Param is logged and dropped, and its event is still kept with
                            // the parameters that did parse.
                            try
                            {
                                string namep = paramEl.Attribute("Name").Value.ToString();
                                int max = int.Parse(paramEl.Attribute("Max").Value.ToString());
                                int min = int.Parse(paramEl.Attribute("Min").Value.ToString());
                                // A type string that is not recognised maps to UNDEFINED.
                                CueEventParamsDef.ParamType type = GetTypeFromXMLString(paramEl.Attribute("Type").Value.ToString());

                                CueEventParamsDef param = new CueEventParamsDef()
                                {
                                    Name = namep,
                                    MaxValue = max,
                                    MinValue = min,
                                    Type = type
                                };

                                cueEvent.CueEventParamsList.Add(param);
                            }
                            catch (Exception ex)
                            {
                                Logger.Write(
                                     String.Format(
                                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                     MethodBase.GetCurrentMethod().Name,
                                     ExceptionHelper.GetExceptionLine(ex),
                                     ex.ToString())
                                     );
                            }
                        }
                    }

                    // Reached only when all of the event's own attributes parsed.
                    eventDefList.Add(cueEvent);
                }
                catch (Exception ex)
                {
                    Logger.Write(
                         String.Format(
                         "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                         MethodBase.GetCurrentMethod().Name,
                         ExceptionHelper.GetExceptionLine(ex),
                         ex.ToString())
                         );
                }
            }
            return eventDefList;
        }

        /// <summary>
        /// The match is exact and case-sensitive, so "note" gives UNDEFINED.
        /// </summary>
        private CueEventParamsDef.ParamType GetTypeFromXMLString(string typeString)
        {
            CueEventParamsDef.ParamType type = CueEventParamsDef.ParamType.UNDEFINED;
            switch (typeString)
            {
                case "NOTE":
                    type = CueEventParamsDef.ParamType.NOTE;
                    break;

                case "INT":
                    type = CueEventParamsDef.ParamType.INT;
                    break;
            }
            return type;
        }
    }

    /// <summary>
    /// An immutable definition from outside the assembly, since every setter is internal.
    /// </summary>
    public class CueEventDef : ListDragDrop.ICustomInsert
    {
        public CueEventDef()
        {

        }

        public CueEventDef(UInt32 code, string name, Color colour, int noOfChannels, int noOfParameters)
        {
            Name = name;
            Code = code;
            Colour = colour;
            NoOfChannels = noOfChannels;
            NoOfParameters = noOfParameters;
        }

        public string Name { get; internal set; }
        public int NoOfChannels { get; internal set; }
        public UInt32 Code { get; internal set; }
        public int NoOfParameters { get; internal set; }

        public Color Colour { get; internal set; }
        public List<CueEventParamsDef> CueEventParamsList { get; internal set; }
    }

    public class CueEventParamsDef
    {
        public enum ParamType
        {
            UNDEFINED,
            NOTE,
            INT
        }

        public CueEventParamsDef()
        {

        }

        public CueEventParamsDef(string name, int minValue, int maxValue, ParamType type)
        {
            Name = name;
            MinValue = minValue;
            MaxValue = maxValue;
            Type = type;
        }

        public string Name { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public ParamType Type { get; set; }
    }




    /// <summary>
    /// a single cue event that can be associated with a cue. loaded from the Cue XML settings
    /// </summary>
    public class CueEventItem
    {
        /// <summary>
        /// Both parameters start at 0xffffffff (uint.MaxValue). That value stays when the cue XML
        /// omits Param1 or Param2.
        /// </summary>
        public CueEventItem()
        {
            Parameter1 = 0xffffffff;
            Parameter2 = 0xffffffff;
        }

        public UInt32 Code { get; set; }
        public int ChannelNo { get; set; }
        public bool HasChannels { get; set; }
        public UInt32 Parameter1 { get; set; }
        public UInt32 Parameter2 { get; set; }
    }
}
