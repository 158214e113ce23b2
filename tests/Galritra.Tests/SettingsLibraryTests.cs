using System.IO;
using System.Linq;
using System.Xml.Linq;

using LorroFen;
using Xunit;

namespace Galritra.Tests
{
    public class SettingsLibraryTests
    {
        /// <summary>
        /// Reads a listing the way a client would: the manager's XML goes through ToString and
        /// Parse, and the header must say it is a server-to-client directory listing of the asked
        /// type before any item is read.
        /// </summary>
        private static (int Number, string Name, string Description, bool Locked)[] Listing(SettingsLibManager manager, SettingsLibItem.Types type)
        {
            // The listing travels to the surface as a command and is read there item by item.
            XElement sent = XElement.Parse(manager.GetDirectoryListings(type).ToString());
            SettingsLibCommand reply = new SettingsLibCommand(sent);
            Assert.True(reply.IsValid);
            Assert.Equal(SettingsLibCommand.SettingsCommand.PRODUCE_DIRECTORY_LISTING, reply.CommandType);
            Assert.Equal(SettingsLibCommand.Direction.SERVER_TO_CLIENT, reply.CommandDirection);
            Assert.Equal(type, reply.SettingsType);

            // Items come back in the order of their elements, so the expected arrays below are in
            // list order.
            return sent.Elements(SettingsLibDirectory.XML_ItemTag).Select(e =>
            {
                int number; string name; string description; bool locked;
                SettingsLibDirectory.GetListItemFromXML(e, out number, out name, out description, out locked);
                return (number, name, description, locked);
            }).ToArray();
        }

        /// <summary>
        /// The centre surface's SettingsLibObj handlers, each with a new manager as they make one.
        /// </summary>
        [Fact]
        public void An_item_is_stored_listed_locked_renamed_and_deleted()
        {
            using (new TempConsoleFolder())
            {
                string dir, stem;
                // Every step uses a fresh manager, so each one has to see what the earlier steps
                // left behind.
                Assert.True(new SettingsLibManager().AddLibraryItemToDirectory(SettingsLibItem.Types.AudioItemEq, "Vocal", "warm", out dir, out stem));
                // The automation controller writes the item's settings under the folder and stem.
                string itemFile = Path.Combine(dir, EcoProp.CueFileNmePrefix + stem + ".xml");
                // A settings file now exists at the path the add handed back, so the delete
                // further down has a file to remove.
                new XDocument(new XElement("LIB")).Save(itemFile);
                Assert.True(new SettingsLibManager().AddLibraryItemToDirectory(SettingsLibItem.Types.AudioItemEq, "Drums", "", out dir, out stem));

                // Numbers go 1, 2 in the order the items were added, an empty description stays an
                // empty string, and a type with no items lists nothing.
                Assert.Equal(new[] { (1, "Vocal", "warm", false), (2, "Drums", "", false) }, Listing(new SettingsLibManager(), SettingsLibItem.Types.AudioItemEq));
                Assert.Empty(Listing(new SettingsLibManager(), SettingsLibItem.Types.Dynamics));

                string recallDir, recallStem;
                // Item 1's recall location gives the same file path the add gave.
                Assert.True(new SettingsLibManager().GetSettingsFileLocation(SettingsLibItem.Types.AudioItemEq, 1, out recallDir, out recallStem));
                Assert.Equal(itemFile, Path.Combine(recallDir, EcoProp.CueFileNmePrefix + recallStem + ".xml"));

                // While item 1 is locked, both delete and rename are refused.
                Assert.True(new SettingsLibManager().SetItemLockState(SettingsLibItem.Types.AudioItemEq, 1, true));
                Assert.False(new SettingsLibManager().DeleteItem(SettingsLibItem.Types.AudioItemEq, 1));
                Assert.False(new SettingsLibManager().RenameSettingsItem(SettingsLibItem.Types.AudioItemEq, 1, 3, "Lead", "bright"));
                Assert.True(new SettingsLibManager().SetItemLockState(SettingsLibItem.Types.AudioItemEq, 1, false));

                // Once the item is unlocked, the same rename and the delete succeed, and the
                // delete removes the item's settings file.
                Assert.True(new SettingsLibManager().RenameSettingsItem(SettingsLibItem.Types.AudioItemEq, 1, 3, "Lead", "bright"));
                Assert.True(new SettingsLibManager().DeleteItem(SettingsLibItem.Types.AudioItemEq, 1));
                Assert.False(File.Exists(itemFile));

                // A re-read from disk shows the delete was saved: Drums keeps number 2, and number
                // 1 no longer resolves to a location.
                SettingsLibManager refreshed = new SettingsLibManager();
                refreshed.ReadAllLibrariesFromDisk();
                Assert.Equal(new[] { (2, "Drums", "", false) }, Listing(refreshed, SettingsLibItem.Types.AudioItemEq));
                Assert.False(refreshed.GetSettingsFileLocation(SettingsLibItem.Types.AudioItemEq, 1, out recallDir, out recallStem));
            }
        }

        [Fact]
        public void A_command_round_trips_and_an_unknown_command_is_not_valid()
        {
            SettingsLibCommand sent = new SettingsLibCommand
            {
                CommandType = SettingsLibCommand.SettingsCommand.RecallItem,
                CommandDirection = SettingsLibCommand.Direction.REQUEST,
                SettingsType = SettingsLibItem.Types.MultiFxItem,
                ChannelType = SettingsLibManager.ChannelType.SIDE_OUTPUT,
                ChannelNumber = 4,
                ItemNumber = 9,
                RecallFilter = (uint)(SettingsLibItem.RecallOption.FxDelay | SettingsLibItem.RecallOption.FxReverb)
            };
            // The command goes through XML text and back, as it would between surfaces.
            SettingsLibCommand received = new SettingsLibCommand(XElement.Parse(sent.GenerateXmlCommand().ToString()));

            Assert.True(received.IsValid);
            Assert.Equal(SettingsLibCommand.SettingsCommand.RecallItem, received.CommandType);
            Assert.Equal(SettingsLibItem.Types.MultiFxItem, received.SettingsType);
            Assert.Equal(SettingsLibManager.ChannelType.SIDE_OUTPUT, received.ChannelType);
            Assert.Equal(4, received.ChannelNumber);
            Assert.Equal(9, received.ItemNumber);
            // FxDelay and FxReverb together come back as the one filter value 0x06.
            Assert.Equal(0x06u, received.RecallFilter);

            XElement unknown = sent.GenerateXmlCommand();
            // An unknown name in the Command attribute is enough to make the whole command not
            // valid.
            unknown.Attribute("Command").Value = "Format";
            Assert.False(new SettingsLibCommand(unknown).IsValid);
        }
    }
}
