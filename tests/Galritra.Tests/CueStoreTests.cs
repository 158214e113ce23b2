using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using Galritra.Data;
using LorroFen;
using LorroFen.DataAccess;
using LorroFen.Model;
using SharedResources;
using Xunit;

namespace Galritra.Tests
{
    public class CueStoreTests
    {
        /// <summary>
        /// This builds Gala/Act1 under root with a new show file Act1.xml. It points the static
        /// EcoProp cue and show locations at that show and returns the show file path.
        /// </summary>
        private static string NewShow(string root)
        {
            string showFolder = Path.Combine(root, "Gala", "Act1");
            Directory.CreateDirectory(showFolder);
            // The current cue is a cue folder beside the show file, never the configuration cue.
            EcoProp.CurrentCueLocation = Path.Combine(showFolder, EcoProp.CueDefaultFolderName + "1");
            string showFile = Path.Combine(showFolder, "Act1.xml");
            CueMaster.CreateShowFile(showFile, "Act1");
            EcoProp.ShowActiveLocation = showFile;
            return showFile;
        }

        /// <summary>
        /// A store to the end of the list, as AutomationCtrlObj.StoreCue drives it: each object's
        /// values are gathered, written as its channel file, and read back by ReadCueValue.
        /// </summary>
        [Fact]
        public void A_cue_added_to_the_end_gets_its_own_folder_and_reads_back()
        {
            using (var temp = new TempConsoleFolder())
            {
                string showFile = NewShow(temp.Root);
                CueMaster cueMaster = CueMaster.Create();
                // The EType starts from the same current cue as EcoProp.
                cueMaster.EType.CurrentCueLocation = EcoProp.CurrentCueLocation;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;

                // This flag is set before every store entry, as it is again below.
                cueMaster.EType.EtypeLoadFlag = true;
                // Two values of one object are gathered for one AddTo. The band value carries its
                // sub-block name; the fader value has none (null).
                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.AddTo, "Input1", null, "Fader", "Level", "-10", StaticCueData.ChannelType.Input));
                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.AddTo, "Input1", "Band1", "EQ", "Gain", "3", StaticCueData.ChannelType.Input));
                cueMaster.EType.SaveEtype("Input1");

                List<Cue> cues = new CueRepository(showFile).GetCues();
                // AddTo appends after the last cue. The show held only cue 1, so the new cue is 2.
                Assert.Equal(new[] { "1", "2" }, cues.Select(c => c.Number));
                string newCueFolder = cues[1].Reference;
                Assert.NotEqual(cues[0].Reference, newCueFolder);
                // The new cue folder sits beside the show file and becomes the current cue
                // location.
                Assert.Equal(Path.GetDirectoryName(showFile), Path.GetDirectoryName(newCueFolder));
                Assert.Equal(newCueFolder, EcoProp.CurrentCueLocation);

                string data;
                Assert.True(CueMaster.ReadCueValue(newCueFolder, null, "Input1", "Fader", "Level", out data));
                Assert.Equal("-10", data);
                Assert.True(CueMaster.ReadCueValue(newCueFolder, "Band1", "Input1", "EQ", "Gain", out data));
                Assert.Equal("3", data);
                // Input2 was not stored in this cue, so the read returns false.
                Assert.False(CueMaster.ReadCueValue(newCueFolder, null, "Input2", "Fader", "Level", out data));

                // The same store entry goes on into the same folder; no third cue is added.
                cueMaster.EType.EtypeLoadFlag = true;
                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.AddTo, "Input2", null, "Fader", "Level", "0", StaticCueData.ChannelType.Input));
                cueMaster.EType.SaveEtype("Input2");
                Assert.Equal(2, new CueRepository(showFile).GetCues().Count);
                Assert.True(File.Exists(Path.Combine(newCueFolder, EcoProp.CueFileNmePrefix + "Input2.xml")));
            }
        }

        [Fact]
        public void A_store_pointed_away_from_the_current_cue_writes_there_and_adds_no_cue()
        {
            using (var temp = new TempConsoleFolder())
            {
                string showFile = NewShow(temp.Root);
                string libraryFolder = Path.Combine(temp.Root, "Library");
                CueMaster cueMaster = CueMaster.Create();
                // The store points at a library folder rather than the current cue. It writes
                // there, adds no cue, and makes no folder beside the show file.
                cueMaster.EType.CurrentCueLocation = libraryFolder;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;

                cueMaster.EType.EtypeLoadFlag = true;
                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.SaveLibrary, "Item1", null, "LIB_Sequence", "Gain", "6", StaticCueData.ChannelType.Input));
                cueMaster.EType.SaveEtype("Item1");

                string data;
                Assert.True(CueMaster.ReadCueValue(libraryFolder, null, "Item1", "LIB_Sequence", "Gain", out data));
                Assert.Equal("6", data);
                Assert.Single(new CueRepository(showFile).GetCues());
                Assert.Empty(Directory.GetDirectories(Path.GetDirectoryName(showFile)));
            }
        }

        [Fact]
        public void An_insert_after_a_cue_that_is_not_in_the_show_raises_ShowCueFileException()
        {
            using (var temp = new TempConsoleFolder())
            {
                NewShow(temp.Root);
                CueMaster cueMaster = CueMaster.Create();
                cueMaster.EType.CurrentCueLocation = EcoProp.CurrentCueLocation;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;
                // The show holds only cue 1, so an Insert after cue 7 throws instead of writing.
                EcoProp.CurrentCueNumber = "7";

                Assert.Throws<ShowCueFileException>(() =>
                    cueMaster.SaveCueData(StaticCueData.CueSaveType.Insert, "Input1", null, "Fader", "Level", "-10", StaticCueData.ChannelType.Input));
            }
        }

        /// <summary>
        /// This is one store of Input1 relative to currentCueNumber, made with a fresh CueMaster
        /// each time.
        /// </summary>
        private static void Store(StaticCueData.CueSaveType saveType, string currentCueNumber)
        {
            EcoProp.CurrentCueNumber = currentCueNumber;
            CueMaster cueMaster = CueMaster.Create();
            cueMaster.EType.CurrentCueLocation = EcoProp.CurrentCueLocation;
            cueMaster.EType.EtypeSaveCueEntryFlag = false;
            cueMaster.EType.EtypeLoadFlag = true;
            Assert.True(cueMaster.SaveCueData(saveType, "Input1", null, "Fader", "Level", "-10", StaticCueData.ChannelType.Input));
            cueMaster.EType.SaveEtype("Input1");
        }

        /// <summary>
        /// A console set to a comma-decimal language stores and inserts cues with the same
        /// numbers as any other: the show file keeps them in invariant form ("1.1").
        /// </summary>
        [Fact]
        public void Cues_inserted_and_added_on_a_comma_decimal_machine_get_the_next_numbers()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            using (var temp = new TempConsoleFolder())
            {
                try
                {
                    // de-DE writes one point one as "1,1", but the show file must still hold
                    // "1.1".
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    string showFile = NewShow(temp.Root);

                    // Starting from cue 1: AddTo gives 2, Insert after 1 gives 1.1, and Insert
                    // after 1.1 gives 1.2. AddTo from 1.2 appends after the last cue, giving 3.
                    Store(StaticCueData.CueSaveType.AddTo, "1");
                    Store(StaticCueData.CueSaveType.Insert, "1");
                    Store(StaticCueData.CueSaveType.Insert, "1.1");
                    Store(StaticCueData.CueSaveType.AddTo, "1.2");

                    Assert.Equal(new[] { "1", "1.1", "1.2", "2", "3" }, new CueRepository(showFile).GetCues().Select(c => c.Number));
                }
                finally
                {
                    // The culture is put back even if an assert fails, so later tests on this
                    // thread keep theirs.
                    Thread.CurrentThread.CurrentCulture = saved;
                }
            }
        }

        /// <summary>
        /// ShowViewModel.SaveCue writes the edited cue through CueRepository.Save; the next load
        /// must give the same cue back.
        /// </summary>
        [Fact]
        public void A_saved_cue_list_reads_back_with_filters_events_and_auto_fade()
        {
            using (var temp = new TempConsoleFolder())
            {
                string showFile = NewShow(temp.Root);
                // The 4 matches the length of the AutoFadeChannels and filter selection arrays
                // used below.
                CueRepository repository = new CueRepository(showFile, 4);
                Cue cue = repository.GetCues()[0];

                cue.Name = "Overture";
                cue.IsLocked = true;
                cue.ReplayScopeMask = 0x1f;
                cue.AutofadeUpTime = 3;
                cue.AutofadeDownTime = 5;
                cue.AutoFadeChannels = new byte[] { 1, 0, 1, 1 };
                cue.EventList = new List<CueEvent> { new CueEvent { Code = 0x90, ChannelNo = 2, Parameter1 = 60, Parameter2 = 100 } };
                cue.FilterSelectionList = new List<CueFilterSelection> { new CueFilterSelection(0x08, new byte[] { 0, 1, 1, 0 }) };
                repository.Save(cue);

                // A new repository reads the values back from the file, not from the saved Cue
                // object.
                Cue loaded = new CueRepository(showFile, 4).GetCues().Single();
                Assert.Equal("Overture", loaded.Name);
                Assert.True(loaded.IsLocked);
                Assert.Equal(0x1fUL, loaded.ReplayScopeMask);
                Assert.Equal(3, loaded.AutofadeUpTime);
                Assert.Equal(5, loaded.AutofadeDownTime);
                Assert.Equal(new byte[] { 1, 0, 1, 1 }, loaded.AutoFadeChannels);
                CueEvent ev = loaded.EventList.Single();
                // Code and both parameters compare as uint; ChannelNo is checked on its own.
                Assert.Equal(new uint[] { 0x90, 60, 100 }, new[] { ev.Code, ev.Parameter1, ev.Parameter2 });
                Assert.Equal(2, ev.ChannelNo);
                CueFilterSelection filter = loaded.FilterSelectionList.Single();
                Assert.Equal(0x08u, filter.Type);
                Assert.Equal(new byte[] { 0, 1, 1, 0 }, filter.Selection);
            }
        }

        /// <summary>
        /// The auto surface's filter update (CueList.GetXCue) for a cue whose filter has all its
        /// channels cleared: the centre's CueRepository.UpdateCueListFilters stores it.
        /// </summary>
        [Fact]
        public void A_filter_update_with_no_channels_selected_is_stored()
        {
            using (var temp = new TempConsoleFolder())
            {
                string showFile = NewShow(temp.Root);
                CueRepository repository = new CueRepository(showFile, 4);
                Cue cue = repository.GetCues()[0];
                cue.FilterSelectionList = new List<CueFilterSelection> { new CueFilterSelection(0x08, new byte[] { 0, 1, 1, 0 }) };
                repository.Save(cue);

                // This is hand-built in the auto surface's form. ReplayScope and the filter Type
                // are hex text, so 0x08 is written "0x8".
                XElement update = new XElement("XCueList",
                    new XElement("Cue", new XAttribute("Number", "1"), new XAttribute("OrigNum", "1"), new XAttribute("Name", cue.Name),
                        new XAttribute("Status", cue.Status), new XElement("ReplayScope", "0x0"),
                        new XElement("Filter", new XAttribute("Type", "0x8"), CueRepository.FilterSelectionToString(new byte[4]))));
                // The update goes through a new repository, so it acts on the file rather than on
                // the repository that saved the cue.
                new CueRepository(showFile, 4).UpdateCueListFilters(update);

                CueFilterSelection filter = new CueRepository(showFile, 4).GetCues().Single().FilterSelectionList.Single();
                Assert.Equal(new byte[4], filter.Selection);
            }
        }

        [Fact]
        public void A_missing_show_file_gives_no_cue_list()
        {
            using (var temp = new TempConsoleFolder())
            {
                // A missing show file gives null, not an empty list.
                Assert.Null(new CueRepository(Path.Combine(temp.Root, "NoShow.xml")).GetCues());
            }
        }
    }
}
