using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Etype_AutoSurface.ViewModel;
using Microsoft.Surface.Presentation.Controls;
using Xunit;

// The editors share the device and CueList's static changed flag.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// The cue list editor and the cue filter panel on a show the engine has sent. Their windows
    /// can't open under Mono, so the tests do what the panels' handlers pass to the view-models.
    /// </summary>
    public class CueEditorTests
    {
        private static string SourceFile([CallerFilePath] string path = "") => path;

        private const string Show = "<XCueList Project=\"Tour\" Show=\"Night\" Command=\"CueDisplay\" Reload=\"no\">" +
                                    "<Cue Number=\"1\" Name=\"Intro\" Status=\"Active\"/><Cue Number=\"2\" Name=\"Finale\" Status=\"Active\"/>" +
                                    "<Cue Number=\"3\" Name=\"Encore\" Status=\"InActive\"/></XCueList>";

        [Fact]
        public void ACueDraggedFromTheTrayIsSentActiveWhenTheEditorCloses()
        {
            EngineEnd engine = AutoSurfaceDmTests.Engine();
            CueListEditorVM editor = CueListEditorVM.Factory();
            // SetupCueListEditorPanel takes the active project and show; SetCueDataForShow hands on the cues
            editor.SelectedProject = "Tour";
            editor.SelectedShow = "Night";
            editor.LoadCues(Show);
            CueItem encore = editor.TrayItems.Single();

            // ListDragDrop's drop: out of the tray (IList.IndexOf calls DependencyObject.Equals, which
            // Mono's WindowsBase lacks, so the tray is emptied here), into the cue list below Intro
            editor.TrayItems.Clear();
            ListDragDrop.Utilities.InsertItemsInSurfaceListBox(new SurfaceListBox { ItemsSource = editor.CueListItems }, new List<object> { encore }, 1);
            editor.Exit();

            XElement cue = AutoSurfaceDmTests.ReceivedCueList(engine).Elements("Cue").Single(c => (string)c.Attribute("Name") == "Encore");
            Assert.Equal("Active", (string)cue.Attribute("Status"));
        }

        [Fact]
        public void AFilterToggleSetsItsFlagInTheSelectedCuesMask()
        {
            CueFilterSettingsVM filters = CueFilterSettingsVM.Factory();
            filters.LoadCues(Show);
            filters.CommandSelectedItem.Execute(0);
            Filter gains = filters.Filters.First(f => f.Name == "Gains");

            // The panel's toggle: IsChecked is bound, and the click passes the Tag its template binds
            string panel = File.ReadAllText(Path.Combine(Path.GetDirectoryName(SourceFile()), "../../005_EtypeAutoSurface/src/CueFilterSettingsPanel.xaml"));
            string tagPath = Regex.Match(panel, "<ToggleButton[^>]*\\sTag=\"\\{Binding (\\w+)\\}\"").Groups[1].Value;
            gains.IsChecked = true;
            filters.CommandClickedButton.Execute(typeof(Filter).GetProperty(tagPath).GetValue(gains).ToString());

            Assert.Equal(gains.Flag, filters.Cues[0].Mask);
            Assert.Equal(0UL, filters.Cues[1].Mask);
        }

        [Fact]
        public void InAllCuesModeAFilterToggleSetsItsFlagInEveryCuesMaskThoughACueWasSelected()
        {
            CueFilterSettingsVM filters = CueFilterSettingsVM.Factory();
            filters.LoadCues(Show);
            filters.CommandSelectedItem.Execute(0);
            // the mode button; the list keeps its selected cue
            filters.CommandSwitchState.Execute(null);
            Filter gains = filters.Filters.First(f => f.Name == "Gains");

            gains.IsChecked = true;
            filters.CommandClickedButton.Execute(gains.Flag.ToString());

            Assert.All(filters.Cues, cue => Assert.Equal(gains.Flag, cue.Mask));
        }
    }
}
