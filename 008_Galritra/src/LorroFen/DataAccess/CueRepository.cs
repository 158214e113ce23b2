/*
 * Keeps the cues of one show in memory and mirrors them to the show's XML file. It translates
 * between two XML forms. The show file is a Show/CueList/Cue tree with an ElementList and base64
 * filter bytes. Remote cue-list messages are an XCueList root with Project, Show and Command
 * attributes, comma-separated filter strings, and autofade carried as an extra CueEvent with code
 * AUTOFADE_ID_CODE. The constructor loads the file; the update methods apply a message to matching
 * cues and write each one back through Save, while a sequence update rewrites the whole file. Most
 * methods log exceptions and return null or leave state unchanged.
 */
using LorroFen.Model;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using SharedResources;
using static SharedResources.ConstStrings;

namespace LorroFen.DataAccess
{

    public class CueRepository
    {
        #region Public interface
        /// <summary>
        /// Pseudo event code for autofade: GetCueListXML appends an event with this code after a
        /// cue's real events, and UpdateCueListEvents takes it out again and turns it into the
        /// cue's fade times. It is written as "0x200" by the "0x{0:x3}" format.
        /// </summary>
        public const int AUTOFADE_ID_CODE = 0x200;
        #region Public fields
        #region Public properties

        /// <summary>
        /// Default number of input channels
        /// </summary>
        public static int NoOfChannels { get; set; }
        #endregion Public properties

        #endregion Public fields

        #region Public methods
        #region Public constructors
        /// <summary>
        /// Loads the cue list at once, so the file must already exist; a path that is missing or
        /// unreadable is logged by LoadCues and leaves _CueList null.
        /// </summary>
        public CueRepository(string cueDateFile, int noInputChannels = -1)
        {
            Debug.Assert(!string.IsNullOrEmpty(cueDateFile), "cueDateFile is null or empty.");

            // Any count of zero or less, including the default -1, falls back to the static
            // NoOfChannels. For example, 0 with NoOfChannels 16 gives 16 channels.
            _NoInputChannels = noInputChannels > 0 ? noInputChannels : NoOfChannels;
            _CueFile = cueDateFile;
            // LoadCues also sets _ShowName as a side effect, which RecreateCueList later needs to
            // name the Show root.
            _CueList = LoadCues(cueDateFile);
        }

        #endregion Public constructors
        #region Public events

        /// <summary>
        /// Occurs when a cue is added
        /// </summary>
        public event EventHandler<CueAddedEventArgs> CueAdded;

        #endregion Public events

        #region Public methods
        #region AddCue
        /// <summary>
        /// Adds the cue only to the in-memory list; nothing is written to the file here.
        /// </summary>
        public void AddCue(Cue cue)
        {
            Debug.Assert(cue != null, "cue is null.");
            if (cue == null)
            {
                throw new ArgumentNullException("cue");
            }

            // The duplicate check uses Contains, so it follows whatever equality Cue defines. A
            // cue already present is silently ignored, and no event is raised for it.
            if (!_CueList.Contains<Cue>(cue))
            {
                _CueList.Add(cue);

                #region Raise CueAdded event.
                // Raised only after the cue is actually in the list, so handlers can already see
                // it through the repository.
                if (CueAdded != null)
                {
                    CueAdded(
                        this,
                        new CueAddedEventArgs(cue));
                }
                #endregion Raise CueAdded event.

            }
        }
        #endregion AddCue

        #region GetCueListXML

