using System.IO;
using System.Xml.Linq;

namespace LorroFen
{
    /// <summary>
    /// The settings library folder and the item entries of a library listing.
    /// </summary>
    public static class SettingsLibDirectory
    {
        public const string XML_ItemTag = "Item";

        private const string STR_Number = "Number";
        private const string STR_Name = "Name";
        private const string STR_Description = "Description";
        private const string STR_Locked = "Locked";

        /// <summary>
        /// The library folder, or null while it does not exist.
        /// </summary>
        public static string LibraryFolder
        {
            get
            {
                string folder = GetLibraryFolder(false);
                return Directory.Exists(folder) ? folder : null;
            }
        }

        /// <summary>
        /// The library folder under the system drive root; with create set it is made if missing.
        /// </summary>
        public static string GetLibraryFolder(bool create)
        {
            string folder = Path.Combine(EcoProp.SystemDriveRoot, EcoProp.DefaultSettingsDir);
            if (create)
                Directory.CreateDirectory(folder);
            return folder;
        }

        public static void GetListItemFromXML(XElement element, out int index, out string name, out string description, out bool locked)
        {
            index = (int)element.Attribute(STR_Number);
            name = (string)element.Attribute(STR_Name) ?? string.Empty;
            description = (string)element.Attribute(STR_Description) ?? string.Empty;
            locked = (bool?)element.Attribute(STR_Locked) ?? false;
        }
    }
}
