/*
 * Keeps a show's cue list, stored as XML, in step with the per-channel cue setting files beside
 * it. Public static methods create project and show files, delete and rename cues and shows, and
 * read cue values; the instance method SaveCueData passes each save type to EtypeDataCreator and,
 * on the first save of an entry, adds or inserts a cue in the active show file or creates a
 * project. Every show-file edit loads the document at EcoProp.ShowActiveLocation, changes it,
 * validates it against the embedded schema and saves it only when validation reported nothing.
 * Reads go through one static MemoryCache keyed by cue location plus channel name, which save
 * paths clear so that the next read reloads from disk. The constructor creates that cache, so a
 * CueMaster must exist before ClearCache, ReadCueValue or SaveCueData run.
 */
using System;
using System.IO;
using System.Xml.Linq;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Caching;
using System.Threading;
using static SharedResources.StaticCueData;
using System.Xml.Schema;
using System.Xml;

namespace Galritra.Data
{
    public class CueMaster
    {
        /// <summary>
        /// Custom format with up to four optional decimal places, so trailing zeros and a bare
        /// point are dropped: 3f gives "3" and 1.1f gives "1.1".
        /// </summary>
        const string STR_CueNumberFormat = "#####.####";
        /// <summary>
        /// Five fixed decimal places, used only to round the gap between two cue numbers before its
        /// places are counted.
        /// </summary>
        const string STR_000000 = "#####0.00000";
        /// <summary>
        /// Set by InsertCueList and read by SaveCueData as the message of the ShowCueFileException
        /// it throws when an insert fails.
        /// </summary>
        static string CueInsertionError = string.Empty;
        const string STR_GalritraDataCacheManager = "GalritraDataCacheManager";
        const string STR_Constant = "#";
        const string STR_EType_ = "EType_";
        const string STR_Xml = ".xml";
        const string STR_CueInsertBadNumber = "Inserted Cue numbers limited to 4 decimal places\n- try re-numbering cues.";
        const string STR_CueInsertError = "Unexpected Cue insertion error";
        /// <summary>
        /// Path of the last EType file that LoadEtype backed up, so a file that keeps failing is
        /// copied and repaired only once in a row.
        /// </summary>
        static string ErrorFile = null;
        /// <summary>
        /// Document shared by LoadEtype and ReadCueValue: LoadEtype stores each file it loads here,
        /// and a cache hit in ReadCueValue overwrites it with the cached copy.
        /// </summary>
        static XDocument eTypeSource;
        /// <summary>
        /// One cache for all instances, created by the first constructor call; keys are a cue
        /// location joined directly to a channel name.
        /// </summary>
        static MemoryCache _cueDataCache;

        private static class SchemaAccess
        {
            const string SCHEMA = "CueList.xsd";
            const string SCHEMANAMESPACE = "http://www.galritra-sound.com/CueList.xsd";
            const string STR_LorroFen = "LorroFen.{0}";

