using System;
using System.IO;
using System.Runtime.Caching;
using System.Xml.Linq;

using SharedResources;

using static SharedResources.StaticCueData;

namespace LorroFen
{
    /// <summary>
    /// Builds the channel files of a cue or library item. Each object's values are gathered by
    /// ModifyEtype into one document, which SaveEtype writes as EType_[channel].xml into
    /// CurrentCueLocation: LIB root, node, optional element, variable, value.
    /// </summary>
    public class EtypeDataCreator
    {
        private const string STR_Xml = ".xml";

        private readonly MemoryCache _cueDataCache;
        private XDocument _etypeDocument;
        private bool _etypeSaveCueEntryFlag;
        private bool _newCueFolderMade;

        public EtypeDataCreator(MemoryCache cueDataCache)
        {
            _cueDataCache = cueDataCache;
        }

        /// <summary>
        /// The cue folder the channel files are written to.
        /// </summary>
        public string CurrentCueLocation { get; set; }

        /// <summary>
        /// Set before each object's store: the next ModifyEtype starts that object's document.
        /// </summary>
        public bool EtypeLoadFlag { get; set; }

        /// <summary>
        /// True once the store has made its entry in the show file. While it is false, the first
        /// ModifyEtype of a store to the current cue makes a new cue folder beside the active show
        /// file, and that folder becomes the current cue; a configuration cue is kept where it is.
        /// </summary>
        public bool EtypeSaveCueEntryFlag
        {
            get { return _etypeSaveCueEntryFlag; }
            set
            {
                _etypeSaveCueEntryFlag = value;
                if (!value)
                    _newCueFolderMade = false;
            }
        }

        #region Project folders
        public static void EnsureProjectFoldersExist()
        {
            Directory.CreateDirectory(ProjectsFolder);
        }

        public static int GetProjectsCount()
        {
            return Directory.Exists(ProjectsFolder) ? Directory.GetDirectories(ProjectsFolder).Length : 0;
        }

        private static string ProjectsFolder
        {
            get { return Path.Combine(EcoProp.SystemDriveRoot, EcoProp.GalritraProjectsLocation); }
        }
        #endregion Project folders

        /// <summary>
        /// Sets one value in the document of the object being stored and returns the cue folder
        /// it will be written to.
        /// </summary>
        public string ModifyEtype(string channelName, string fxElementName, string node, string variable, string data, ChannelType channelType)
        {
            if (!EtypeSaveCueEntryFlag && !_newCueFolderMade && !string.IsNullOrEmpty(EcoProp.ShowActiveLocation)
                && (CurrentCueLocation ?? string.Empty) == (EcoProp.CurrentCueLocation ?? string.Empty)
                && !(CurrentCueLocation ?? string.Empty).EndsWith(EcoProp.ConfigurationCue))
            {
                // Library items, ripples, snapshots and a show's configuration cue are written
                // where they are pointed; only a new entry of the show gets a folder of its own.
                CurrentCueLocation = Path.Combine(Path.GetDirectoryName(EcoProp.ShowActiveLocation), EcoProp.CueDefaultFolderName + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(CurrentCueLocation);
                EcoProp.CurrentCueLocation = CurrentCueLocation;
                _newCueFolderMade = true;
            }

            if (EtypeLoadFlag || _etypeDocument == null)
            {
                _etypeDocument = LoadOrCreate(CurrentCueLocation, channelName, channelType);
                EtypeLoadFlag = false;
            }

            SetValue(_etypeDocument, fxElementName, node, variable, data);
            return CurrentCueLocation;
        }

        /// <summary>
        /// Writes the document gathered since the load flag was set as the file of channelName.
        /// </summary>
        public void SaveEtype(string channelName)
        {
            if (_etypeDocument == null || string.IsNullOrEmpty(CurrentCueLocation))
                return;

            Directory.CreateDirectory(CurrentCueLocation);
            _etypeDocument.Save(FileName(CurrentCueLocation, channelName));
            _cueDataCache?.Remove(CurrentCueLocation + channelName);
            _etypeDocument = null;
        }

        /// <summary>
        /// Sets one value straight into the channel file of a snapshot folder.
        /// </summary>
        public void ModifyCurrentSnapshot(string snapshotLocation, string channelName, string node, string variable, string data, ChannelType channelType)
        {
            XDocument document = LoadOrCreate(snapshotLocation, channelName, channelType);
            SetValue(document, null, node, variable, data);
            Directory.CreateDirectory(snapshotLocation);
            document.Save(FileName(snapshotLocation, channelName));
            _cueDataCache?.Remove(snapshotLocation + channelName);
        }

        private static string FileName(string cueLocation, string channelName)
        {
            return Path.Combine(cueLocation, EcoProp.CueFileNmePrefix + channelName + STR_Xml);
        }

        private static XDocument LoadOrCreate(string cueLocation, string channelName, ChannelType channelType)
        {
            if (!string.IsNullOrEmpty(cueLocation) && File.Exists(FileName(cueLocation, channelName)))
                return XDocument.Load(FileName(cueLocation, channelName));

            return new XDocument(new XElement(ConstStrings.STR_LIB, new XAttribute("Name", channelName), new XAttribute("Type", channelType.ToString())));
        }

        private static void SetValue(XDocument document, string fxElementName, string node, string variable, string data)
        {
            XElement parent = document.Root.Element(node);
            if (parent == null)
                document.Root.Add(parent = new XElement(node));

            if (fxElementName != null)
            {
                XElement fxElement = parent.Element(fxElementName);
                if (fxElement == null)
                    parent.Add(fxElement = new XElement(fxElementName));
                parent = fxElement;
            }

            XElement value = parent.Element(variable);
            if (value == null)
                parent.Add(value = new XElement(variable));
            value.Value = data ?? string.Empty;
        }
    }
}
