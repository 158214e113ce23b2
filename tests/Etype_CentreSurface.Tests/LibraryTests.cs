using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen;
using Xunit;
using SettingsLibSurfaceCtrlIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.SettingsLibSurfaceCtrlIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// This class shares a collection with the other CentreSurfaceDm tests, so xUnit runs them one
    /// at a time and never in parallel.
    /// </summary>
    [Collection("CentreSurfaceDm")]
    public class LibraryTests
    {
        /// <summary>
        /// The settings library object as CreateSurfaceObjects makes it; commands arrive from the
        /// engine on its command SV, and each change goes back on it as the library's listing.
        /// (Store and recall go on to AutomationCtrlObj, which needs MainWindow.)
        /// </summary>
        [Fact]
        public void Library_commands_rename_lock_and_delete_an_item_and_send_back_the_listing()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            string root = Path.Combine(Path.GetTempPath(), "CentreLib_" + Guid.NewGuid().ToString("N"));
            string parentDir = LorroFen.Properties.Settings.Default.ParentDirLocation;
            // ParentDirLocation is an application setting shared across the process. It points at
            // the temp root here and is restored in the finally, so the library never touches the
            // real folder.
            LorroFen.Properties.Settings.Default.ParentDirLocation = root;
            try
            {
                string dir, stem;
                // This adds item 1 of the Dynamics library. The out values give the item's folder
                // and the stem that names its file.
                Assert.True(new SettingsLibManager().AddLibraryItemToDirectory(SettingsLibItem.Types.Dynamics, "Vocal", "soft knee", out dir, out stem));
                // The item's file is prefix + stem + ".xml". Whether this file exists is what
                // shows a delete took effect.
                string itemFile = Path.Combine(dir, EcoProp.CueFileNmePrefix + stem + ".xml");
                File.WriteAllText(itemFile, "<Settings />");

                // SettingsLibObj is made by reflection from the device's assembly, with the device
                // as its constructor argument. GetType with true throws if the type is not found,
                // rather than returning null.
                SurfaceObject library = (SurfaceObject)Activator.CreateInstance(typeof(CentreSurfaceDm).Assembly.GetType("Galritra.Objects.SettingsLibObj", true), dm);
                StateVarsString commandSv = (StateVarsString)library.getSV((ushort)SettingsLibSurfaceCtrlIDs.XSettingsLibCmd);
                // Each call is a REQUEST for item 1 of Dynamics. The reply is read from the
                // command SV straight after EntryPointMessage, so the object must answer within
                // that call.
                Func<SettingsLibCommand.SettingsCommand, string, bool, string> send = (command, name, locked) =>
                {
                    library.EntryPointMessage(new DataMsg
                    {
                        MessageType = Message.eMsgType.DataMsg,
                        SvParamID = (ushort)SettingsLibSurfaceCtrlIDs.XSettingsLibCmd,
                        DataString = new SettingsLibCommand
                        {
                            CommandType = command,
                            CommandDirection = SettingsLibCommand.Direction.REQUEST,
                            SettingsType = SettingsLibItem.Types.Dynamics,
                            ItemNumber = 1,
                            Name = name,
                            LockState = locked
                        }.GenerateXmlCommand().ToString()
                    });
                    return commandSv.Data;
                };
                // This flattens a listing to "Number Name Locked" for each item, joined by ';'.
                // For example, it gives "1 Lead vocal false", and an empty listing gives "".
                Func<XElement, string> items = listing => string.Join(";", listing.Elements(SettingsLibDirectory.XML_ItemTag)
                    .Select(i => (string)i.Attribute("Number") + " " + (string)i.Attribute("Name") + " " + (string)i.Attribute("Locked")));

                XElement reply = XElement.Parse(send(SettingsLibCommand.SettingsCommand.RenameItem, "Lead vocal", false));
                // The reply comes back on the same SV as the request, with its direction turned to
                // SERVER_TO_CLIENT.
                Assert.Equal(SettingsLibCommand.Direction.SERVER_TO_CLIENT, new SettingsLibCommand(reply).CommandDirection);
                Assert.Equal("1 Lead vocal false", items(reply));

                Assert.Equal("1 Lead vocal true", items(XElement.Parse(send(SettingsLibCommand.SettingsCommand.LOCK_UNLOCK_ITEM, "", true))));

                // A locked item is neither renamed nor deleted.
                send(SettingsLibCommand.SettingsCommand.RenameItem, "Backing", false);
                send(SettingsLibCommand.SettingsCommand.DeleteItem, "", false);
                // The listing is read from disk through a new manager, because the replies to the
                // two refused commands are ignored.
                Assert.Equal("1 Lead vocal true", items(new SettingsLibManager().GetDirectoryListings(SettingsLibItem.Types.Dynamics)));
                Assert.True(File.Exists(itemFile));

                // The item is unlocked first; only then does DeleteItem remove the item and its
                // file.
                send(SettingsLibCommand.SettingsCommand.LOCK_UNLOCK_ITEM, "", false);
                Assert.Equal("", items(XElement.Parse(send(SettingsLibCommand.SettingsCommand.DeleteItem, "", false))));
                Assert.False(File.Exists(itemFile));
            }
            finally
            {
                LorroFen.Properties.Settings.Default.ParentDirLocation = parentDir;
                if (Directory.Exists(root))
                {
                    Directory.Delete(root, true);
                }
            }
        }
    }
}
