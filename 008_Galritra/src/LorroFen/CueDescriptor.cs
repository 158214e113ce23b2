using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using LorroFen.Model;

using SharedResources;

namespace LorroFen
{
    /// <summary>
    /// A cue as it stands in a show file: reads and writes the Cue element.
    /// </summary>
    public class CueDescriptor : Cue
    {
        /// <summary>
        /// Number of input channels a new cue's auto fade and filter selections cover.
        /// </summary>
        public static int NumberOfChannels { get; set; }

        /// <summary>
        /// A new cue, valid and active, stamped now, for the cue folder EcoProp.CurrentCueLocation.
        /// With newCue false all values are left at their defaults.
        /// </summary>
        public CueDescriptor(bool newCue)
        {
            // With newCue false, the arrays stay null and Status, Valid and the rest keep their
            // defaults.
            if (newCue)
            {
                Valid = true;
                Description = string.Empty;
                // Invariant culture keeps the stored text independent of the machine's locale.
                Time = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                Reference = EcoProp.CurrentCueLocation ?? string.Empty;
                Status = StaticCueData.CueStatus.Active;
                // Empty arrays rather than null, so a new cue writes empty AutoFade elements.
                AutoFadeChannels = new byte[0];
                AutoFadeBusses = new byte[0];
            }
        }

        public CueDescriptor(Cue cue)
        {
            Number = cue.Number;
            Valid = cue.Valid;
            Name = cue.Name;
            Description = cue.Description;
            Time = cue.Time;
            Reference = cue.Reference;
            IsLocked = cue.IsLocked;
            Status = cue.Status;
            ReplayScopeMask = cue.ReplayScopeMask;
            AutofadeUpTime = cue.AutofadeUpTime;
            AutofadeDownTime = cue.AutofadeDownTime;
            AutoFadeChannels = cue.AutoFadeChannels;
            AutoFadeBusses = cue.AutoFadeBusses;
            HasEvents = cue.HasEvents;
            EventList = cue.EventList;
            FilterSelectionList = cue.FilterSelectionList;
        }

        /// <summary>
        /// Reads a Cue element of a show file.
        /// </summary>
        public CueDescriptor(XElement cueElement)
        {
            Number = (string)cueElement.Attribute("Number");
            // An absent Valid attribute means valid. A present one must be an XML boolean such as
            // "true" or "1", else FormatException.
            Valid = cueElement.Attribute("Valid") == null || XmlConvert.ToBoolean((string)cueElement.Attribute("Valid"));
            Name = (string)cueElement.Element("Name") ?? string.Empty;
            Description = (string)cueElement.Element("Description") ?? string.Empty;
            Time = (string)cueElement.Element("Time") ?? string.Empty;
            Reference = (string)cueElement.Element("Reference") ?? string.Empty;
            // Convert.ToBoolean accepts "True" and "False" in any case, matching
            // IsLocked.ToString() on write. "1" throws here.
            IsLocked = cueElement.Element("Locked") != null && Convert.ToBoolean(cueElement.Element("Locked").Value);

            string status = (string)cueElement.Element("Status");
            // A missing or empty Status means Active. An unknown name throws ArgumentException.
            Status = string.IsNullOrEmpty(status) ? StaticCueData.CueStatus.Active : (StaticCueData.CueStatus)Enum.Parse(typeof(StaticCueData.CueStatus), status);

            string mask = (string)cueElement.Element("ReplayScope");
            // Hex, with or without the "0x" that the writer adds: "0x1f" reads as 31.
            ReplayScopeMask = string.IsNullOrEmpty(mask) ? 0 : Convert.ToUInt64(mask.Trim(), 16);

            AutofadeUpTime = ReadInt(cueElement.Element("AutofadeUpTime"));
            AutofadeDownTime = ReadInt(cueElement.Element("AutofadeDownTime"));
            // A missing element gives an empty array. Present text must be valid base64 or this
            // throws FormatException.
            AutoFadeChannels = ReadBytes(cueElement.Element("AutoFadeChannels"));
            AutoFadeBusses = ReadBytes(cueElement.Element("AutoFadeBusses"));

            XElement elementList = cueElement.Element("ElementList");
            // Without ElementList, EventList, FilterSelectionList and HasEvents keep whatever Cue
            // gives them.
            if (elementList != null)
            {
                XElement eventList = elementList.Element("CueEventList");
                if (eventList != null)
                {
                    EventList = (from e in eventList.Elements("CueEvent")
                                 select new CueEvent
                                 {
                                     // Code is hex, written as "0x{0:x3}", so 10 goes out as
                                     // "0x00a". Channel, Param1 and Param2 are decimal and must be
                                     // present, or the explicit conversion throws.
                                     Code = Convert.ToUInt32((string)e.Attribute("Code"), 16),
                                     ChannelNo = (int)e.Attribute("Channel"),
                                     Parameter1 = (uint)e.Attribute("Param1"),
                                     Parameter2 = (uint)e.Attribute("Param2")
                                 }).ToList();
                    // HasEvents is set only when a CueEventList element exists.
                    HasEvents = EventList.Count > 0;
                }

                XElement filterSelection = elementList.Element("FilterSelection");
                if (filterSelection != null)
                {
                    FilterSelectionList = (from f in filterSelection.Elements("Filter")
                                           select new CueFilterSelection(Convert.ToUInt64((string)f.Attribute("Type"), 16), Convert.FromBase64String(f.Value))).ToList();
                }
            }
        }

