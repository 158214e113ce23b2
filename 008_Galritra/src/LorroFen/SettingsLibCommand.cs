using System;
using System.Xml.Linq;

namespace LorroFen
{
    /// <summary>
    /// A settings library command as it passes between a surface and the centre surface, as XML.
    /// A directory listing comes back as the same command with one Item element per item.
    /// </summary>
    public class SettingsLibCommand
    {
        /// <summary>
        /// Members go over the wire as their names, so renaming one breaks the other side's
        /// parsing.
        /// </summary>
        public enum SettingsCommand
        {
            PRODUCE_DIRECTORY_LISTING,
            CreateNewItem,
            OverWriteItem,
            RecallItem,
            RenameItem,
            DeleteItem,
            LOCK_UNLOCK_ITEM
        }

        public enum Direction
        {
            REQUEST,
            SERVER_TO_CLIENT
        }

        private const string STR_SettingsLibCommand = "SettingsLibCommand";
        private const string STR_Command = "Command";
        private const string STR_Direction = "Direction";
        private const string STR_Type = "Type";
        private const string STR_ChannelType = "ChannelType";
        private const string STR_Channel = "Channel";
        private const string STR_Item = "Item";
        private const string STR_Name = "Name";
        private const string STR_Description = "Description";
        private const string STR_Locked = "Locked";
        private const string STR_RecallFilter = "RecallFilter";

        public SettingsLibCommand()
        {
            Name = string.Empty;
            Description = string.Empty;
        }

        /// <summary>
        /// Reads a command; IsValid tells whether it named a known command, direction and library.
        /// </summary>
        public SettingsLibCommand(XElement command)
            : this()
        {
            // Start at defaults only because TryParse needs out targets; they are used only when
            // all three parse.
            SettingsCommand commandType = default(SettingsCommand);
            Direction direction = default(Direction);
            SettingsLibItem.Types settingsType = default(SettingsLibItem.Types);

            // Enum.TryParse is case-sensitive, fails on a missing attribute, and also accepts
            // numeric text such as "42". IsDefined rejects numbers with no member.
            IsValid = command != null && command.Name.LocalName == STR_SettingsLibCommand
                && Enum.TryParse((string)command.Attribute(STR_Command), out commandType) && Enum.IsDefined(typeof(SettingsCommand), commandType)
                && Enum.TryParse((string)command.Attribute(STR_Direction), out direction) && Enum.IsDefined(typeof(Direction), direction)
                && Enum.TryParse((string)command.Attribute(STR_Type), out settingsType) && Enum.IsDefined(typeof(SettingsLibItem.Types), settingsType);

            // An invalid command keeps every other property at its default, with Name and
            // Description empty.
            if (!IsValid)
                return;

            CommandType = commandType;
            CommandDirection = direction;
            SettingsType = settingsType;

            SettingsLibManager.ChannelType channelType;
            // An unreadable ChannelType keeps the default and does not make the command invalid.
            if (Enum.TryParse((string)command.Attribute(STR_ChannelType), out channelType))
                ChannelType = channelType;
            // Missing attributes fall back to 0, empty or false. A present but malformed value
            // throws FormatException.
            ChannelNumber = (int?)command.Attribute(STR_Channel) ?? 0;
            ItemNumber = (int?)command.Attribute(STR_Item) ?? 0;
            Name = (string)command.Attribute(STR_Name) ?? string.Empty;
            Description = (string)command.Attribute(STR_Description) ?? string.Empty;
            LockState = (bool?)command.Attribute(STR_Locked) ?? false;
            RecallFilter = (uint?)command.Attribute(STR_RecallFilter) ?? 0;
        }

        public bool IsValid { get; private set; }
        public SettingsCommand CommandType { get; set; }
        public Direction CommandDirection { get; set; }
        public SettingsLibItem.Types SettingsType { get; set; }
        public SettingsLibManager.ChannelType ChannelType { get; set; }
        /// <summary>
        /// One-based channel number.
        /// </summary>
        public int ChannelNumber { get; set; }
        public int ItemNumber { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool LockState { get; set; }
        /// <summary>
        /// SettingsLibItem.RecallOption bits.
        /// </summary>
        public uint RecallFilter { get; set; }

        public XElement GenerateXmlCommand()
        {
            // Every attribute is always written, with enums as member names, so the reader finds
            // all of them.
            return new XElement(STR_SettingsLibCommand,
                new XAttribute(STR_Command, CommandType),
                new XAttribute(STR_Direction, CommandDirection),
                new XAttribute(STR_Type, SettingsType),
                new XAttribute(STR_ChannelType, ChannelType),
                new XAttribute(STR_Channel, ChannelNumber),
                new XAttribute(STR_Item, ItemNumber),
                new XAttribute(STR_Name, Name ?? string.Empty),
                new XAttribute(STR_Description, Description ?? string.Empty),
                new XAttribute(STR_Locked, LockState),
                new XAttribute(STR_RecallFilter, RecallFilter));
        }
    }
}