        /// <summary>
        /// Gets the cueing list xml.
        /// </summary>
        /// <returns></returns>
        public XElement GetCueListXML(string ProjectName,string ShowName)
        {
            // Stays null if building the root element throws. Callers then get null, not a partial
            // XCueList.
            XElement RootXCueList=null;
            try
            {
                RootXCueList = new XElement("XCueList",
                    new XAttribute("Project", ProjectName),
                    new XAttribute("Show", ShowName),
                    new XAttribute("Command", "CueDisplay"));

                foreach (Cue cue in _CueList)
                {

                     // The mask is written as lowercase hex with a "0x" prefix. For example, 255
                     // becomes "0xff" and 0 becomes "0x0".
                     string sMask = "0x"+cue.ReplayScopeMask.ToString("x");
                    // XML element <Cue>
                    XElement XCue = new XElement("Cue",
                        new XAttribute("Number", cue.Number),
                        new XAttribute("Name", cue.Name),
                        new XAttribute("Status", cue.Status));

                    XCue.Add(new XElement("Mask", sMask));

                    #region XML element <FilterList>
                    // A FilterSelection element is added only for a non-empty list. Each Filter
                    // carries its Type in hex and its bytes in the comma form of
                    // FilterSelectionToString; for example, bytes [1,0,1,0] become "4,0,2".
                    if (cue.FilterSelectionList != null && cue.FilterSelectionList.Count > 0)
                    {
                        XElement XFilterSelectionList = new XElement("FilterSelection");
                        #region XML <Filter>
                        foreach (CueFilterSelection oFilter in cue.FilterSelectionList)
                        {
                            // XML element <FilterList>
                            XFilterSelectionList.Add(new XElement("Filter",
                                new XAttribute("Type", "0x"+Convert.ToString(oFilter.Type, 16)),
                                FilterSelectionToString(oFilter.Selection)));
                        }
                        #endregion
                        XCue.Add(XFilterSelectionList);
                    }
                    #endregion

                    #region XML element - CueEvent
                    // Each real event becomes a CueEvent directly under Cue, with the code padded
                    // to three hex digits (5 becomes "0x005") and the channel and parameters in
                    // decimal.
                    if (cue.EventList != null && (cue.EventList.Count() >= 0))
                    {
                        foreach (CueEvent Event in cue.EventList)
                        {
                            XElement XEvent =
                                new XElement("CueEvent",
                                new XAttribute("Code", string.Format("0x{0:x3}", (int)Event.Code)),
                                new XAttribute("Channel", Event.ChannelNo),
                                new XAttribute("Param1", Event.Parameter1),
                                new XAttribute("Param2", Event.Parameter2));

                            XCue.Add(XEvent);
                        }
                    }

                    // Auto fade element - Whenever present its the last in CueEvent list
                    if (cue.AutofadeDownTime > 0 || cue.AutofadeUpTime > 0)
                    {
                        // The autofade pseudo event always uses channel 0, with Param1 as the up
                        // time and Param2 as the down time. UpdateCueListEvents reads the same two
                        // parameters back in the same order.
                        XElement XEvent =
                            new XElement("CueEvent",
                            new XAttribute("Code", string.Format("0x{0:x3}", AUTOFADE_ID_CODE)),
                            new XAttribute("Channel", 0),
                            new XAttribute("Param1", cue.AutofadeUpTime),
                            new XAttribute("Param2", cue.AutofadeDownTime));

                        XCue.Add(XEvent);
                    }
                    // A cue is appended only after all of its children are built, so an exception
                    // part way through drops that cue and every cue after it.
                    RootXCueList.Add(XCue);
                    #endregion
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The root built so far is still returned,
                // holding only the cues finished before the failure.
                Logger.Write(
                                   string.Format(
                                       "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                       MethodBase.GetCurrentMethod().Name,
                                       ExceptionHelper.GetExceptionLine(ex),
                                       ex.ToString()));
            }



            return RootXCueList;
        }

        #endregion GetCueList

        #region GetCues

        /// <summary>
        /// Re-reads the file on every call, so in-memory changes not yet saved, such as those from
        /// AddCue, are discarded.
        /// </summary>
        public List<Cue> GetCues()
        {
            try
            {
                // If loading fails, _CueList becomes null. The copy on the next line then throws,
                // and the method ends up returning null.
                _CueList = LoadCues(_CueFile);
                // Returns a new list so callers can reorder or shrink it without touching
                // _CueList. The Cue objects themselves are shared.
                return new List<Cue>(_CueList);
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }            
            // Reached only through the catch block, so null always means the load or the copy
            // failed.
            return null;
        }
        #endregion GetCues
        #region GetListOfReferences

        /// <summary>
        /// Returns the last path segment of each cue's Reference, with one entry per cue, so
        /// duplicates can occur. An empty or null cue list gives an empty list.
        /// </summary>
        public List<string> GetListOfReferences()
        {
            List<string> oList = new List<string>();
            if (_CueList?.Count > 0)
            {
                oList = new List<string>();

                foreach (Cue cue in _CueList)

                {
                    // The trailing separator is trimmed so that Path.GetFileName returns the
                    // folder name rather than an empty string. For example, "...\Cue_3\" yields
                    // "Cue_3". A relative Reference is resolved against the process's current
                    // directory.
                    string fullPath = Path.GetFullPath(cue.Reference).TrimEnd(Path.DirectorySeparatorChar);
                    string folderName = Path.GetFileName(fullPath);
                    oList.Add(folderName);
                }
            }

            return oList;

        }
        #endregion GetListOfReferences

        #region UpdateCueList
        /// <summary>
        /// This method updates the filter selection for all cues
        /// </summary>
        /// <param name="XElCuelist"></param>
        public void UpdateCueListFilters(XElement XElCuelist)
        {
           
            // Cues are matched by their Number attribute. A Cue element whose number matches no
            // loaded cue is skipped without any change being written.
            try
            {
                var cueElements = XElCuelist.Elements("Cue");

                foreach (XElement oXCue in cueElements)
                {
                    List<CueFilterSelection> FilterSelectionList = null;

                    string num = oXCue.Attribute("Number").Value;
                    string name = oXCue.Attribute("Name").Value;

                    var XReplayScope = oXCue.Element("ReplayScope");
                    // Reads the mask from a ReplayScope child parsed as hex; Convert with base 16
                    // accepts an optional "0x" prefix. A missing ReplayScope sets the mask to 0.
                    UInt64 XMask =XReplayScope==null?0:Convert.ToUInt64(XReplayScope.Value.Trim(),16);
                        
                 
                    // Filter elements are read directly under Cue, not inside a FilterSelection
                    // wrapper. When there are none, the list stays null, and the cue's filters are
                    // then cleared.
                    var XelementFilterSelectionList =oXCue.Elements("Filter");

                    if(XelementFilterSelectionList != null & XelementFilterSelectionList.Count() > 0)
                    { 
                        FilterSelectionList = new List<CueFilterSelection>();
                        foreach(var Xfilter in XelementFilterSelectionList)
                        {
                            CueFilterSelection oFilterSelection = new CueFilterSelection(-1);
                            
                            // Type is parsed as hex, matching the "0x..." form that GetCueListXML
                            // writes.
                            oFilterSelection.Type= Convert.ToUInt32( Xfilter.Attribute("Type").Value.ToString(CultureInfo.InvariantCulture.NumberFormat),16);
                            // The text uses the comma form. For example, "4,0,2" becomes the bytes
                            // [1,0,1,0].
                            oFilterSelection.Selection = FilterSelectionFromString(Xfilter.Value);
                            FilterSelectionList.Add(oFilterSelection);
                        }
                    }
                    

                    // Only the first cue with that number is updated, because of the break below.
                    foreach (Cue oCue in _CueList)
                    {
                       
                        if (oCue.Number == num)
                        {
                            if (oCue.ReplayScopeMask != XMask)
                            {
                               

                                oCue.ReplayScopeMask = XMask;
                            }

                            // Clears the old list object in place before replacing it, so any
                            // other holder of that same list, such as a cue copied in
                            // UpdateCueListSequence, also sees it empty.
                            if (oCue.FilterSelectionList!=null && oCue.FilterSelectionList.Count > 0)
                                oCue.FilterSelectionList.Clear();

                            oCue.FilterSelectionList = FilterSelectionList;
                            // Writes this one cue back to the file. Each matched cue reloads and
                            // rewrites the whole file once.
                            Save(oCue);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }
        /// <summary>
        /// This method updates the cue events e.g. auto fade
        /// </summary>
        /// <param name="XElCuelist"></param>
        public void UpdateCueListEvents(XElement XElCuelist)
        {
            try
            {

                // Replaces each matched cue's event list with the events in the message, and
                // derives its autofade settings from the pseudo event if one is present.
                var cueElements = XElCuelist.Elements("Cue");

                foreach (XElement cueElement in cueElements)
                {

                    string num = cueElement.Attribute("Number").Value;
                    // Reset for each incoming cue, so a cue whose message has no autofade event
                    // gets zero fade times below.
                    bool autofadeFound = false;
                   
                    for (var cueIdx = 0; cueIdx < _CueList.Count; cueIdx++)
                    {
                        if (_CueList[cueIdx].Number == num)
                        {

                            var XllCueEvents = cueElement.Elements("CueEvent");
                            // A fresh list, so events that are missing from the message are
                            // dropped, not merged.
                            List<CueEvent> CueEvents = new List<CueEvent>();
                            foreach (var XeCueEvent in XllCueEvents)
                            {
                                CueEvent cueEvent = GetCueEvent(XeCueEvent);
                                // GetCueEvent returns null when an attribute fails to parse.
                                // Reading Code then throws, which sends the whole message to the
                                // outer catch and stops the loop.
                                if (cueEvent.Code != AUTOFADE_ID_CODE)
                                {
                                    CueEvents.Add(cueEvent);
                                }
                                else
                                {
                                    // Param1 is the up time and Param2 the down time, which is the
                                    // order GetCueListXML writes. The unsigned values are cast to
                                    // int.
                                    _CueList[cueIdx].AutofadeUpTime = (int)cueEvent.Parameter1;
                                    _CueList[cueIdx].AutofadeDownTime = (int)cueEvent.Parameter2;
                                    // When the cue has at most one autofade channel byte, it is
                                    // widened to one byte of 1 per input channel. For example,
                                    // with 8 channels it becomes eight 1s, so every channel fades.
                                    if(_CueList[cueIdx]?.AutoFadeChannels.Length <= 1)
                                    {
                                        _CueList[cueIdx].AutoFadeChannels = Enumerable.Repeat((byte)1,_NoInputChannels).ToArray();

                                    }

                                    autofadeFound = true;
                                }
                            }
                            _CueList[cueIdx].EventList = CueEvents;

                            // No autofade event in the message turns autofade off by zeroing both
                            // times, which also stops GetCueListXML from emitting the pseudo
                            // event.
                            if (!autofadeFound)
                                _CueList[cueIdx].AutofadeUpTime = _CueList[cueIdx].AutofadeDownTime = 0;

                            // Written straight after the update; a later failing cue in the same
                            // message does not undo the cues already saved.
                            Save(_CueList[cueIdx]);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }
        public string GetReferenceFromCueNum(string CueNum)
        {
            string retval = null;

            // The query runs against the in-memory list. The first cue with that number wins, and
            // if there is no match the method returns null.
            var Cues = from cue in _CueList where cue.Number == CueNum select cue.Reference;

            if(Cues != null && Cues.Count() >0)
                retval= Cues.First();

            return retval;
        }

        /// <summary>
        /// Updates the cue list sequence -- called when sequence of cue is changed in mastercam during setup
        /// First we receive a new list from master cam, then we use this list to sort out existing cues
        /// and set them new numbers
        /// </summary>
        /// <param name="XElCuelist">The x el cuelist.</param>
        public string UpdateCueListSequence(XElement XElCuelist, string CurrentCueNum = null)
        {
            // Returned unchanged when CurrentCueNum matches no renumbered cue or is null.
            string NewCurrentCueNum = CurrentCueNum;
            Logger.Write($"RECEIVED  XML CUE LIST- {XElCuelist.ToString()}");

            try
            {
                var NewCueList = new List<Cue>();
                // The incoming order becomes the new order of the list. Cues left out of the
                // message are dropped from both memory and the file.
                var cueElements = XElCuelist.Elements("Cue").ToList<XElement>();

                for (var cueIdx = 0; cueIdx < cueElements.Count(); cueIdx++)
                {
                    XElement cueElement = cueElements.ElementAt(cueIdx);

                    string sNewCueNum = cueElement.Attribute("Number").Value;
                    // OrigNum names the cue's number before the reorder and is used to find the
                    // existing data; Number is the number it gets now.
                    string originalCueNum = cueElement.Attribute("OrigNum").Value;
                    // Enum.Parse is case-sensitive and throws on an unknown status name, which
                    // aborts the whole reorder.
                    StaticCueData.CueStatus newStatus = (StaticCueData.CueStatus)Enum.Parse(typeof(StaticCueData.CueStatus), cueElement.Attribute("Status").Value);
                    string newCueName = cueElement.Attribute("Name").Value;

                    #region Find Cue info with new status and number

                    // A missing OrigNum gives -1. The next check then throws, so nothing is
                    // written and _CueList keeps its old order.
                    int cuefoldeIndex = _CueList.FindIndex(c => c.Number == originalCueNum);

                    if (cuefoldeIndex < 0 || cuefoldeIndex >= _CueList.Count)
                        throw new Exception($"Cue Index out of Range, Index = {cuefoldeIndex}, Cue List size = {_CueList.Count}.");

                    var oldCue = _CueList[cuefoldeIndex];
                    if (cuefoldeIndex >= 0)
                    {
                        // A new Cue carries the stored data under the new number, name and status.
                        // Its lists and arrays are the same objects as the old cue's, not copies.
                        NewCueList.Add(new Cue
                        {
                            Number = sNewCueNum,
                            Valid = true,
                            Name = newCueName,
                            Description = oldCue.Description,
                            Time = oldCue.Time,
                            Reference = oldCue.Reference,
                            AutofadeUpTime = oldCue.AutofadeUpTime,
                            AutofadeDownTime = oldCue.AutofadeDownTime,
                            AutoFadeChannels = oldCue.AutoFadeChannels,
                            AutoFadeBusses = oldCue.AutoFadeBusses,
                            IsLocked = oldCue.IsLocked,
                            Status = newStatus,
                            ReplayScopeMask = oldCue.ReplayScopeMask,
                            FilterSelectionList = oldCue.FilterSelectionList,
                            EventList = oldCue.EventList,
                            HasEvents = oldCue.HasEvents

                        });

                        // Follows the current cue through the renumbering. For example, with
                        // CurrentCueNum "5" and a message entry Number="2" OrigNum="5", the method
                        // returns "2".
                        if (!String.IsNullOrEmpty(CurrentCueNum) && CurrentCueNum == oldCue.Number)
                        {
                            NewCurrentCueNum = sNewCueNum;
                        }
                    }
                    #endregion

                }
                // Rewrites the whole show file from the new list. RecreateCueList logs its own
                // errors, so _CueList is replaced even when that write fails.
                RecreateCueList(NewCueList);
                _CueList = NewCueList;

            }
            catch (Exception ex)
            {
                Logger.Write(
                 string.Format(
                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString()));
            }
            // Callers should use this value in place of their old current cue number, because the
            // old number may now belong to a different cue.
            return NewCurrentCueNum;
        }

        /// <summary>
        /// Gets the x cue list header information.
        /// </summary>
        /// <param name="XElCuelist">The x el cuelist.</param>
        /// <param name="Command">The command.</param>
        /// <param name="ReloadShows">if set to <c>true</c> [reload shows].</param>
        /// <param name="ProjectName">Name of the project.</param>
        /// <param name="ShowName">Name of the show.</param>
        public static void GetXCueListHeaderInfo(XElement XElCuelist, out  RemoteCueCommand Command, out bool ReloadShows, out string ProjectName, out string ShowName)
        {
            // All out values get their defaults first, so a missing attribute leaves the later
            // ones at those defaults. For example, a missing Show keeps the Command Undefined and
            // ReloadShows false.
            ProjectName = null;
            ShowName = null;
            ReloadShows = false;
            Command = RemoteCueCommand.Undefined;

            try
            {
                ProjectName = XElCuelist.Attribute("Project").Value;
                ShowName = XElCuelist.Attribute("Show").Value;

                // The match is exact and case-sensitive. Note that the string "CueEventsUpdate"
                // maps to CueListEventsUpdate, and any unknown command yields Undefined.
                switch (XElCuelist.Attribute("Command").Value)
                {
                    case "CueListFilterUpdate":
                        Command = RemoteCueCommand.CueListFilterUpdate;
                        break;
                    case "CueEventsUpdate":
                        Command = RemoteCueCommand.CueListEventsUpdate;
                        break;
                    case "CueListSeqUpdate":
                        Command = RemoteCueCommand.CueListSeqUpdate;
                        break;
                    case "CueDisplay":
                        Command = RemoteCueCommand.CueDisplay;
                        break;
                    default:
                        Command = RemoteCueCommand.Undefined;
                        break;
                }

                XAttribute ReloadAttrib = XElCuelist.Attribute("Reload");

                if (ReloadAttrib != null)
                {
                    // Only the exact lowercase "yes" turns reload on; any other value, including
                    // "Yes", leaves it off.
                    string sReload = XElCuelist.Attribute("Reload").Value;
                    if (!string.IsNullOrEmpty(sReload))
                        ReloadShows = sReload.Equals("yes");
                }

            }
            catch (Exception ex)
            {
                Logger.Write(
              string.Format(
                  "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                  MethodBase.GetCurrentMethod().Name,
                  ExceptionHelper.GetExceptionLine(ex),
                  ex.ToString()));
            }
        }

        #endregion UpdateCueList
        #region Save

        public void Save(Cue newCue, float TargetCuenum = -1)
        {
            Debug.Assert(newCue != null, "newCue is null.");

            // Reloads the file rather than using a cached document, so each Save replaces just one
            // Cue element in the current file contents.
            try
            {
                //-- Load the xml file save memory tree holding all cues
                XDocument oXdoc = XDocument.Load(_CueFile);
                // A non-negative TargetCuenum selects the element by that number instead of the
                // cue's own Number. The cue's data, including its Number, is then written into
                // that element.
                string cuenumString = (TargetCuenum < 0) ? newCue.Number.ToString() : TargetCuenum.ToString();
                //-- Find our cue in xml tree and update it
                XElement oXCue = (from XElement el in oXdoc.Element("Show").Element("CueList").Elements("Cue")
                                  where (string)el.Attribute("Number") == cuenumString
                                  select el).Single();

                // UpdateXCueElement logs and swallows its own errors, so a failure part way
                // through still lets the save below write a partly updated element.
                UpdateXCueElement(oXCue, newCue);

                // Single throws when zero or several Cue elements carry the number. That exception
                // is logged, and the file is then left untouched.
                oXdoc.Save(_CueFile);
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }

        }
        #endregion Save

        #endregion Public methods
        #endregion Public methods
        #endregion

        #region Private implementation
        #region Private fields

        /// <summary>
        /// Path of the show file; it never changes after construction and is read and written on
        /// every load and save.
        /// </summary>
        private readonly string _CueFile;
        /// <summary>
        /// The in-memory cues. GetCues and UpdateCueListSequence replace it, and it is null after a
        /// failed load.
        /// </summary>
        private List<Cue> _CueList;
        /// <summary>
        /// Name attribute of the Show root, captured by LoadCues and needed by RecreateCueList to
        /// write a new file.
        /// </summary>
        private string _ShowName;
        /// <summary>
        /// Length of the default autofade channel array that UpdateCueListEvents builds.
        /// </summary>
        private int _NoInputChannels;

        #endregion Private fields
        #region Private methods

        #region RecreateCueList

        /// <summary>
        /// Used to create new Cue List File (or update changes) from the Cue list saved in memory
        /// </summary>
        /// <param name="newCueList">Cue List saved in memory.</param>
        private void RecreateCueList(List<Cue> newCueList)
        {
            // Writes a complete new show file, replacing all previous content, including any cue
            // that is not in newCueList.
            try
            {
                // create root xml element <Cuelist>
                XElement root = new XElement("CueList");

                foreach (Cue cue in newCueList)
                {
                    // create alement tree based on the copy of cue descriptor
                    CueDescriptor cueDescriptor = new CueDescriptor(cue);
                    // CueDescriptor supplies the base Cue element layout, and UpdateXCueElement
                    // then overwrites or inserts each field from the cue.
                    XElement XCuedescriptor = cueDescriptor.GetCueDescriptorAsXml();
                    UpdateXCueElement(XCuedescriptor, cue);
                    // XMl element <Cue>
                    root.Add(XCuedescriptor);
                }

                // Requires _ShowName to have been set by LoadCues, because XAttribute throws on a
                // null value and that error would be logged, leaving no file written.
                XElement xShow = new XElement(
                    new XElement("Show", new XAttribute("Name", _ShowName)));

                xShow.Add(root);

                XDocument oXdoc = new XDocument();
                oXdoc.Add(xShow);

                // The file is saved only after the whole tree is built, so a failure while
                // building leaves the old file in place.
                oXdoc.Save(_CueFile);

            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
        }

        /// <summary>
        /// Updates the cue element.
        /// </summary>
        /// <param name="xCue">The x cue.</param>
        /// <param name="SourceCue">The source cue.</param>
        private void UpdateXCueElement(XElement xCue, Cue SourceCue)
        {
            // Expects the Number and Valid attributes and the Name, Time, Status, Reference and
            // ElementList children to exist. Any of them missing throws and stops the update at
            // that point.
            try
            {
                // create xmlElement.Value for cue number
                xCue.Attribute("Number").Value = SourceCue.Number;

                // create xmlElement.Value for cue name
                xCue.Element("Name").Value = SourceCue.Name;

                // create xmlElement.Value for cue Description
                if (xCue.Element("Description") == null || xCue.Element("Description").Value == null)
                    xCue.Add(new XElement("Description", string.Empty));

                xCue.Element("Description").Value = SourceCue.Description;

                //--- Valid
                xCue.Attribute("Valid").Value = XmlConvert.ToString(SourceCue.Valid);

                //--- Time
                xCue.Element("Time").Value = SourceCue.Time;

                // --Status
                xCue.Element("Status").Value = SourceCue.Status.ToString();

                //--Locked
                bool bLocked = (xCue.Element("Locked") == null) ? false : Convert.ToBoolean(xCue.Element("Locked").Value);

                // A missing Locked element reads as false, so a cue that is not locked adds no
                // element. The element is written only when the value differs from the file.
                if (SourceCue.IsLocked != bLocked)
                {
                    if (xCue.Element("Locked") == null)
                        xCue.Element("Reference").AddAfterSelf(new XElement("Locked", SourceCue.IsLocked.ToString()));
                    else
                        xCue.Element("Locked").Value = SourceCue.IsLocked.ToString();
                }

                //--ReplayScope--
                string smask = "0x" + SourceCue.ReplayScopeMask.ToString("x");

                // Each missing element is inserted after the one handled before it: ReplayScope
                // after Status, then the two fade times, then AutoFadeChannels and AutoFadeBusses.
                // These steps therefore have to keep this order.
                if (xCue.Element("ReplayScope") == null)
                    xCue.Element("Status").AddAfterSelf(new XElement("ReplayScope", smask));
                else
                    xCue.Element("ReplayScope").Value = smask;

                //-- AutofadeUpTime -- L->R
                if (xCue.Element("AutofadeUpTime") == null)
                    xCue.Element("ReplayScope").AddAfterSelf(new XElement("AutofadeUpTime", SourceCue.AutofadeUpTime.ToString(CultureInfo.InvariantCulture.NumberFormat)));
                else
                    xCue.Element("AutofadeUpTime").Value = SourceCue.AutofadeUpTime.ToString(CultureInfo.InvariantCulture.NumberFormat);

                //-- AutofadeDownTime -R->L
                if (xCue.Element("AutofadeDownTime") == null)
                    xCue.Element("AutofadeUpTime").AddAfterSelf(new XElement("AutofadeDownTime", SourceCue.AutofadeDownTime.ToString(CultureInfo.InvariantCulture.NumberFormat)));
                else
                    xCue.Element("AutofadeDownTime").Value = SourceCue.AutofadeDownTime.ToString(CultureInfo.InvariantCulture.NumberFormat);

                //-- Autofade channels
                string sAFChan = string.Empty;
                // Byte arrays are stored as base64; for example, [1,1] becomes "AQE=". A null or
                // empty array is stored as an empty string.
                if (SourceCue.AutoFadeChannels != null && SourceCue.AutoFadeChannels.Length != 0)
                    sAFChan = Convert.ToBase64String(SourceCue.AutoFadeChannels);
                if (xCue.Element("AutoFadeChannels") == null)
                    xCue.Element("AutofadeDownTime").AddAfterSelf(new XElement("AutoFadeChannels", sAFChan));
                else
                    xCue.Element("AutoFadeChannels").Value = sAFChan;

                //-- Autofade busses
                sAFChan = string.Empty;
                if (SourceCue.AutoFadeBusses != null && SourceCue.AutoFadeBusses.Length != 0)
                    sAFChan = Convert.ToBase64String(SourceCue.AutoFadeBusses);
                if (xCue.Element("AutoFadeBusses") == null)
                    xCue.Element("AutoFadeChannels").AddAfterSelf(new XElement("AutoFadeBusses", sAFChan));
                else
                    xCue.Element("AutoFadeBusses").Value = sAFChan;

                // Cue Events
                if (SourceCue.EventList != null)
                {
                    // A null EventList leaves the stored events as they are. Otherwise the old
                    // CueEventList and the MIDI element are replaced by a freshly built list.
                    if (xCue.Element("ElementList").Element("CueEventList") != null)
                        xCue.Element("ElementList").Element("CueEventList").Remove();

                    // Replicator also created a MIDI element which has nothing to do with cue events
                    // and this still needs to be removed.
                    if (xCue.Element("ElementList").Element("MIDI") != null)
                        xCue.Element("ElementList").Element("MIDI").Remove();
                    XElement cueEventList = CreateCueEventElementList(SourceCue);
                    xCue.Element("ElementList").Add(cueEventList);
                }

                // Stored filters are always removed and written again only when the cue has at
                // least one. A null or empty list therefore clears them from the file.
                if (xCue.Element("ElementList").Element("FilterSelection") != null)
                    xCue.Element("ElementList").Element("FilterSelection").Remove();

                if (SourceCue.FilterSelectionList != null && SourceCue.FilterSelectionList.Count > 0)
                {
                    XElement filterSelectionList = CreateCueFilterSelectionList(SourceCue);

                    xCue.Element("ElementList").Add(filterSelectionList);
                }







            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }

        }
        #endregion 

        #region LoadCues
        /// <summary>
        /// Loads cues from XML file.
        /// </summary>
        private List<Cue> LoadCues(string showFileName)
        {
          // Stays null on any failure, so callers get null, never a partly filled list.
          List<Cue> Cues = null;

            try
            {
                // Both checks throw into the local catch, so a missing file is logged and yields
                // null rather than an exception.
                if (string.IsNullOrEmpty(showFileName))
                    throw new Exception("Show file is null or empty.");

                if (!File.Exists(showFileName))
                    throw new Exception(string.Format("Unexpected Error: Non existent Show file {0} in Module: {1}", showFileName, MethodBase.GetCurrentMethod().Name));

                // Expects a Show root with a Name attribute; without one the load fails and
                // returns null.
                XDocument oXdoc = XDocument.Load(showFileName);

                // Gets name of Cue List.
                _ShowName = oXdoc.Element("Show").Attribute("Name").Value;
                // Now read cue content
                var XelCues = from el in oXdoc.Elements("Show").Elements("CueList").Elements("Cue") select el;

                {
                    // Created before the loop, so a file with no Cue elements yields an empty
                    // list, not null.
                    Cues = new List<Cue>();

                    foreach (var cueEL in XelCues)
                    {
                        #region Parse 
                        // Each Cue element is parsed by CueDescriptor, and the descriptor is added
                        // to the list as a Cue.
                        CueDescriptor cuedescriptor = new CueDescriptor(cueEL);
                        Cues.Add(cuedescriptor);
                        #endregion Parse Cue numbers
                    }
                }


            }

            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
            return Cues;
        }
        #endregion LoadCues

        #region Cue Events and Filters Helpers
        #region Cue event  load xml event element

        /// <summary>
        /// Returns null when any present attribute fails to parse. A missing attribute leaves that
        /// field at its default.
        /// </summary>
        private CueEvent GetCueEvent(XElement xmlCueEventEl)
        {
            CueEvent cueEvent = null;
            try
            {
                cueEvent = new CueEvent();
                XAttribute atr;

                // Code is read as hex and accepts the "0x" prefix written by the export, while
                // Channel, Param1 and Param2 are read as decimal.
                if ((atr = xmlCueEventEl.Attribute("Code")) != null)
                    cueEvent.Code = Convert.ToUInt32(atr.Value.ToString(CultureInfo.InvariantCulture.NumberFormat), 16);

                if ((atr = xmlCueEventEl.Attribute("Channel")) != null)
                    cueEvent.ChannelNo = Convert.ToInt32(atr.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));

                if ((atr = xmlCueEventEl.Attribute("Param1")) != null)
                    cueEvent.Parameter1 = Convert.ToUInt32(atr.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));

                if ((atr = xmlCueEventEl.Attribute("Param2")) != null)
                    cueEvent.Parameter2 = Convert.ToUInt32(atr.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
            }
            catch (Exception ex)
            {
                cueEvent = null;
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));
            }
            return cueEvent;
        }
        #endregion 
        #region Cue event  create xml element
        /// <summary>
        /// Builds the CueEventList element in the show file form, with the same attributes and code
        /// format as the CueEvent elements in GetCueListXML.
        /// </summary>
        private XElement CreateCueEventElementList(Cue SourceCue)
        {

            XElement cueEventList = new XElement("CueEventList");

            // An empty event list still yields an empty CueEventList element, which
            // UpdateXCueElement adds to the file.
            if (SourceCue.EventList != null && SourceCue.EventList.Count >= 0)
            {
                foreach (CueEvent Event in SourceCue.EventList)
                {
                    XElement cueEvent =
                        new XElement("CueEvent",
                        new XAttribute("Code", string.Format("0x{0:x3}", (int)Event.Code)),
                        new XAttribute("Channel", Event.ChannelNo),
                        new XAttribute("Param1", Event.Parameter1),
                        new XAttribute("Param2", Event.Parameter2));

                    cueEventList.Add(cueEvent);
                }
            }

            return cueEventList;

        }
        #endregion
        #region Cue Filter maintenance - xml element create
        /// <summary>
        /// Builds the show file form of the filters: Type in hex and the raw bytes as base64,
        /// unlike the comma form used in remote messages.
        /// </summary>
        private XElement CreateCueFilterSelectionList(Cue SourceCue)
        {
            XElement filterSelectionList = new XElement("FilterSelection");

            if (SourceCue.FilterSelectionList != null && SourceCue.FilterSelectionList.Count >= 0)
            {
                foreach (CueFilterSelection filterSelection in SourceCue.FilterSelectionList)
                {
                    XElement filter = new XElement("Filter",
                        new XAttribute("Type", "0x" + Convert.ToString(filterSelection.Type, 16)));
                    // Convert.ToBase64String throws on a null Selection, and that error is logged
                    // by the calling UpdateXCueElement.
                    filter.Value = Convert.ToBase64String(filterSelection.Selection);
                    filterSelectionList.Add(filter);
                }
            }
            return filterSelectionList;
        }
        #endregion

        #endregion Cue Events Helpers
        #endregion Private methods
        #region Utility methods

        #region GetFullShowFilePathName
        public static string GetFullShowFilePathName(string projectName, string showName)
        {
           string FullShowFolderName = null;

            // Only the root of the system directory is used, so shows are always placed on the
            // drive that holds the system folder.
            DirectoryInfo winDir = new DirectoryInfo(Environment.SystemDirectory);
            FullShowFolderName = Path.Combine(winDir.Root.Name, EcoProp.DefaultShowLocation, projectName, showName);
            // Gives drive root, DefaultShowLocation, project and show, then a file named after the
            // show. For example, project "P" and show "S" end in "\P\S\S.xml".
            FullShowFolderName = FullShowFolderName + "\\" + showName + ".xml";

            return FullShowFolderName;
        }
        #endregion GetFullShowFilePathName

        #region GetListOfUnusedCueFolders

        /// <summary>
        /// Returns full paths of folders in the show folder that start with CueDefaultFolderName,
        /// are not the configuration cue, and are not referenced by any cue. It returns null both
        /// when there are none and on error.
        /// </summary>
        public static List<string> GetListOfUnusedCueFolders(string projectName, string showName)
        {
            List<string> oList = null;

            try
            {
                // The show file's folder is the one scanned, and loading a full repository is how
                // the folders in use are found.
                string oFullShowFilePathName = GetFullShowFilePathName(projectName, showName);

                CueRepository cueRepository = new CueRepository(oFullShowFilePathName);
                var cuefoldersinuse = cueRepository.GetListOfReferences();

                cueRepository = null;

                var cuefolders = new List<string>(Directory.EnumerateDirectories(Path.GetDirectoryName(oFullShowFilePathName)));

                foreach (var folder in cuefolders)
                {
                    string folderName = (new DirectoryInfo(folder)).Name;
                    // Folder names are compared exactly and case-sensitively against the names
                    // that GetListOfReferences returns.
                    if (folderName != EcoProp.ConfigurationCue)
                    {
                        if (!cuefoldersinuse.Exists(x => x == folderName))
                        {
                            
                            if (folderName.StartsWith(EcoProp.CueDefaultFolderName))
                            {
                                if (oList == null)
                                    oList = new List<string>();

                                oList.Add(folder);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                    string.Format(
                        "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                        MethodBase.GetCurrentMethod().Name,
                        ExceptionHelper.GetExceptionLine(ex),
                        ex.ToString()));

                // Set again because the list may have been partly filled before the exception, and
                // callers are meant to see only null.
                oList = null;
            }
            return oList;
        }
        #endregion GetListOfUnusedCueFolders
        #endregion Utility methods

        #region Filter maintenance helpers

        /// <summary>
        /// Parses the comma form "count,index,index,...". The first token is the array length and
        /// each later token is a channel index set to 1; a second token below zero selects all
        /// channels, so "3,-1" gives [1,1,1].
        /// </summary>
        public static byte[] FilterSelectionFromString(string filterSelection)
        {
            
            string[] sTokens = filterSelection.Split(new char[] { ',' });
            // The count sizes the array. An index at or above it throws IndexOutOfRangeException,
            // and a non-number throws FormatException; neither is caught here.
            int maxFilterElements = int.Parse(sTokens[0]);
            byte[] filter = new byte[maxFilterElements];
            if(sTokens.Length > 1 && int.Parse(sTokens[1]) < 0)
            {
                for (int idx = 0; idx < maxFilterElements; idx++) filter[idx] = 0x01;
            }
            else
            {
                // For example, "4,0,2" sets filter[0] and filter[2], giving [1,0,1,0].
                for (int idx = 1; idx < sTokens.Length && (idx < maxFilterElements); idx++)
                {
                   int channelidx= int.Parse(sTokens[idx]);
                    filter[channelidx] = 0x01;
                }
                


            }
            return filter;
        }
        #region FilterSelectionToString
        /// <summary>
        /// Inverse of FilterSelectionFromString: it writes the length first, then either -1 when
        /// every byte is non-zero or the indices of the non-zero bytes.
        /// </summary>
        public  static string FilterSelectionToString(byte[] selection)
        {

            string filterSelection = selection.Length.ToString()+",";
            int count = 0;
            foreach(byte i in selection) if (i > 0) count++;
            // An all-selected array becomes "n,-1"; an empty array also matches here and gives
            // "0,-1".
            if( count== selection.Length)
            {
                filterSelection = filterSelection + "-1";
            }
            else
            {  
                // For example, [1,0,1,0] builds "4,0,2," and the trim below removes the final
                // comma.
                for (int i = 0; i < selection.Length; i++)
                {
                    if (selection[i] > 0) filterSelection += string.Format("{0},", i);
                }

                // With no selected bytes, only the length is left after the trim; for example,
                // [0,0] gives "2".
                filterSelection = filterSelection.TrimEnd(new char[] { ','  });
            }

            return filterSelection;
        }
        #endregion

        #endregion Filter maintenance helpers 

        #endregion Private implementation

    }

}