            /// <summary>
            /// Builds a new schema set on every call; callers pass the result straight to
            /// XDocument.Validate.
            /// </summary>
            public static XmlSchemaSet GetSchemaSet()
            {
                try
                {
                    // The schema is read from the embedded resource "LorroFen.CueList.xsd". A
                    // failure is logged and returns null.
                    string schemaResource = string.Format(STR_LorroFen, SCHEMA);

                    XmlSchemaSet schemas = new XmlSchemaSet();
                    Stream schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(schemaResource);
                    XmlReader schemaReader = XmlReader.Create(schemaStream);
                    schemas.Add(SCHEMANAMESPACE, schemaReader);
                    return schemas;
                }
                catch (Exception e)
                {
                    Logger.Write(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Only incremented, and only here, with Interlocked so concurrent constructions each
        /// count.
        /// </summary>
        static int instanceCount;

        /// <summary>
        /// Private so that instances come only from Create; each instance gets its own
        /// EtypeDataCreator over the shared static cache.
        /// </summary>
        private CueMaster()
        {
            try
            {
                Interlocked.Increment(ref instanceCount);
                // Only the first construction creates the cache; later instances reuse it, so
                // entries outlive any single instance.
                if (_cueDataCache == null)
                    _cueDataCache = new MemoryCache(STR_GalritraDataCacheManager);

                eType = new EtypeDataCreator(_cueDataCache);
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }
        }

        private EtypeDataCreator eType;

        public EtypeDataCreator EType
        {
            get { return eType; }
            // The null check is a Debug.Assert only, so a release build accepts null here.
            set { Debug.Assert(value != null, "value is null."); eType = value; }
        }

        public static CueMaster Create()
        {
            return new CueMaster();
        }

        /// <summary>
        /// The keys are copied into a list first so that entries are removed while no enumeration
        /// of the cache is open. This needs a prior constructor call, because the cache field stays
        /// null until then.
        /// </summary>
        public static void ClearCache()
        {
            List<string> keys = (from k in _cueDataCache select k.Key).ToList();
            foreach (string key in keys)
            {
                _cueDataCache.Remove(key);
            }
        }

        /// <summary>
        /// Writes a new show document whose CueList holds one default cue numbered 1, with "#" in
        /// the default cue name replaced by "1". An existing file is left untouched and false is
        /// returned.
        /// </summary>
        private static bool CreateDefaultShow(string showLocation, string showName)
        {
            Debug.Assert(!string.IsNullOrEmpty(showLocation), "showLocation is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(showName), "showName is null or empty.");

            if (!File.Exists(showLocation))
            {
                CueDescriptor cd = new CueDescriptor(true) { Number = 1.ToString(), Name = EcoProp.DefaultCueName.Replace(STR_Constant, 1.ToString()) };
                XDocument fileDoc = new XDocument(
                                    new XElement("Show", new XAttribute("Name", showName), new XElement("CueList", cd.GetCueDescriptorAsXml()))
                                    );
                fileDoc.Save(showLocation);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a project folder under the system drive's root and makes it, with a default show
        /// file, the active project and show. If the folder already exists, nothing changes and
        /// false is returned; exceptions are logged and also give false.
        /// </summary>
        private static bool CreateNewProject(string projectName)
        {
            try
            {
                Debug.Assert(!string.IsNullOrEmpty(projectName), "projectName is null or empty.");

                // The root of Environment.SystemDirectory gives the system drive's root, for
                // example "C:\", which is then joined with the projects location and project name.
                string projectLocation = Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation, projectName);

                if (!Directory.Exists(projectLocation))
                {
                    Directory.CreateDirectory(Path.Combine(new DirectoryInfo(Environment.SystemDirectory).Root.ToString(), EcoProp.GalritraProjectsLocation, projectName));

                    // The active project is switched before the default show is written, and the
                    // active show then points at that new file. EcoProp is not saved here.
                    EcoProp.ProjectActiveLocation = projectLocation;
                    EcoProp.ProjectActiveName = projectName;

                    string defaultShowFile = Path.Combine(projectLocation, string.Format("{0}" + STR_Xml, EcoProp.DefaultShowName));
                    CreateDefaultShow(defaultShowFile, EcoProp.DefaultShowName);

                    EcoProp.ShowActiveLocation = defaultShowFile;
                    EcoProp.ShowActiveName = EcoProp.DefaultShowName;

                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }

            return false;
        }

        /// <summary>
        /// EcoProp.Save runs whether or not a new file was written, since CreateDefaultShow returns
        /// false when the file already exists.
        /// </summary>
        public static bool CreateShowFile(string showLocation, string showName)
        {
            Debug.Assert(!string.IsNullOrEmpty(showName), "showName is null or empty.");
            bool showCreated = false;

            showCreated = CreateDefaultShow(showLocation, showName);
            EcoProp.Save();

            return showCreated;
        }

        /// <summary>
        /// Returns true in every case that gets past CreateDirectory; a failure there throws to the
        /// caller instead of returning false.
        /// </summary>
        public static bool CreateShowFolder(string projectLocation, string projectName, string showName)
        {
            Debug.Assert(!string.IsNullOrEmpty(projectLocation), "projectLocation is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(projectName), "projectName is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(showName), "showName is null or empty.");

            string showLocation = Path.Combine(projectLocation, showName);

            if (!Directory.Exists(showLocation))
            {
                Directory.CreateDirectory(showLocation);
            }

            return true;
        }

        /// <summary>
        /// Removes every cue whose Number attribute equals cueNumber, compared as strings, from the
        /// active show file. It refuses when schema validation reports an error or more than one
        /// cue has that number, in which case duplicateFound is set. If no cue matches, the file is
        /// still saved and true is returned.
        /// </summary>
        public static bool DeleteCue(string cueNumber, out bool duplicateFound)
        {
            bool cueDeleted = false;
            duplicateFound = false;

            try
            {
                XDocument showFile = XDocument.Load(EcoProp.ShowActiveLocation);

                var xmlSchemaSet = SchemaAccess.GetSchemaSet();
                bool errors = false;

                // Validation runs before the edit here, so a file that was already invalid blocks
                // the delete.
                showFile.Validate(xmlSchemaSet, (o, ex) =>
                {
                    Logger.Write(string.Format("Validation failed during cue deletion due to {0}.", ex), EcoProp.ProcessName);
                    errors = true;
                });

                var duplicates = from e in showFile.Element("Show").Element("CueList").Elements("Cue")
                                 where (string)e.Attribute("Number") == cueNumber
                                 select e;

                // Two or more matches count as an error, so the delete is skipped and the caller
                // can tell this case apart through duplicateFound.
                if (duplicates.Count() > 1)
                    errors = duplicateFound = true;

                if (!errors)
                {
                    (from e in showFile.Element("Show").Element("CueList").Elements("Cue")
                     where (string)e.Attribute("Number") == cueNumber
                     select e).Remove();

                    showFile.Save(EcoProp.ShowActiveLocation);
                    cueDeleted = true;
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }

            return cueDeleted;
        }

        /// <summary>
        /// Loads the file named "EType_" plus the channel name plus ".xml" from cueLocation into
        /// eTypeSource and returns true; a missing file gives false. On a load failure, it may back
        /// up or repair the file and then returns false, so only a later call sees a repaired file.
        /// </summary>
        private static bool LoadEtype(string cueLocation, string InputChannelName)
        {
            string _fileName = string.Empty;
            try
            {
                Debug.Assert(!string.IsNullOrEmpty(cueLocation), "cueLocation is null or empty.");
                Debug.Assert(!string.IsNullOrEmpty(InputChannelName), "InputChannelName is null or empty.");

                if (cueLocation != null && InputChannelName != null)
                {
                    _fileName = Path.Combine(cueLocation, STR_EType_ + InputChannelName + STR_Xml);

                    if (File.Exists(_fileName))
                    {
                        // Load 
                        eTypeSource = XDocument.Load(_fileName);
                        return true;

                    }
                }

                return false;
            }
            catch (Exception e)
            {
                string _tempFileName = Path.GetRandomFileName();
                // These checks match the wording of XmlException messages: the first for a
                // character that XML does not allow, the second for mismatched tags.
                if (e.Message.Contains("hexadecimal value"))
                {
                    if (cueLocation != null && InputChannelName != null)
                    {
                        _fileName = Path.Combine(cueLocation, STR_EType_ + InputChannelName + STR_Xml);
                        Logger.Write(string.Format("Error In File {0}", _fileName));
                        // The random suffix from GetRandomFileName keeps each backup copy from
                        // overwriting an earlier one.
                        if (ErrorFile == null || ErrorFile != _fileName)

                        {
                            File.Copy(_fileName, _fileName + "-" + _tempFileName);
                            ErrorFile = _fileName;
                            // The repaired copy is written to result.xml in the same folder and
                            // moved over the original only when FindReplace reports that it
                            // changed at least one byte.
                            if (FindReplace(_fileName, cueLocation + "\\result.xml"))
                            {
                                if (File.Exists(_fileName))
                                {
                                    File.Delete(_fileName);
                                }
                                File.Move(cueLocation + "\\result.xml", _fileName);
                            }
                        }
                    }

                }
                else if(e.Message.Contains("does not match the end tag of"))
                {
                    // Mismatched tags are not repaired; the file is only backed up once, and then
                    // the exception is logged.
                    if (ErrorFile == null || ErrorFile != _fileName)

                    {
                        File.Copy(_fileName, _fileName + "-" + _tempFileName);
                        ErrorFile = _fileName;
                    }
                }
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }
            return false;
        }
        
        /// <summary>
        /// Copies OldFile to NewFile byte by byte, replacing every byte below 9 with corruptByte,
        /// and returns whether any byte was replaced. When none was, NewFile is deleted so that
        /// only a real repair leaves a file behind.
        /// </summary>
        private static bool FindReplace (string OldFile, string NewFile)
        {
            byte corruptByte = 48;
            bool FoundError = false;
            try
            {
                Logger.Write(string.Format("trying to fix error in {0}", OldFile));

                {
                    byte byteRead;
                    FileStream Readerfile = new FileStream(OldFile, FileMode.Open);
                    FileStream Writerfile = new FileStream(NewFile, FileMode.Create);
                    // The loop counts down the file length instead of testing ReadByte for -1, so
                    // it runs once for each byte of the length read at the start.
                    long NumberofBytesToRead = Readerfile.Length;
                    do
                    {
                        byteRead = (byte)Readerfile.ReadByte();
                        if (byteRead < 9)
                        {
                            byteRead = corruptByte;
                            Logger.Write(string.Format("Found error in {0}", OldFile));
                            Logger.Write(string.Format("Fixing error in {0}", OldFile));
                            FoundError = true;
                        }
                        Writerfile.WriteByte(byteRead);
                        NumberofBytesToRead = NumberofBytesToRead - 1;
                    } while (NumberofBytesToRead != 0);
                    if (! FoundError)
                    {
                        Logger.Write(string.Format("No Errors in {0}", OldFile));
                    }
                    Readerfile.Close();
                    Writerfile.Close();
                };
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }
            if (FoundError == false)
            {
                if (File.Exists(NewFile))
                {
                    File.Delete(NewFile);
                }
            }
            return FoundError;
        }

        /// <summary>
        /// Reads the text of variable under node (or under node/elementName when elementName is not
        /// null) from the channel's EType document, using the cache before the disk. It returns
        /// false for null arguments, a file that cannot be loaded, or a missing node, and true
        /// otherwise, even when the variable element is absent and data stays null.
        /// </summary>
        public static bool ReadCueValue(string cueLocation, string elementName, string channelName,  string node, string variable, out string data)
        {
            Debug.Assert(!string.IsNullOrEmpty(cueLocation), "cueLocation is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(channelName), "channelName is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(node), "node is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(variable), "variable is null or empty.");

            bool success = false;
            data = null;

            if (cueLocation != null && channelName != null && node != null && variable != null)
            {
                try
                {
                    // Cache key example: cueLocation "Cues\12" with channelName "Ch1" gives
                    // "Cues\12Ch1", the same key that SaveCueData removes.
                    object cashedObject = _cueDataCache.Get(cueLocation + channelName);
                    if (cashedObject != null)
                    {
                        eTypeSource = (XDocument)cashedObject;
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
                }

                try
                {
                    if (!success)
                    {
                        if (LoadEtype(cueLocation, channelName))
                        {
                            // A default CacheItemPolicy sets no expiry, so the entry stays until a
                            // save path or ClearCache removes it.
                            _cueDataCache.Add(cueLocation + channelName, eTypeSource, new CacheItemPolicy());
                        }
                        else
                        {
                            return false;
                        }
                    }

                    if (eTypeSource != null)
                    {
                        XElement cueElement = null;

                        // A null elementName means the variable sits in a child of the root
                        // directly. If node is missing, the second form throws
                        // NullReferenceException, which ends in false below.
                        if (elementName == null)
                            cueElement = eTypeSource.Root.Element(node);
                        else
                            cueElement = eTypeSource.Root.Element(node).Element(elementName);

                        if (cueElement != null)
                        {
                            XElement cueVariable = cueElement.Element(variable);
                            if (cueVariable != null)
                            {
                                data = cueVariable.Value;
                            }
                        }
                    }
                }
                catch (NullReferenceException)
                {
                    return false;
                }
                catch (Exception e)
                {
                    // Other exceptions are logged and fall through to the true return at the end.
                    Logger.Write(e);
                }
            }
            else
            {
                // This branch is reached only when one of the four checked arguments is null. It
                // logs every argument, including elementName, which may legitimately be null.
                Logger.Write(string.Format("------------------------> NULL DATA IN CUE <--------------------------"));
                if (cueLocation == null)
                {
                    Logger.Write(string.Format("cueLocation is null or empty."));
                }
                else
                {
                    Logger.Write(string.Format("cueLocation is {0}", cueLocation));
                }
                if (elementName == null)
                {
                    Logger.Write(string.Format("elementName is null or empty."));
                }
                else
                {
                    Logger.Write(string.Format("elementName is {0}", elementName));
                }
                if (channelName == null)
                {
                    Logger.Write(string.Format("channelName is null or empty."));
                }
                else
                {
                    Logger.Write(string.Format("channelName is {0}", channelName));
                }
                if (node == null)
                {
                    Logger.Write(string.Format("node is null or empty."));
                }
                else
                {
                    Logger.Write(string.Format("node is {0}", node));
                }
                if (variable == null)
                {
                    Logger.Write(string.Format("variable is null or empty."));
                }
                else
                {
                    Logger.Write(string.Format("variable is {0}", variable));
                }

                Logger.Write(string.Format("------------------------> EOF NULL DATA IN CUE <--------------------------"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the Name of the first cue in the active show's CueList whose name equals oldcuestr,
        /// then saves. If another cue already has the new name, a numbered copy suffix is appended
        /// first. It returns false when the new name is empty or unchanged, validation fails, or no
        /// cue has the old name.
        /// </summary>
        public static bool RenameCue(string oldcuestr, string newcuestr)
        {
            if (newcuestr != string.Empty && oldcuestr != newcuestr)
            {
                XDocument showFile = XDocument.Load(EcoProp.ShowActiveLocation);
                // Names are collected from all Cue descendants of the root, while the rename below
                // looks only at Show/CueList/Cue.
                List<string> cuenamelist = (from x in showFile.Root.Descendants("Cue") select (string)x.Element("Name").Value).ToList();

                // check for existing duplicate  - fix by appending a copy number to the name!

                try
                {
                    if (cuenamelist.FindAll(x => x == newcuestr)?.Count() > 0)
                        newcuestr = FixDuplicateName(cuenamelist, newcuestr, 50);
                }
                catch (ArgumentNullException) { }

                var xmlSchemaSet1 = SchemaAccess.GetSchemaSet();
                bool errors = false;

                showFile.Validate(xmlSchemaSet1, (o, ex) =>
                {
                    Logger.Write(string.Format("Validation failed during cue renaming due to {0}.", ex), EcoProp.ProcessName);
                    errors = true;
                });

                if (!errors)
                {
                    var cuelist = showFile.Element("Show").Element("CueList").Elements("Cue");
                    
                    foreach (XElement cue in cuelist)
                    {
                        string presentCue = cue.Element("Name").Value;
                        if (presentCue == oldcuestr)
                        {
                            cue.Element("Name").Value = newcuestr;

                            // The save and return happen inside the loop, so only the first
                            // matching cue is renamed.
                            showFile.Save(EcoProp.ShowActiveLocation);
                            return true;
                        }
                    }

                    return false;
                }
            }
            return false;
        }

        public static bool XmlValidateAll()
        {
            return true;
        }

        /// <summary>
        /// Appends a default cue to the end of the active show's CueList, numbered one past the
        /// whole part of the highest existing number, and saves if validation passes.
        /// </summary>
        private static bool AddToEndCueList(string cueLocationToAdd)
        {
            Debug.Assert(!string.IsNullOrEmpty(cueLocationToAdd), "cueLocationToAdd is null or empty.");

            try
            {
                XDocument showFile = XDocument.Load(EcoProp.ShowActiveLocation);

                var xmlSchemaSet = SchemaAccess.GetSchemaSet();
                bool errors = false;

                int currCuenum = 1;
                var Cuelist = showFile.Element("Show").Element("CueList").Elements("Cue");

                //if there is a cue list then find the last cue number
                if (Cuelist != null && Cuelist.Count() > 0)
                {
                    var cuenumlist = new List<string>(from e in Cuelist select (string)e.Attribute("Number"));

                    // Starting the maximum at 1 means a list whose numbers are all 1 or less gets
                    // cue 2. With numbers 1, 2.5 and 3.25, the maximum is 3.25, its whole part is
                    // 3 and the new cue is 4.
                    float maxcuenum = 1;

                    foreach (string cueNum in cuenumlist)
                        if (float.Parse(cueNum, CultureInfo.InvariantCulture) > maxcuenum)
                            maxcuenum = float.Parse(cueNum, CultureInfo.InvariantCulture);

                    currCuenum = (int)maxcuenum + 1;
                }

                // The new cue's name is the default cue name with "#" replaced by the new number,
                // for example "4".
                CueDescriptor cd = new CueDescriptor(true) { Number = currCuenum.ToString(), Name = EcoProp.DefaultCueName.Replace(STR_Constant, currCuenum.ToString(CultureInfo.InvariantCulture)) };
                showFile.Element("Show").Element("CueList").Add(cd.GetCueDescriptorAsXml());

                showFile.Validate(xmlSchemaSet, (o, ex) =>
                {
                    Logger.Write(string.Format("Validation failed during cue addition due to {0}.", ex), EcoProp.ProcessName);
                    errors = true;
                });

                if (!errors)
                {
                    showFile.Save(EcoProp.ShowActiveLocation);
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
            }

            return false;
        }

        /// <summary>
        /// Deletes every file directly in CueLocation; subfolders are left alone. Failures are
        /// logged as critical, but true is returned in all cases.
        /// </summary>
        private static bool CleanSettingData(string CueLocation)
        {
            Debug.Assert(!string.IsNullOrEmpty(CueLocation), "CueLocation is null or empty.");
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(CueLocation);
                foreach (var fileInfo in directoryInfo.GetFiles())
                {
                    fileInfo.Delete();
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Exception {0}", e), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
            return true;
        }

        /// <summary>
        /// Adds a default cue directly after the cue whose Number equals EcoProp.CurrentCueNumber,
        /// with a number between it and the next cue. On failure it returns false and leaves the
        /// reason in CueInsertionError.
        /// </summary>
        private static bool InsertCueList(string cueLocationToInsert)
        {
            CueInsertionError = string.Empty;

            try
            {
                Debug.Assert(!string.IsNullOrEmpty(cueLocationToInsert), "cueLocationToInsert is null or empty.");

                XDocument showFile = XDocument.Load(EcoProp.ShowActiveLocation);

                var xmlSchemaSet = SchemaAccess.GetSchemaSet();
                bool errors = false;
                string nextCueNumber = string.Empty;

                // The last node's number is reformatted with the four-place format so that "3.0"
                // becomes "3" and can be compared as a string with CurrentCueNumber.
                string lastCueNumber = float.Parse(((XElement)showFile.Element("Show").Element("CueList").LastNode).Attribute("Number").Value, CultureInfo.InvariantCulture).ToString(STR_CueNumberFormat, CultureInfo.InvariantCulture);

                if (EcoProp.CurrentCueNumber == lastCueNumber)
                {
                    // When the current cue is last, the new number is a whole step up: "3" gives
                    // "4" and "3.5" gives "4.5".
                    nextCueNumber = (float.Parse(EcoProp.CurrentCueNumber, CultureInfo.InvariantCulture) + 1).ToString(CultureInfo.InvariantCulture);

                }
                else
                {
                    var cuelist = showFile.Element("Show").Element("CueList").Elements("Cue");
                    var cuenumlist = new List<string>(from e in cuelist select (string)e.Attribute("Number"));

                    nextCueNumber = NextInsertCueNumber(cuenumlist, float.Parse(EcoProp.CurrentCueNumber, CultureInfo.InvariantCulture));
                }

                if (string.IsNullOrEmpty(nextCueNumber))
                {
                    // NextInsertCueNumber returns an empty string when the gap is too small for
                    // four places and null when no number could be chosen; the two cases give
                    // different messages.
                    CueInsertionError = (nextCueNumber == string.Empty ? STR_CueInsertBadNumber : STR_CueInsertError);
                    return false;
                }

                CueDescriptor cd = new CueDescriptor(true) { Number = nextCueNumber.ToString(), Name = EcoProp.DefaultCueName.Replace(STR_Constant, nextCueNumber.ToString(CultureInfo.InvariantCulture)) };

                // Single throws when no cue or more than one cue has the current number; the catch
                // below turns that into the generic insertion error.
                showFile.Element("Show").Element("CueList").Elements("Cue").
                    Where(e => (string)e.Attribute("Number") == EcoProp.CurrentCueNumber.ToString(CultureInfo.InvariantCulture)).Single().
                    AddAfterSelf(cd.GetCueDescriptorAsXml());

                showFile.Validate(xmlSchemaSet, (o, ex) =>
                {
                    Logger.Write(string.Format("Validation failed during cue insertion due to {0}.", ex), EcoProp.ProcessName);
                    errors = true;
                });

                if (!errors)
                {
                    showFile.Save(EcoProp.ShowActiveLocation);
                    return true;
                }

                CueInsertionError = STR_CueInsertError;
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, e.GetExceptionLine(), e.ToString()));
                CueInsertionError = STR_CueInsertError;
            }

            return false;
        }

        /// <summary>
        /// File.Move runs first, so a target that already exists throws before EcoProp changes. The
        /// active location is updated before the reload, so the document is read from its new path
        /// and its Name attribute is rewritten to match.
        /// </summary>
        public static void RenameShow(string showName)
        {
            Debug.Assert(!string.IsNullOrEmpty(showName), "showName is null or empty.");
            FileInfo showDetails = new FileInfo(EcoProp.ShowActiveLocation);
            File.Move(EcoProp.ShowActiveLocation, Path.Combine(showDetails.DirectoryName, showName + STR_Xml));
            EcoProp.ShowActiveLocation = Path.Combine(showDetails.DirectoryName, showName + STR_Xml);
            XDocument showFile = XDocument.Load(EcoProp.ShowActiveLocation);
            showFile.Element("Show").Attribute("Name").Value = showName;

            showFile.Save(EcoProp.ShowActiveLocation);
        }

        /// <summary>
        /// Routes one setting change by saveType. EtypeSaveCueEntryFlag is checked and set here so
        /// that the show-file step (cleaning the folder, adding or inserting a cue, or creating a
        /// project) runs only on the first call while the flag is false. Insert failures throw
        /// ShowCueFileException with CueInsertionError. Any other exception is logged and gives
        /// false.
        /// </summary>
        public bool SaveCueData(CueSaveType saveType, string channelName, string  fxElementName, string node, string variable, string data, ChannelType channelType)
        {
            Debug.Assert(!string.IsNullOrEmpty(channelName), "channelName is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(node), "node is null or empty.");
            Debug.Assert(!string.IsNullOrEmpty(variable), "variable is null or empty.");

            try
            {
                switch (saveType)
                {
                    case CueSaveType.SaveEdit:
                        // On the first edit, all existing setting files in the cue folder are
                        // deleted, so the edited cue is rebuilt from the changes that follow.
                        if (!eType.EtypeSaveCueEntryFlag)
                        {
                            CleanSettingData(eType.CurrentCueLocation);
                            eType.EtypeSaveCueEntryFlag = true;
                        }

                        // Dropping the channel's cache entry makes the next ReadCueValue reload
                        // the changed file from disk.
                        _cueDataCache.Remove(eType.CurrentCueLocation + channelName);
                        eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);
                        break;

                    case CueSaveType.AddTo:
                        // ModifyEtype returns the cue location that was written to, and it becomes
                        // the current location used by the show-file step.
                        eType.CurrentCueLocation = eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);

                        if (!eType.EtypeSaveCueEntryFlag)
                        {
                            if (AddToEndCueList(eType.CurrentCueLocation))
                                eType.EtypeSaveCueEntryFlag = true;
                            else
                            {
                                Logger.Write("Add Cue to the end failed", EcoProp.ProcessName);
                                return false;
                            }
                        }
                        break;

                    case CueSaveType.Insert:
                        eType.CurrentCueLocation = eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);
                        _cueDataCache.Remove(eType.CurrentCueLocation + channelName);

                        if (!eType.EtypeSaveCueEntryFlag)
                        {
                            if (InsertCueList(eType.CurrentCueLocation))
                                eType.EtypeSaveCueEntryFlag = true;
                            else
                            {
                                Logger.Write("Insert Cue List failed", EcoProp.ProcessName);
                                // This exception is the only one that leaves the method; the first
                                // catch below rethrows it, while every other exception becomes
                                // false.
                                throw new ShowCueFileException(CueInsertionError);
                            }
                        }
                        break;

                    case CueSaveType.Replace:
                        // Only a Debug.Assert guards this case, so a release build reaches the
                        // true return without doing anything.
                        Debug.Assert(false, "Unexpected switch case");
                        break;

                    case CueSaveType.Default:
                        eType.CurrentCueLocation = eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);

                        if (!eType.EtypeSaveCueEntryFlag)
                        {
                            if (CreateNewProject(EcoProp.ProjectActiveName))
                                eType.EtypeSaveCueEntryFlag = true;
                            else
                            {
                                Logger.Write("Default project creation unsuccessful", EcoProp.ProcessName);
                                return false;
                            }
                        }
                        break;

                    case CueSaveType.DontSaveToHistory:
                        eType.CurrentCueLocation = eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);
                        var cashedItem = _cueDataCache.Remove(eType.CurrentCueLocation + channelName);
                        break;

                    case CueSaveType.ClearCache:
                        eType.CurrentCueLocation = eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);
                        _cueDataCache.Remove(eType.CurrentCueLocation + channelName);
                        break;

                    case CueSaveType.UpdateSnapshot:
                        // The snapshot goes to the other backup folder: with "backup1" present it
                        // writes to "backup2", and with "backup2" to "backup1". Any value not
                        // listed here writes nothing.
                        switch (EcoProp.BackUpPresent)
                        {
                            case "backup1":
                                eType.ModifyCurrentSnapshot(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), eType.CurrentCueLocation, "backup2"), channelName, node, variable, data, channelType);
                                break;
                            case "backup2":
                                eType.ModifyCurrentSnapshot(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), eType.CurrentCueLocation, "backup1"), channelName, node, variable, data, channelType);
                                break;
                            case "TempSnapShots":
                                eType.ModifyCurrentSnapshot(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), eType.CurrentCueLocation, "TempSnapShots"), channelName, node, variable, data, channelType);
                                break;
                        }

                        break;
                    case CueSaveType.PreviewSnapShot:
                    case CueSaveType.User1SnapShot:
                    case CueSaveType.User2SnapShot:
                    case CueSaveType.NoBackupButtonSetting:
                    case CueSaveType.NoBackupFaderSetting:
                    case CueSaveType.NoBackupMoreSetting:
                        // The empty last segment leaves the path as the Personal folder combined
                        // with CurrentCueLocation: the preview and user snapshots go straight into
                        // their own folders, with no backup1/backup2 rotation.
                        eType.ModifyCurrentSnapshot(System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), eType.CurrentCueLocation, string.Empty), channelName, node, variable, data, channelType);
                        break;
                    case CueSaveType.SaveLibrary:
                    case CueSaveType.SaveRipple:
                    case CueSaveType.SaveEntryNotSptBackup:
                    case CueSaveType.SaveEditNotSptBackup:
                        // These save types only change the setting file and leave the cache and
                        // the show file alone.
                        eType.ModifyEtype(channelName, fxElementName, node, variable, data, channelType);
                        break;
                    default:
                        Debug.Assert(false, "Unexpected switch case");
                        return false;
                }

                return true;
            }
            catch (ShowCueFileException c)
            {
                throw c;
            }
            catch (Exception e)
            {
                Logger.Write(e.ToString(),"Save Cue",0,0, TraceEventType.Critical);
                return false;
            }
        }