        /// <summary>
        /// The Cue element for a show file, in the order the show file keeps.
        /// </summary>
        public XElement GetCueDescriptorAsXml()
        {
            XElement elementList = new XElement("ElementList");

            // An empty EventList still writes an empty CueEventList, which reads back with
            // HasEvents false. FilterSelection is written only when non-empty.
            if (EventList != null)
            {
                elementList.Add(new XElement("CueEventList",
                    from e in EventList
                    select new XElement("CueEvent",
                        new XAttribute("Code", string.Format("0x{0:x3}", (int)e.Code)),
                        new XAttribute("Channel", e.ChannelNo),
                        new XAttribute("Param1", e.Parameter1),
                        new XAttribute("Param2", e.Parameter2))));
            }

            if (FilterSelectionList != null && FilterSelectionList.Count > 0)
            {
                elementList.Add(new XElement("FilterSelection",
                    from f in FilterSelectionList
                    select new XElement("Filter", new XAttribute("Type", "0x" + Convert.ToString(f.Type, 16)), Convert.ToBase64String(f.Selection))));
            }

            // Valid goes out as "true"/"false" through XmlConvert, while Locked goes out as
            // "True"/"False". Each matches the parser its reader uses.
            return new XElement("Cue",
                new XAttribute("Number", Number ?? string.Empty),
                new XAttribute("Valid", XmlConvert.ToString(Valid)),
                new XElement("Name", Name ?? string.Empty),
                new XElement("Description", Description ?? string.Empty),
                new XElement("Time", Time ?? string.Empty),
                new XElement("Reference", Reference ?? string.Empty),
                new XElement("Locked", IsLocked.ToString()),
                new XElement("Status", Status.ToString()),
                new XElement("ReplayScope", "0x" + ReplayScopeMask.ToString("x")),
                new XElement("AutofadeUpTime", AutofadeUpTime.ToString(CultureInfo.InvariantCulture)),
                new XElement("AutofadeDownTime", AutofadeDownTime.ToString(CultureInfo.InvariantCulture)),
                new XElement("AutoFadeChannels", AutoFadeChannels == null ? string.Empty : Convert.ToBase64String(AutoFadeChannels)),
                new XElement("AutoFadeBusses", AutoFadeBusses == null ? string.Empty : Convert.ToBase64String(AutoFadeBusses)),
                elementList);
        }

        private static int ReadInt(XElement element)
        {
            // A missing or empty element reads as 0. Non-numeric text throws FormatException.
            return element == null || string.IsNullOrEmpty(element.Value) ? 0 : int.Parse(element.Value, CultureInfo.InvariantCulture);
        }

        private static byte[] ReadBytes(XElement element)
        {
            return element == null ? new byte[0] : Convert.FromBase64String(element.Value);
        }
    }
}
