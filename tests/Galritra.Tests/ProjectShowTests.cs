using System.IO;
using System.Linq;
using System.Xml.Linq;

using Galritra.Data;
using LorroFen;
using LorroFen.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galritra.Tests
{
    /// <summary>
    /// Parallel runs are turned off for this whole assembly, since its tests change the static
    /// EcoProp locations.
    /// </summary>
    public class ProjectShowTests
    {
        /// <summary>
        /// The centre surface's project commands: a project folder under the projects location,
        /// a show folder and show file in it (NewShowVM.CreateShow), the active show renamed, and
        /// the project deleted.
        /// </summary>
        [Fact]
        public void Project_and_show_are_created_listed_renamed_and_deleted()
        {
            using (new TempConsoleFolder())
            {
                // The projects location starts empty, so the count is 0.
                EtypeDataCreator.EnsureProjectFoldersExist();
                Assert.Equal(0, EtypeDataCreator.GetProjectsCount());

                string projectPath = Path.Combine(EcoProp.GalritraProjectsLocation, "Gala");
                Directory.CreateDirectory(projectPath);
                Assert.True(CueMaster.CreateShowFolder(projectPath, "Gala", "Act1"));
                // This configuration cue becomes cue 1's reference when the show file is created.
                EcoProp.CurrentCueLocation = Path.Combine(projectPath, "Act1", EcoProp.ConfigurationCue);
                string showFile = Path.Combine(projectPath, "Act1", "Act1.xml");

                Assert.True(CueMaster.CreateShowFile(showFile, "Act1"));
                // An existing show file is not overwritten; the second create returns false.
                Assert.False(CueMaster.CreateShowFile(showFile, "Act1"));
                Assert.Equal(1, EtypeDataCreator.GetProjectsCount());

                var cues = new CueRepository(showFile).GetCues();
                Assert.Single(cues);
                Assert.Equal("1", cues[0].Number);
                Assert.Equal("Cue 1", cues[0].Name);
                Assert.Equal(EcoProp.CurrentCueLocation, cues[0].Reference);

                EcoProp.ProjectActiveLocation = projectPath;
                EcoProp.ShowActiveLocation = showFile;
                // The stored project and show both exist, so the check clears nothing and returns
                // false.
                Assert.False(EcoProp.SanityCheck());

                // RenameShow renames the active show's file in its folder, updates
                // ShowActiveLocation, and sets the root Name attribute.
                CueMaster.RenameShow("Opening");
                string renamed = Path.Combine(projectPath, "Act1", "Opening.xml");
                Assert.Equal(renamed, EcoProp.ShowActiveLocation);
                Assert.False(File.Exists(showFile));
                Assert.Equal("Opening", XDocument.Load(renamed).Root.Attribute("Name").Value);

                Directory.Delete(projectPath, true);
                Assert.Equal(0, EtypeDataCreator.GetProjectsCount());
                // The stored active show is gone: the check fails and clears it.
                Assert.True(EcoProp.SanityCheck());
                Assert.Equal(string.Empty, EcoProp.ShowActiveLocation);
            }
        }
    }
}