        /// <summary>
        /// Find the next insert cue number given a list of current numbers and a current cue.
        /// Numbers  always  have 4 decimal places
        /// </summary>
        /// <param name="cuenums">List of cue numbers</param>
        /// <param name="currCueNum">Current cue number</param>
        private static string NextInsertCueNumber(List<string> cuenums, float currCueNum)
        {
            string nextcueNumberString = null;
            List<float> fnums = new List<float>();
            foreach (string snum in cuenums)
                fnums.Add(float.Parse(snum, CultureInfo.InvariantCulture));

            fnums.Sort();

            // Exact float equality is used, so the current number must parse to the same float as
            // one in the list.
            int currindex = fnums.FindIndex(x => x == currCueNum);

            if (currindex >= 0)
            {
                // InsertCueList sends the case where the current cue is the last node to a
                // whole-number step instead, so this index is expected to have a following cue.
                float nextnum = fnums[currindex + 1];
                // The gap is rounded to five places and parsed back, so float noise such as 1.2f -
                // 1.1f = 0.100000024 becomes 0.1.
                float diff = Math.Abs(float.Parse((nextnum - currCueNum).ToString(STR_000000, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                if (diff > 0.00005)  // only 4 digit resolution
                {
                    // determine the number of places to right of point so we can create a new cue number
                    int nplaces = NumberDecimalPlaces(diff);
                    float newcue;
                    // we only get here is diff <> 0  but because diff is a continuous number it can end up with more than 4 places to the right
                    if (Math.Round(diff * Math.Pow(10, nplaces)) == 1)
                        newcue = currCueNum + diff / 10;
                    else
                        newcue = currCueNum + 1f / (float)Math.Pow(10, nplaces);

                    // From 1.0001 with next 1.0002, the step is 0.00001, which is not more than
                    // 0.00005, so an empty string reports that four places are used up.
                    if (newcue - currCueNum > 0.00005)
                        nextcueNumberString = newcue.ToString(STR_CueNumberFormat, CultureInfo.InvariantCulture);
                    else
                        nextcueNumberString = string.Empty;
                }
            }

            return nextcueNumberString;
        }

        /// <summary>
        /// Appends "(n)" to cueName, trying n = 1, 2 and so on until the result is not in the list.
        /// A name that would reach maxlength is cut so that name plus suffix is exactly maxlength.
        /// With "Intro" and "Intro(1)" both taken, the result is "Intro(2)".
        /// </summary>
        public static string FixDuplicateName(List<string> cueNameList, String cueName, int maxlength, Int32 copyNo = 1)
        {
            string newName = string.Empty;
            string suffix = string.Format("({0})", copyNo);
            // With maxlength 50, a 48-character name and the 3-character suffix "(1)" give 51, so
            // the name is cut to 47 characters and the result has 50.
            if (cueName.Length + suffix.Length >= maxlength)
                cueName = cueName.Substring(0, maxlength - suffix.Length);

            newName = cueName + suffix;

            //check for duplicate

            try
            {
                if (cueNameList.FindAll(x => x == newName)?.Count() > 0)
                    newName = FixDuplicateName(cueNameList, cueName, maxlength, ++copyNo);
            }
            catch (ArgumentNullException) { }

            return newName;
        }

        /// <summary>
        /// Counts the characters after the point in the invariant-culture text of the number: 0.1f
        /// gives "0.1", so 1. For a whole number, IndexOf returns -1 and the full length is
        /// returned, so 2f gives 1.
        /// </summary>
        private static int NumberDecimalPlaces(float dec)
        {
            string cuenum = Convert.ToString(dec, CultureInfo.InvariantCulture);
            int rpoint = cuenum.IndexOf(".") + 1;

            return cuenum.Length - rpoint;
        }
    }
}
