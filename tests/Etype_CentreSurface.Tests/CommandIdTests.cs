using System;
using System.IO;
using Galritra.Messages;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// Commands as their senders (the engine, the automation surface) write them: on the
    /// first-commit ids.
    /// </summary>
    [Collection("CentreSurfaceDm")]
    public class CommandIdTests
    {
        /// <summary>
        /// Sends text as an engine hardware data message on a raw SV number. The test uses numbers,
        /// not enum members, so it pins the ids the senders actually write.
        /// </summary>
        internal static void Send(CentreSurfaceDm dm, ushort svId, string text)
        {
            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = svId,
                DataString = text
            });
        }

        [Fact]
        public void A_project_select_on_365_selects_the_project()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            Send(dm, 365, "Gala");

            Assert.Equal("Gala", dm.GetStringValue(CentreSurfaceDeviceIDs.XCALSS_SELECTED_PROJECT));
            // The command is cleared once handled.
            Assert.Equal(string.Empty, dm.GetStringValue(CentreSurfaceDeviceIDs.CmdProjSelect));
        }

        /// <summary>
        /// The stick's exports sit in &lt;drive&gt;:\GalritraExports (under Mono the drive is a
        /// folder whose name ends in ':\').
        /// </summary>
        [Fact]
        public void Usb_file_delete_on_375_and_rename_on_376_reach_their_own_handlers()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            // Each run gets a new folder under the temp path, so runs never see each other's
            // files. The folder is removed in the finally.
            string root = Path.Combine(Path.GetTempPath(), "CentreStick_" + Guid.NewGuid().ToString("N"));
            string drive = Path.Combine(root, "K");
            // The drive is joined to ':\' here the same way the device joins it when it looks for
            // exports.
            string exports = Path.Combine(drive + ":\\", "GalritraExports");
            Directory.CreateDirectory(exports);
            // UsbDriveLetter is static. The old value is kept and put back in the finally, so
            // later tests see it unchanged.
            string letter = MainWindow.UsbDriveLetter;
            try
            {
                MainWindow.UsbDriveLetter = drive;
                File.WriteAllText(Path.Combine(exports, "Gala.cpf"), string.Empty);
                File.WriteAllText(Path.Combine(exports, "Gala.cpfl"), string.Empty);
                File.WriteAllText(Path.Combine(exports, "Act1.csf"), string.Empty);

                // A project ("P") delete removes both the .cpf and the .cpfl file of that name. A
                // .csf file of another name must stay.
                Send(dm, 375, "<File FileType=\"P\"><CurrentFileName>Gala</CurrentFileName></File>");
                Assert.False(File.Exists(Path.Combine(exports, "Gala.cpf")));
                Assert.False(File.Exists(Path.Combine(exports, "Gala.cpfl")));
                Assert.True(File.Exists(Path.Combine(exports, "Act1.csf")));

                // A show ("S") rename keeps the .csf extension and changes only the file name.
                Send(dm, 376, "<File FileType=\"S\"><CurrentFileName>Act1</CurrentFileName><NewFileName>Act2</NewFileName></File>");
                Assert.False(File.Exists(Path.Combine(exports, "Act1.csf")));
                Assert.True(File.Exists(Path.Combine(exports, "Act2.csf")));
            }
            finally
            {
                MainWindow.UsbDriveLetter = letter;
                Directory.Delete(root, true);
            }
        }
    }
}
