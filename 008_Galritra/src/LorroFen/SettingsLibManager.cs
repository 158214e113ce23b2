using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LorroFen
{
    /// <summary>
    /// Keeps the settings libraries on disk: one folder a library under the library folder, with
    /// a Directory.xml that lists its items. An item's settings are the files
    /// EcoProp.CueFileNmePrefix + stem + ".xml" in that folder, written by the automation
    /// controller.
    /// </summary>
    public class SettingsLibManager
    {
        /// <summary>
        /// The channel a library item is stored from or recalled to: the input channels, the
        /// numbered outputs, the three outputs after them and the FX returns.
        /// </summary>
        public enum ChannelType
        {
            InputChannel,
            FRONT_OUTPUT,
            FRONT_FILL_OUTPUT,
            SIDE_OUTPUT,
            REAR_OUTPUT,
            FxReturn
        }

        public const int NUMBER_OF_LIBRARIES = 4;

        private const string STR_DirectoryFile = "Directory.xml";
        private const string STR_Library = "Library";
        private const string STR_Type = "Type";
        private const string STR_Number = "Number";
        private const string STR_Name = "Name";
        private const string STR_Description = "Description";
        private const string STR_Locked = "Locked";
        private const string STR_File = "File";
        private const string STR_ItemStem = "Item";
        private const string STR_Xml = ".xml";

        private readonly Dictionary<SettingsLibItem.Types, List<SettingsLibItem>> _libraries = new Dictionary<SettingsLibItem.Types, List<SettingsLibItem>>();

        /// <summary>
        /// Reads the directory of every library again.
        /// </summary>
        public void ReadAllLibrariesFromDisk()
        {
            _libraries.Clear();
            foreach (SettingsLibItem.Types type in Enum.GetValues(typeof(SettingsLibItem.Types)))
                _libraries[type] = ReadLibrary(type);
        }

        /// <summary>
        /// The listing of one library, sent back to the surfaces.
        /// </summary>
        public XElement GetDirectoryListings(SettingsLibItem.Types type)
        {
            XElement listing = new SettingsLibCommand
            {
                CommandType = SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING,
                CommandDirection = SettingsLibCommand.Direction.SERVER_TO_CLIENT,
                SettingsType = type
            }.GenerateXmlCommand();

            foreach (SettingsLibItem item in Library(type))
            {
                // The listing carries the same attributes as Directory.xml except File.
                listing.Add(new XElement(SettingsLibDirectory.XML_ItemTag,
                    new XAttribute(STR_Number, item.Number),
                    new XAttribute(STR_Name, item.Name),
                    new XAttribute(STR_Description, item.Description),
                    new XAttribute(STR_Locked, item.Locked)));
            }

            return listing;
        }

        /// <summary>
        /// Adds an item with the next free number and gives the folder and file stem its settings
        /// are to be written under. A blank name adds nothing.
        /// </summary>
        public bool AddLibraryItemToDirectory(SettingsLibItem.Types type, string name, string description, out string libOutputDir, out string libOutputFileNameStem)
        {
            libOutputDir = null;
            libOutputFileNameStem = null;
            if (string.IsNullOrWhiteSpace(name))
                return false;

            List<SettingsLibItem> library = Library(type);
            // The next number is the highest number in use plus one, not the count, so gaps left
            // by deletes stay empty. With items 1, 2 and 5 the new item gets 6, and an empty
            // library starts at 1.
            int number = library.Count == 0 ? 1 : library.Max(i => i.Number) + 1;
            // The file stem comes from the number, so item 6 is stored as Item6. Deleting the
            // highest item lets its number and stem be handed out again, and DeleteItem removes
            // that item's settings file first.
            SettingsLibItem item = new SettingsLibItem { Number = number, Name = name, Description = description ?? string.Empty, FileNameStem = STR_ItemStem + number };
            library.Add(item);
            WriteLibrary(type);

            libOutputDir = LibraryFolder(type);
            libOutputFileNameStem = item.FileNameStem;
            return true;
        }

        public bool GetSettingsFileLocation(SettingsLibItem.Types type, int itemNumber, out string libDir, out string libOutputFileNameStem)
        {
            SettingsLibItem item = Find(type, itemNumber);
            // Both out values are null when the number is not listed.
            libDir = item == null ? null : LibraryFolder(type);
            libOutputFileNameStem = item?.FileNameStem;
            return item != null;
        }

        /// <summary>
        /// Renames an unlocked item; a blank name keeps the old one, the description is always
        /// taken.
        /// </summary>
        public bool RenameSettingsItem(SettingsLibItem.Types type, int itemNumber, int channelNumber, string name, string description)
        {
            SettingsLibItem item = Find(type, itemNumber);
            // A locked item cannot be renamed or deleted. Only SetItemLockState, which ignores the
            // lock, changes that flag.
            if (item == null || item.Locked)
                return false;

            if (!string.IsNullOrWhiteSpace(name))
                item.Name = name;
            // Null becomes empty text because WriteLibrary puts the description into an
            // XAttribute, which takes no null value.
            item.Description = description ?? string.Empty;
            WriteLibrary(type);
            return true;
        }

        /// <summary>
        /// Deletes an unlocked item and its settings file.
        /// </summary>
        public bool DeleteItem(SettingsLibItem.Types type, int itemNumber)
        {
            SettingsLibItem item = Find(type, itemNumber);
            if (item == null || item.Locked)
                return false;

            // The settings file is deleted before the entry is removed. If File.Delete throws, the
            // item stays listed and the directory is not rewritten.
            string fileName = Path.Combine(LibraryFolder(type), EcoProp.CueFileNmePrefix + item.FileNameStem + STR_Xml);
            // A missing settings file is not an error, and the entry is still removed.
            if (File.Exists(fileName))
                File.Delete(fileName);

            Library(type).Remove(item);
            WriteLibrary(type);
            return true;
        }

        public bool SetItemLockState(SettingsLibItem.Types type, int itemNumber, bool lockState)
        {
            SettingsLibItem item = Find(type, itemNumber);
            if (item == null)
                return false;

            item.Locked = lockState;
            WriteLibrary(type);
            return true;
        }

        private SettingsLibItem Find(SettingsLibItem.Types type, int itemNumber)
        {
            // This returns null when no item has the number, and each public caller then returns
            // false. If Directory.xml repeats a number, only the first such item can be reached.
            return Library(type).FirstOrDefault(i => i.Number == itemNumber);
        }

        private List<SettingsLibItem> Library(SettingsLibItem.Types type)
        {
            List<SettingsLibItem> library;
            // A library is read from disk on first use only. After that the cached list is the
            // source, and every change reaches disk through WriteLibrary. Edits made to
            // Directory.xml outside this class show only after ReadAllLibrariesFromDisk.
            if (!_libraries.TryGetValue(type, out library))
                _libraries[type] = library = ReadLibrary(type);
            return library;
        }

        private static string LibraryFolder(SettingsLibItem.Types type)
        {
            // Each type has a subfolder named after its Types member. Renaming a member points at
            // a new folder, where the library reads as empty.
            return Path.Combine(SettingsLibDirectory.GetLibraryFolder(true), type.ToString());
        }

        private static List<SettingsLibItem> ReadLibrary(SettingsLibItem.Types type)
        {
            string directoryFile = Path.Combine(LibraryFolder(type), STR_DirectoryFile);
            // A library with no Directory.xml yet reads as empty, not as an error.
            if (!File.Exists(directoryFile))
                return new List<SettingsLibItem>();

            return (from e in XDocument.Load(directoryFile).Root.Elements(SettingsLibDirectory.XML_ItemTag)
                    select new SettingsLibItem
                    {
                        // Number is required: the int conversion throws when the attribute is
                        // missing, and then the whole read fails. The other attributes fall back
                        // to empty text or unlocked.
                        Number = (int)e.Attribute(STR_Number),
                        Name = (string)e.Attribute(STR_Name) ?? string.Empty,
                        Description = (string)e.Attribute(STR_Description) ?? string.Empty,
                        Locked = (bool?)e.Attribute(STR_Locked) ?? false,
                        FileNameStem = (string)e.Attribute(STR_File)
                    }).ToList();
        }

        private void WriteLibrary(SettingsLibItem.Types type)
        {
            string folder = LibraryFolder(type);
            // This is needed for the first write of a type, when neither the folder nor
            // Directory.xml exists yet. It does nothing if the folder is already there.
            Directory.CreateDirectory(folder);

            // The whole directory is rewritten from the cached list on every change, so the file
            // mirrors memory after each successful call.
            new XDocument(new XElement(STR_Library, new XAttribute(STR_Type, type),
                from item in Library(type)
                select new XElement(SettingsLibDirectory.XML_ItemTag,
                    new XAttribute(STR_Number, item.Number),
                    new XAttribute(STR_Name, item.Name),
                    new XAttribute(STR_Description, item.Description),
                    new XAttribute(STR_Locked, item.Locked),
                    new XAttribute(STR_File, item.FileNameStem))))
                .Save(Path.Combine(folder, STR_DirectoryFile));
        }
    }
}
