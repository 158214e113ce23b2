using System.IO;
using System.Linq;
using System.Xml;

using LorroFen;
using Xunit;

namespace Galritra.Tests
{
    public class LayerLibraryTests
    {
        /// <summary>
        /// The layer editor's (UserLayerObjWcs) save, find, activate and delete.
        /// </summary>
        [Fact]
        public void A_user_layer_is_saved_found_activated_and_deleted()
        {
            using (new TempConsoleFolder())
            {
                LayerLibrary library = new LayerLibrary();
                LayerLibItem layer = new LayerLibItem { Name = "Band", Colour = 4, Type = LayerLibItem.LayerType.MASTER_LAYER, IsonLeftScreen = true };
                // Only slots 0 and 1 are filled. Slot 2 must read back with name "" and type
                // Empty.
                layer.LayeritemList[0] = new LayerLibItem.Libitem { Name = "Kick", Type = LayerLibItem.Libitem.Types.InputChannel, Number = 1 };
                layer.LayeritemList[1] = new LayerLibItem.Libitem { Name = "VCA 1", Type = LayerLibItem.Libitem.Types.VCASetup, Number = 0 };
                library.SaveLayer(layer);
                // A second layer lets the test check that numbers differ and that activation is
                // per layer.
                library.SaveLayer(new LayerLibItem { Name = "Monitors", Colour = 2, Type = LayerLibItem.LayerType.COM_LAYER });

                LayerLibItem found = library.FindCurrentLayers(false).Single(l => l.Name == "Band");
                Assert.False(found.Active);
                Assert.Equal(4, found.Colour);
                Assert.Equal(LayerLibItem.LayerType.MASTER_LAYER, found.Type);
                Assert.Equal(new[] { "Kick", "VCA 1", "" }, found.LayeritemList.Take(3).Select(i => i.Name));
                Assert.Equal(LayerLibItem.Libitem.Types.VCASetup, found.LayeritemList[1].Type);
                Assert.Equal(LayerLibItem.Libitem.Types.Empty, found.LayeritemList[2].Type);
                // Each saved layer gets its own number.
                Assert.NotEqual(found.Number, library.FindCurrentLayers(false).Single(l => l.Name == "Monitors").Number);

                library.MakeLayerActive("Band");
                Assert.True(library.FindCurrentLayers(false).Single(l => l.Name == "Band").Active);
                // Activating Band leaves Monitors inactive.
                Assert.False(library.FindCurrentLayers(false).Single(l => l.Name == "Monitors").Active);
                library.MakeLayerDeActive("Band");
                Assert.False(library.FindCurrentLayers(false).Single(l => l.Name == "Band").Active);

                Assert.True(library.DeleteLayer("Band"));
                // A second delete of the same name returns false rather than throwing.
                Assert.False(library.DeleteLayer("Band"));
                Assert.Equal(new[] { "Monitors" }, library.FindCurrentLayers(false).Select(l => l.Name));
            }
        }

        [Fact]
        public void A_malformed_layer_file_is_reported()
        {
            using (new TempConsoleFolder())
            {
                Directory.CreateDirectory(EcoProp.GalritraUserDefinedLayers);
                File.WriteAllText(Path.Combine(EcoProp.GalritraUserDefinedLayers, "Layer1.xml"), "<Layer Name=\"Band\"");
                // A truncated layer file makes the listing throw XmlException; the file is not
                // skipped.
                Assert.Throws<XmlException>(() => new LayerLibrary().FindCurrentLayers(false));
            }
        }
    }
}
