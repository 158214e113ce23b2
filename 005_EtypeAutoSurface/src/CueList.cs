/*
 * Holds the cue items read from an XML cue list message and writes them back as XML command
 * strings. LoadCues parses the text and replaces the collection only when the Command attribute is
 * "CueDisplay". It keeps just the cues whose status matches the filter and numbers them from 1.
 * GetXCues builds an XCueList command from changed cues, or from all cues, with their events and
 * filter selections. GetSelectedCues lists the numbers of selected cues, and MergeCueListCommands
 * appends one command's Cue elements to another. Exceptions inside the try blocks are logged, not
 * rethrown.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Galritra.Objects;
using LorroFen.DataAccess;
using LorroFen.Model;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;
// ReSharper disable CheckNamespace

namespace Etype_AutoSurface
{
    public class CueList : ObservableCollection<CueItem>, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the element from the most recent LoadCues call, or the copy made by the element
        /// constructor.
        /// </summary>
        private XElement _myXCuelist;

        public CueList()
        {
            IsChanged = false;
        }

        public CueList(XElement XCuelist)
        {
            // The XElement copy constructor makes a deep copy, so later edits to the caller's
            // element do not reach this list. This constructor leaves IsChanged as it was.
            _myXCuelist = new XElement(XCuelist);
        }

        /// <summary>
        /// Static, so a single flag is shared by every CueList instance, and a load on any of them
        /// clears it for all.
        /// </summary>
        public static bool IsChanged { get; set; }

        public void LoadCues(string XCueList, StaticCueData.CueStatus statusfilter = StaticCueData.CueStatus.Active)
        {
            try
            {
                // cache this XCuelist 
                _myXCuelist = XElement.Parse(XCueList);

                // Messages with any other command leave the current cues untouched. A missing
                // Command attribute throws, is logged, and also leaves the list as it was.
                if (_myXCuelist.Attribute("Command").Value == "CueDisplay")
                {
                    Clear();

                    // Now load XCuelist elements
                    var xCueEls = _myXCuelist.Elements("Cue");
                    // Only accepted cues consume a number, so rejected ones leave no gap. For
                    // example, three cues whose middle one has a different status get SeqNum 1 and
                    // 2.
                    int i = 1;
                    foreach (var XCue in xCueEls)
                    {
                        var cue = GetCueItemFromElement(XCue);
                        if (cue != null && cue.Status == statusfilter)
                        {
                            cue.SeqNum = i++;
                            Add(cue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
            // Cleared even when parsing failed.
            IsChanged = false;
        }

        private CueItem GetCueItemFromElement(XElement el)
        {
            CueItem cue = null;

            try
            {
                float cueNum;
                // The TryParse result is not checked, so an unparsable number leaves cueNum at 0.
                // The invariant culture means "1.5" is always read with a dot.
                float.TryParse(el.Attribute("Number").Value, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out cueNum);
                string name = el.Attribute("Name").Value;
                // Enum.Parse throws on text that names no CueStatus value, and a missing Number,
                // Name or Status attribute throws too. Either way null is returned, and LoadCues
                // skips that cue.
                StaticCueData.CueStatus status = (StaticCueData.CueStatus)Enum.Parse(typeof(StaticCueData.CueStatus), el.Attribute("Status").Value);
                ulong mask = 0;
                // Mask is optional and read as hex, and Convert.ToUInt64 with base 16 accepts an
                // optional "0x" prefix; "0x1F" gives 31.
                if (el.Element("Mask") != null)
                    mask = Convert.ToUInt64(el.Element("Mask").Value.Trim(), 16);

                // Now create a new cue item and load the cue events and filter channel selections
                cue = new CueItem(cueNum, name, status, mask);
                // The cue is already assigned here, so if loading events or filters throws, the
                // partly filled cue is still returned.
                cue.LoadCueEventListfromXML(el);
                cue.LoadFilterChannelSelectionfromXML(el);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }

            return cue;
        }

        public string GetXCues(string ProjectName, string ShowName, bool ReloadFlag, ConstStrings.RemoteCueCommand Command, bool OnlyChanges = true)
        {
            XElement XCuelist = null;
            try
            {
                string cmd = "Undefined";
                // Any other command value leaves "Undefined" in the output. CueListEventsUpdate is
                // written as "CueEventsUpdate".
                switch (Command)
                {
                    case ConstStrings.RemoteCueCommand.CueListSeqUpdate:
                        cmd = "CueListSeqUpdate";
                        break;
                    case ConstStrings.RemoteCueCommand.CueListFilterUpdate:
                        cmd = "CueListFilterUpdate";
                        break;
                    case ConstStrings.RemoteCueCommand.CueListEventsUpdate:
                        cmd = "CueEventsUpdate";
                        break;
                }

                XCuelist = new XElement("XCueList", new XAttribute("Project", ProjectName), new XAttribute("Show", ShowName), new XAttribute("Command", cmd),
                                           new XAttribute("Reload", ReloadFlag ? "yes" : "no"));

                // Iterate through all cues, selecting the cues that have the required changed flags set
                foreach (var cue in Cues)
                {
                    // Only include changed cues unless the caller wants all cues
                    if (cue.IsChanged || !OnlyChanges)
                    {
                        // Create a cue element and filter entry
                        XElement cueEl = GetXCue(cue);
                        // If GetXCue throws partway, the logged exception ends the loop and the
                        // cues added so far are still returned.
                        XCuelist.Add(cueEl);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
            return XCuelist.ToString();
        }

        public string GetSelectedCues(string ProjectName, string ShowName)
        {
            XElement XCuelist = null;

            try
            {
                XCuelist = new XElement("XSelectedCuesList", new XAttribute("Project", ProjectName), new XAttribute("Show", ShowName));

                // Iterate through all cues, selecting the cues that have the required changed flags set
                foreach (var cue in Cues)
                {
                    if (cue.IsSelected)
                    {
                        // Only the number is sent, written with the invariant culture, the same
                        // culture that GetCueItemFromElement parses with.
                        XElement cueEl = new XElement("Cue", new XAttribute("Number", cue.CueNum.ToString(CultureInfo.InvariantCulture)));
                        XCuelist.Add(cueEl);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex));
            }
            return XCuelist.ToString();
        }

        private XElement GetXCue(CueItem cue)
        {
            XElement cueEl = null;

            // Lowercase hex with a "0x" prefix, for example 31 becomes "0x1f". It goes into a
            // ReplayScope child element.
            string mask = "0x" + cue.Mask.ToString("x");
            cueEl = new XElement("Cue", new XAttribute("Number", cue.CueNum.ToString(BaseObject.CultureNumberFormat)),
                new XAttribute("OrigNum", cue.OriginalCueNum.ToString(BaseObject.CultureNumberFormat)), new XAttribute("Name", cue.CueName),
                new XAttribute("Status", cue.Status), new XElement("ReplayScope", mask));

            // Add the cue events and selected filter channels
            if (cue.EventList != null && cue.EventList.Count > 0)
            {
                foreach (var cueEvent in cue.EventList)
                {
                    // Code is padded to at least three lowercase hex digits, so 10 becomes
                    // "0x00a".
                    XElement evEl = new XElement("CueEvent", new XAttribute("Code", String.Format("0x{0:x3}", (int)cueEvent.Code)), new XAttribute("Channel", cueEvent.ChannelNo),
                                     new XAttribute("Param1", cueEvent.Parameter1), new XAttribute("Param2", cueEvent.Parameter2));
                    cueEl.Add(evEl);
                }
            }

            if (cue.FilterChannelSelList != null && cue.FilterChannelSelList.Count > 0)
            {
                foreach (var selection in cue.FilterChannelSelList)
                {
                    // The type is written as hex, and the text from
                    // CueRepository.FilterSelectionToString becomes the element's content.
                    XElement filterEl = new XElement("Filter", new XAttribute("Type", "0x" + selection.Type.ToString("x")), CueRepository.FilterSelectionToString(selection.Selection));
                    cueEl.Add(filterEl);
                }
            }

            return cueEl;
        }

        /// <summary>
        /// The first command's root and attributes are kept, and only the second command's Cue
        /// children are added. Null is returned if either string fails to parse.
        /// </summary>
        public static string MergeCueListCommands(string xCommand1, string xCommand2)
        {
            string retVal = null;
            try
            {
                XElement Elements1 = XElement.Parse(xCommand1);
                XElement Elements2 = XElement.Parse(xCommand2);
                foreach (var Element in Elements2.Elements("Cue"))
                {
                    Elements1.Add(Element);
                }
                retVal = Elements1.ToString();
            }
            catch (Exception el)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(el), el));
            }
            return retVal;
        }

        /// <summary>
        /// Returns the collection itself, so callers and bindings can reach the cues through a
        /// property.
        /// </summary>
        public CueList Cues
        {
            get { return this; }
        }
    }
}
// ReSharper restore CheckNamespace
